/*
 * Builds a layered 2D container sprite out of child sprite objects: shadow, back, body, front and
 * sub-front layers plus any number of food layers, and animates food being added, poured out or
 * mixed. Awake creates the hierarchy m_parent → "foodmask" (SpriteMask) → "foodRoot", and every
 * food object is reparented under foodRoot so the mask can clip it. Start then builds the layers
 * named in the inspector strings. The layer and food creators all go through CreateObject, which
 * records each child in m_allChildList so that Reset, ResetFood and CheckExist can remove them.
 * Update drives two independent shader timers: one for pouring and filling (_FloatY on m_shaderGo)
 * and one for mixing (on m_mixFoodshaderGo).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;

public class Container : MonoBehaviour
{
    /// <summary>
    /// Object that receives every layer and the food mask; Awake falls back to this component's own
    /// GameObject when it is left empty.
    /// </summary>
    public GameObject m_parent;
    private bool m_addInitFunc;
    public Material maskMat;
    /// <summary>
    /// When set, it is added as an onInited listener to every DynamicAsset created by the
    /// path-based CreateObject.
    /// </summary>
    public UnityAction dynamicLoadInit;


    /// <summary>
    /// Chooses how setFood animates food appearing and how PourFood animates it leaving: by growing
    /// and shrinking its scale, or by changing its alpha.
    /// </summary>
    public enum PourAnimationType
    {
        Scale,
        Fade
    }

    public PourAnimationType m_pourAnimationType;
    private GameObject m_foodMask;

    public GameObject foodMask
    {
        get { return m_foodMask; }
    }

    private GameObject m_foodRoot;

    public GameObject foodRoot
    {
        get { return m_foodRoot; }
    }

    /// <summary>
    /// Inspector texture paths that Start turns into layers; an empty or null entry skips that
    /// layer.
    /// </summary>
    public string m_frontTexture;
    public string m_bodyTexture;
    public string m_backTexture;
    public string m_subfrontTexture;
    /// <summary>
    /// Parallel to m_foodTexturePos: Start reads m_foodTexturePos[i] for each non-empty
    /// m_foodTextureArr[i], so the position list must be at least as long.
    /// </summary>
    public List<string> m_foodTextureArr;
    public List<Vector2> m_foodTexturePos;


    public string m_shadowTexture;
    public string m_sortingLayerName = "Default";
    /// <summary>
    /// Full width and height of the food mask rectangle, centred on the mask; when left at zero,
    /// Start copies it from the BoxCollider2D.
    /// </summary>
    public Vector2 m_foodMaskSize = Vector2.zero;

    /// <summary>
    /// Every child made by CreateObject is tracked here; Reset destroys all of them, and CheckExist
    /// and ResetFood remove entries before destroying.
    /// </summary>
    List<GameObject> m_allChildList = new List<GameObject>();

    /// <summary>
    /// Pour/fill shader timer state, written by setFood(updateshader) and PourFoodPercent and
    /// consumed in Update.
    /// </summary>
    private bool m_startTimer;
    private float m_Timer;
    private float m_totalTime;
    private GameObject m_shaderGo;

    /// <summary>
    /// Mix shader timer; it runs from MixFood until StopMixFood and is reset only by InitMixFood.
    /// </summary>
    private bool m_mixFoodStartTimer;
    private float m_mixFoodTimer;
    private float m_mixFoodTotalTime;

    /// <summary>
    /// Range used by setfoodshader: the output is elapsed fraction × (m_endpercent −
    /// m_startpercent), optionally reversed.
    /// </summary>
    private float m_startpercent;
    private float m_endpercent = 1;

    private GameObject m_mixFoodshaderGo;

    private bool m_isReverse;

    void Awake()
    {
        if (m_parent == null)
        {
            m_parent = gameObject;
        }

        if (m_foodMask == null)
        {
            m_foodMask = new GameObject("foodmask");
            m_foodMask.AddComponent<SpriteMask>();
            // MaskCanRotate keeps the mask working when the container is rotated. The setFood
            // fallback creates its mask without this setting.
            m_foodMask.GetComponent<SpriteMask>().maskType = SpriteMask.MaskType.MaskCanRotate;
            m_foodMask.transform.SetParent(m_parent.transform, false);
            m_foodMask.transform.localPosition = new Vector3(0, 0, 0);
        }

        if (m_foodRoot == null)
        {
            m_foodRoot = new GameObject("foodRoot");
            // foodRoot sits under the mask so that food sprites parented here can be clipped by
            // it.
            m_foodRoot.transform.SetParent(m_foodMask.transform, false);
            m_foodRoot.transform.localPosition = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Layers are created in a fixed order, and each one first removes any existing child of the
    /// same name through CheckExist, so calling these adders again replaces a layer instead of
    /// stacking a duplicate.
    /// </summary>
    void Start()
    {
        if (!string.IsNullOrEmpty(m_shadowTexture))
        {
            AddShadow(m_shadowTexture);
        }

        if (!string.IsNullOrEmpty(m_bodyTexture))
        {
            AddBody(m_bodyTexture);
        }

        if (!string.IsNullOrEmpty(m_frontTexture))
        {
            AddFront(m_frontTexture);
        }

        if (!string.IsNullOrEmpty(m_backTexture))
        {
            AddBack(m_backTexture);
        }

        if (!string.IsNullOrEmpty(m_subfrontTexture))
        {
            AddSubFront(m_subfrontTexture);
        }

        // A zero size requires a BoxCollider2D on this GameObject; otherwise GetComponent returns
        // null and reading .size throws.
        if (m_foodMaskSize == Vector2.zero)
        {
            m_foodMaskSize = this.gameObject.GetComponent<BoxCollider2D>().size;
            Debug.Log(this.gameObject.GetComponent<BoxCollider2D>().size);
        }

        if (maskMat)
        {
            SpriteMask spMask = m_foodMask.GetComponent<SpriteMask>();
            // The rect is centred on the mask origin: a size of (2, 1) gives Rect(-1, -0.5, 2, 1).
            spMask.maskSize = new Rect(-m_foodMaskSize.x / 2, -m_foodMaskSize.y / 2, m_foodMaskSize.x, m_foodMaskSize.y);
            spMask.maskMaterials = new[] { maskMat };
        }

        if (m_foodTextureArr.Count > 0)
        {
            for (int i = 0; i < m_foodTextureArr.Count; i++)
            {
                if (!string.IsNullOrEmpty(m_foodTextureArr[i]))
                {
                    // Food from the inspector is added without the animation or the shader timer,
                    // at its listed position.
                    AddFood(m_foodTextureArr[i], maskMat, false, false, 0, m_foodTexturePos[i]);
                }
            }
        }
    }

    /// <summary>
    /// Builds a string of the current call stack, one frame per line with file, declaring type,
    /// method and line number, and logs it.
    /// </summary>
    public void Test1()
    {
        string str = null;
        StackTrace st = new StackTrace(true);
        StackFrame[] sfs = st.GetFrames();
        for (var i = 0; i < sfs.Length; i++)
        {
            str += "\r\n FileName=" + sfs[i].GetFileName()
                   + " fullname=" + sfs[i].GetMethod().DeclaringType.FullName
                   + " function=" + sfs[i].GetMethod().Name
                   + " FileLineNumber=" + sfs[i].GetFileLineNumber();
        }

        Debug.Log("Stack:" + str);
    }

    /// <summary>
    /// Both disabling and destroying ask Unity to release assets that nothing references any more.
    /// </summary>
    void OnDisable()
    {
        Resources.UnloadUnusedAssets();
    }

    void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// The pour timer stops on the first frame after m_Timer reaches m_totalTime. The last _FloatY
    /// written uses the already incremented timer, so it can overshoot the end value by up to one
    /// frame's delta.
    /// </summary>
    void Update()
    {
        if (m_startTimer)
        {
            if (m_Timer >= m_totalTime)
            {
                m_startTimer = false;
                m_Timer = 0;
                m_totalTime = 0;
                return;
            }
            else
            {
                m_Timer += Time.deltaTime;
                if (m_shaderGo && m_shaderGo.GetComponent<SpriteRenderer>())
                {
                    setfoodshader(m_shaderGo, m_isReverse);
                }
            }
        }

        if (m_mixFoodStartTimer)
        {
            // The mix timer has no end. setmixfoodshader's value keeps growing past 1 for as long
            // as mixing runs.
            m_mixFoodTimer += Time.deltaTime;
            if (m_mixFoodshaderGo && m_mixFoodshaderGo.GetComponent<SpriteRenderer>())
            {
                setmixfoodshader(m_mixFoodshaderGo);
            }
        }
    }

    /// <summary>
    /// Tracks and reparents an existing object at the container origin without changing its name or
    /// sorting.
    /// </summary>
    void AddChild(GameObject obj)
    {
        m_allChildList.Add(obj);
        obj.transform.SetParent(m_parent.transform, false);
        obj.transform.localPosition = Vector2.zero;
    }

    /// <summary>
    /// Wraps the whole texture in a sprite with a centred pivot and 100 pixels per unit, placed at
    /// the container origin on m_sortingLayerName. The callers then rename it and re-sort it.
    /// </summary>
    GameObject CreateObject(Texture2D texture)
    {
        GameObject go = new GameObject();
        go.transform.SetParent(m_parent.transform, false);
        go.AddComponent<SpriteRenderer>();
        SpriteRenderer spr = go.GetComponent<SpriteRenderer>();
        spr.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height),
            Vector2.one*0.5f, 100, 0, SpriteMeshType.FullRect);
        spr.sortingLayerName = m_sortingLayerName;

        go.transform.localPosition = Vector2.zero;

        m_allChildList.Add(go);
        return go;
    }

    delegate void VoidDelegate(GameObject go);

    /// <summary>
    /// Path-based counterpart. The sprite renderer gets no sprite here; the path only goes into the
    /// added DynamicAsset's url with autoLoad set. The optional callback runs synchronously before
    /// the object is returned.
    /// </summary>
    GameObject CreateObject(string path, VoidDelegate callback = null)
    {
        GameObject go = new GameObject();
        go.transform.SetParent(m_parent.transform, false);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<DynamicAsset>();
        go.GetComponent<DynamicAsset>().autoLoad = true;
        if (dynamicLoadInit != null)
        {
            go.GetComponent<DynamicAsset>().onInited.AddListener(dynamicLoadInit);
            m_addInitFunc = true;
        }
        go.GetComponent<DynamicAsset>().url = path;
        SpriteRenderer spr = go.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = m_sortingLayerName;

        go.transform.localPosition = Vector2.zero;

        m_allChildList.Add(go);
        if (callback != null)
        {
            callback(go);
        }

        return go;
    }

    /// <summary>
    /// Recursive walk that skips whole subtrees on the "UI" layer. GetComponentInChildren can
    /// return a renderer on t itself or on any of its descendants, so each level sets the first one
    /// it finds.
    /// </summary>
    void setSortLayer(Transform trans, string name)
    {
        foreach (Transform t in trans)
        {
            if (t.gameObject.layer != LayerMask.NameToLayer("UI"))
            {
                SpriteRenderer r = t.GetComponentInChildren<SpriteRenderer>();
                if (r)
                {
                    r.sortingLayerName = name;
                }

                setSortLayer(t, name);
            }
        }
    }

    public void SetSortLayer(string name)
    {
        setSortLayer(transform, name);
    }

    /// <summary>
    /// Destroys every tracked child, including food made through CreateObject. The foodmask and
    /// foodRoot objects are not in the list and survive.
    /// </summary>
    public void Reset()
    {
        foreach (var obj in m_allChildList)
        {
            Destroy(obj);
        }

        m_allChildList.Clear();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so iterating foodRoot's children while
    /// destroying them does not skip any.
    /// </summary>
    public void ResetFood()
    {
        foreach (Transform t in m_foodRoot.transform)
        {
            m_allChildList.Remove(t.gameObject);
            Destroy(t.gameObject);
        }
    }

    /// <summary>
    /// Body sorting order is the larger of this object's own SpriteRenderer order and sortorder;
    /// with an own order of 3 and the default 0, the body gets 3. This object must have a
    /// SpriteRenderer.
    /// </summary>
    public void AddBody(Texture2D body, int sortorder = 0)
    {
        CheckExist("body");
        GameObject bodygo = CreateObject(body);
        bodygo.name = "body";
        bodygo.transform.localPosition = new Vector3(0, 0, 0);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder > sortorder
            ? GetComponent<SpriteRenderer>().sortingOrder
            : sortorder;
    }

    /// <summary>
    /// Back sits one below the container's order unless sortorder is higher: own order 3 and
    /// sortorder 0 gives 2.
    /// </summary>
    public void AddBack(Texture2D body, int sortorder = 0)
    {
        CheckExist("back");
        GameObject bodygo = CreateObject(body);
        bodygo.name = "back";
        bodygo.transform.localPosition = new Vector3(0, 0, 0);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder - 1 > sortorder
            ? GetComponent<SpriteRenderer>().sortingOrder - 1
            : sortorder;
    }

    /// <summary>
    /// The texture overloads fix front at 80 and sub-front at 100, while the path overloads default
    /// to the reverse (front 100, sub-front 80) and allow an override.
    /// </summary>
    public void AddFront(Texture2D body, string name = "front", Vector2 pos = default(Vector2))
    {
        CheckExist(name);
        GameObject bodygo = CreateObject(body);
        bodygo.name = name;
        bodygo.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = 80;
    }

    public void AddSubFront(Texture2D body, string name = "subfront", Vector2 pos = default(Vector2))
    {
        CheckExist(name);
        GameObject bodygo = CreateObject(body);
        bodygo.name = name;
        bodygo.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = 100;
    }

    public void AddShadow(Texture2D body, Vector2 pos = default(Vector2))
    {
        CheckExist("shadow");
        GameObject bodygo = CreateObject(body);
        bodygo.name = "shadow";
        bodygo.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = 0;
    }

    /// <summary>
    /// Uses the same "shadow" name as AddShadow, so it replaces any existing shadow. It draws at
    /// order 90, above the front at 80.
    /// </summary>
    public void AddFrontShadow(Texture2D body, Vector2 pos = default(Vector2))
    {
        CheckExist("shadow");
        GameObject bodygo = CreateObject(body);
        bodygo.name = "shadow";
        bodygo.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = 90;
    }


    /// <summary>
    /// The default sortorder here is 1, where the texture overload defaults to 0.
    /// </summary>
    public void AddBody(string path, int sortorder = 1)
    {
        CheckExist("body");
        GameObject bodygo = CreateObject(path, null);
        bodygo.name = "body";
        bodygo.transform.localPosition = new Vector3(0, 0, 0);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder > sortorder
            ? GetComponent<SpriteRenderer>().sortingOrder
            : sortorder;
    }

    public void AddBack(string path, int sortorder = 0)
    {
        CheckExist("back");
        GameObject bodygo = CreateObject(path, null);
        bodygo.name = "back";
        bodygo.transform.localPosition = new Vector3(0, 0, 0);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder - 1 > sortorder
            ? GetComponent<SpriteRenderer>().sortingOrder - 1
            : sortorder;
    }

    public void AddFront(string path, string name = "front", Vector2 pos = default(Vector2), int sortorder = 100)
    {
        CheckExist(name);
        GameObject bodygo = CreateObject(path, null);
        bodygo.name = name;
        bodygo.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = sortorder;
    }

    public void AddSubFront(string path, string name = "subfront", Vector2 pos = default(Vector2), int sortorder = 80)
    {
        CheckExist(name);
        GameObject bodygo = CreateObject(path, null);
        bodygo.name = name;
        bodygo.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = sortorder;
    }

    public void AddShadow(string path, Vector2 pos = default(Vector2))
    {
        CheckExist("shadow");
        GameObject bodygo = CreateObject(path, null);
        bodygo.name = "shadow";
        bodygo.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        SpriteRenderer spr = bodygo.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        spr.sortingOrder = 0;
    }

    /// <summary>
    /// Only the first tracked child named "shadow" is shown or hidden. The CheckExist call receives
    /// this component's GameObject name, so it destroys any direct child of m_parent that has that
    /// name.
    /// </summary>
    public void showShadow(bool show = true)
    {
        CheckExist(name);
        GameObject go = m_allChildList.Find((GameObject obj) =>
        {
            return obj && obj.name.Equals("shadow");
        });
        if (go)
        {
            go.SetActive(show);
        }
    }


    public void AddFood(Texture2D body, Material mat = null, bool animate = false, bool updateshader = false,
        float dt = 3, Vector2 pos = default(Vector2), int foodorder = -1)
    {
        GameObject bodygo = CreateObject(body);
        setFood(bodygo, mat, animate, updateshader, dt, pos, foodorder);
    }

    /// <summary>
    /// A zero needscale means "not given" and becomes (1, 1, 1). Scaling and setFood run inside
    /// CreateObject's callback, before the object is returned.
    /// </summary>
    public GameObject AddFood(string path, Material mat = null, bool animate = false, bool updateshader = false,
        float dt = 3, Vector2 pos = default(Vector2), Vector3 needscale = default(Vector3), int foodorder = -1)
    {
        GameObject foodgo = CreateObject(path, (GameObject go) =>
        {
            if (needscale == default(Vector3))
            {
                needscale = Vector3.one;
            }

            go.transform.localScale = needscale;
            setFood(go, mat, animate, updateshader, dt, pos, foodorder);
        });
        return foodgo;
    }

    /// <summary>
    /// Transform.Find with a plain name looks only at direct children of m_parent, so food under
    /// foodmask/foodRoot is never matched. The removed object stays in the hierarchy until the end
    /// of the frame, because Destroy is deferred.
    /// </summary>
    void CheckExist(string name)
    {
        Transform t = m_parent.transform.Find(name);
        if (t != null)
        {
            GameObject go = t.gameObject;
            m_allChildList.Remove(go);
            Destroy(go);
        }
    }

    /// <summary>
    /// Turns an object into a food layer: it is renamed "food", positioned, reparented under
    /// foodRoot with its local position kept, and sorted. It then optionally gets a mask material,
    /// an appear animation, and the pour shader timer.
    /// </summary>
    void setFood(GameObject obj, Material mat = null, bool animate = false, bool updateshader = false, float dt = 3.0f,
        Vector2 pos = default(Vector2), int foodorder = -1)
    {
        if (m_foodMask == null)
        {
            m_foodMask = new GameObject("foodmask");
            m_foodMask.AddComponent<SpriteMask>();

            m_foodMask.transform.SetParent(m_parent.transform, false);
            m_foodMask.transform.localPosition = new Vector3(0, 0, 0);
        }

        obj.name = "food";
        obj.transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        obj.transform.SetParent(m_foodRoot.transform, false);
        SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();
        spr.sortingLayerName = GetComponent<SpriteRenderer>().sortingLayerName;
        // childCount already includes obj, since it was reparented just above. With an own order
        // of 5, the first food gets 7 and the second gets 8, so later food draws on top.
        if (foodorder < 0)
        {
            spr.sortingOrder = GetComponent<SpriteRenderer>().sortingOrder + m_foodRoot.transform.childCount + 1;
        }
        else
        {
            spr.sortingOrder = foodorder;
        }

        // An explicit mat takes precedence. maskMat is applied only when no mat is passed. Either
        // way, the same material is placed on both the shared mask and the food sprite.
        if (mat != null)
        {
            SpriteMask spMask = m_foodMask.GetComponent<SpriteMask>();
            spMask.maskSize = new Rect(-m_foodMaskSize.x / 2, -m_foodMaskSize.y / 2, m_foodMaskSize.x, m_foodMaskSize.y);
            spMask.maskMaterials = new[] { mat };

            SpriteRenderer r = obj.GetComponent<SpriteRenderer>();
            if (r!=null)
            {
                Debug.Log("================set Fodd 2");
            }
            r.material = mat;
        }

        if (mat == null && maskMat != null)
        {
            SpriteMask spMask = m_foodMask.GetComponent<SpriteMask>();
            spMask.maskSize = new Rect(-m_foodMaskSize.x / 2, -m_foodMaskSize.y / 2, m_foodMaskSize.x, m_foodMaskSize.y);
            spMask.maskMaterials = new[] { maskMat };
            SpriteRenderer r = obj.GetComponent<SpriteRenderer>();
            if (r!=null)
            {
                Debug.Log("================set Fodd 2");
            }

            r.material = maskMat;
        }


        // Scale animates from zero to 1. Fade starts the sprite at alpha 0 and fades it to 1. Both
        // run linearly over dt.
        if (animate)
        {
            Sequence s = DOTween.Sequence();
            if (m_pourAnimationType == PourAnimationType.Scale)
            {
                obj.transform.localScale = new Vector3(0, 0, 0);
                s.Append(obj.transform.DOScale(1, dt).SetEase(Ease.Linear));
            }
            else if (m_pourAnimationType == PourAnimationType.Fade)
            {
                Color col = obj.GetComponent<SpriteRenderer>().color;
                col.a = 0;
                obj.GetComponent<SpriteRenderer>().color = col;
                s.Append(obj.GetComponent<SpriteRenderer>().DOFade(1, dt).SetEase(Ease.Linear));
            }
        }

        // Starts the shared pour timer so _FloatY rises from 0 to 1 over dt on a fresh copy of
        // Materials/myMaterial. m_shaderGo is overwritten, so only the most recently added object
        // keeps animating.
        if (updateshader)
        {
            m_Timer = 0;
            m_totalTime = dt;
            m_startTimer = true;
            m_isReverse = false;
            m_startpercent = 0f;
            m_endpercent = 1;

            Material shdMat = Instantiate(Resources.Load("Materials/myMaterial")) as Material;
            shdMat.SetFloat("_FloatX", 1);
            shdMat.SetFloat("_FloatY", m_startpercent);
            obj.GetComponent<SpriteRenderer>().material = shdMat;
            m_shaderGo = obj;
        }
    }

    /// <summary>
    /// The elapsed fraction is scaled by the percent range and, when reversed, subtracted from 1.
    /// Example: start 0.3, end 1, dt 2. At 1 s t = 0.5 × 0.7 = 0.35, reversed 0.65. At 2 s t = 0.7,
    /// reversed 0.3.
    /// </summary>
    void setfoodshader(GameObject go, bool reverse = false)
    {
        float t = m_totalTime <= 0 ? 0 : m_Timer / m_totalTime*(m_endpercent-m_startpercent);
        if (reverse)
        {
            t = 1 - t;
        }

        if (go && go.GetComponent<SpriteRenderer>())
        {
            go.GetComponent<SpriteRenderer>().material.SetFloat("_FloatY", t);
        }
    }

    void setmixfoodshader(GameObject go)
    {
        // A zero total time gives 0, which avoids dividing by zero. Otherwise the value is simply
        // elapsed over total, with no clamp.
        float t = m_mixFoodTotalTime == 0 ? 0 : m_mixFoodTimer / m_mixFoodTotalTime;
        if (go && go.GetComponent<SpriteRenderer>())
        {
            go.GetComponent<SpriteRenderer>().material.SetFloat("_FloatY", t);
        }
    }

    /// <summary>
    /// Must be called before MixFood. It resets the mix timer and gives go its own copy of
    /// Materials/rotateMaterial, which Update then drives. go needs a SpriteRenderer.
    /// </summary>
    public void InitMixFood(GameObject go, float dt = 1)
    {
        m_mixFoodTimer = 0;
        m_mixFoodTotalTime = dt;

        Material shdMat = Instantiate(Resources.Load("Materials/rotateMaterial")) as Material;
        go.GetComponent<SpriteRenderer>().material = shdMat;
        m_mixFoodshaderGo = go;
    }

    /// <summary>
    /// Only starts the timer. The object that gets animated is the one set by InitMixFood; the go
    /// argument is not used here.
    /// </summary>
    public void MixFood(GameObject go)
    {
        if (!m_mixFoodStartTimer)
        {
            m_mixFoodStartTimer = true;
        }
    }

    public void StopMixFood()
    {
        if (m_mixFoodStartTimer)
        {
            m_mixFoodStartTimer = false;
        }
    }

    /// <summary>
    /// Each food child gets its own sequence. Scale mode shrinks it to 0.3 over dt and then fades
    /// it out in 0.1 s, ignoring endalpha. Fade mode fades it to endalpha over dt. When isdestroy
    /// is set, the child is destroyed after its animation.
    /// </summary>
    public void PourFood(bool left = true, float dt = 2.5f, float endalpha = 0.0f, bool isdestroy = true)
    {
        foreach (Transform child in m_foodRoot.transform)
        {
            Sequence s = DOTween.Sequence();

            if (m_pourAnimationType == PourAnimationType.Scale)
            {
                s.Append(child.DOScale(0.3f, dt).SetEase(Ease.Linear));

                s.Append(child.GetComponent<SpriteRenderer>().DOFade(0.0f, 0.1f));
            }
            else if (m_pourAnimationType == PourAnimationType.Fade)
            {
                s.Append(child.GetComponent<SpriteRenderer>().DOFade(endalpha, dt));
            }
            s.AppendCallback(() =>
            {
                if (isdestroy)
                {
                    Destroy(child.gameObject);
                }
            }
            );
        }
    }

    /// <summary>
    /// GetFood returns a copied list. That matters here, because DestroyImmediate removes children
    /// from foodRoot at once.
    /// </summary>
    public void PourFoodImmediately()
    {
        foreach (GameObject child in GetFood())
        {
            DestroyImmediate(child);
        }
    }

    /// <summary>
    /// Example with percent 40: height scales to 0.6, width to 1 − 0.4 × 0.5 = 0.8, and a sprite
    /// size.y of 2 moves to y = −0.4 × 2 × 0.01 + yoffset = −0.008 + yoffset. The tilt to rotate
    /// runs alongside; a second dt then rotates back to 0.
    /// </summary>
    public void PourFoodPercentScale(int percent, float rotate = 0, bool left = true, float dt = 2.5f, float yoffset = 0)
    {
        foreach (Transform child in m_foodRoot.transform)
        {
            Sequence s = DOTween.Sequence();

            Vector2 foodsize = child.GetComponent<SpriteRenderer>().size;
            s.Append(child.DOScaleY(1 - percent / 100f, dt).SetEase(Ease.Linear));

            s.Join(child.DOScaleX(1 - percent / 100f * 0.5f, dt).SetEase(Ease.Linear));

            s.Join(child.transform.DOLocalMove(new Vector3(0, -(percent / 100f) * (foodsize.y) * 0.01f + yoffset, 0),
                dt));

            s.Join(child.DOLocalRotate(new Vector3(0, 0, rotate), dt));

            s.Append(child.DOLocalRotate(new Vector3(0, 0, 0), dt));
        }
    }

    /// <summary>
    /// Each loop pass restarts the same shared timer, so only the last child with a SpriteRenderer
    /// ends up as m_shaderGo. m_endpercent is left as is, which is 1 after setFood, so _FloatY
    /// falls from 1 to percent/100 over dt.
    /// </summary>
    public void PourFoodPercent(int percent, float rotate = 0, bool left = true, float dt = 2.5f)
    {
        foreach (Transform child in m_foodRoot.transform)
        {
            m_Timer = 0;
            m_totalTime = dt;
            m_startTimer = true;
            m_startpercent = percent / 100f;
            m_isReverse = true;

            Material shdMat = Instantiate(Resources.Load("Materials/myMaterial")) as Material;
            shdMat.SetFloat("_FloatX", 1);
            shdMat.SetFloat("_FloatY", m_startpercent);
            if (child.GetComponent<SpriteRenderer>())
            {
                child.GetComponent<SpriteRenderer>().material = shdMat;
                m_shaderGo = child.gameObject;
            }
        }
    }

    /// <summary>
    /// The last child by sibling index, which is normally the most recently added food, fades out
    /// over dt and is then destroyed.
    /// </summary>
    public void PourFoodLastLayer(float dt = 1)
    {
        int count = m_foodRoot.transform.childCount;
        if (count <= 0)
        {
            return;
        }

        Transform child = m_foodRoot.transform.GetChild(count - 1);

        Sequence s = DOTween.Sequence();
        s.Append(child.GetComponent<SpriteRenderer>().DOFade(0.0f, dt));
        s.AppendCallback(() =>
        {
            Destroy(child.gameObject);
        }
        );
    }

    /// <summary>
    /// Keeps the last food child and removes the rest. Because destruction is deferred, childCount
    /// and GetChild(count − 1) stay stable during the loop. In the animated branch, only children
    /// with a SpriteRenderer are faded and then destroyed.
    /// </summary>
    public void PourFoodExceptLastLayer(bool isanim = false, float animtime = 0)
    {
        int count = m_foodRoot.transform.childCount;
        if (count < 1)
        {
            return;
        }

        foreach (Transform child in m_foodRoot.transform)
        {
            if (child.Equals(m_foodRoot.transform.GetChild(count - 1)))
            {
                continue;
            }

            if (isanim)
            {
                if (child.gameObject.GetComponent<SpriteRenderer>())
                {
                    child.gameObject.GetComponent<SpriteRenderer>().DOFade(0.0f, animtime)
                        .OnComplete(() =>
                        {
                            Destroy(child.gameObject);
                        });
                }
            }
            else
            {
                Destroy(child.gameObject);
            }
        }

        // The remaining layer is re-sorted to two above the container's own order.
        m_foodRoot.transform.GetChild(count - 1).GetComponent<SpriteRenderer>().sortingOrder =
            GetComponent<SpriteRenderer>().sortingOrder + 2;
    }

    /// <summary>
    /// Same result without animation and within this call. It loops over a GetFood copy because
    /// DestroyImmediate changes foodRoot's children while the loop runs.
    /// </summary>
    public void PourFoodExceptLastLayerImmediate()
    {
        int count = m_foodRoot.transform.childCount;
        if (count < 1)
        {
            return;
        }

        GameObject last = m_foodRoot.transform.GetChild(count - 1).gameObject;
        foreach (GameObject child in GetFood())
        {
            if (child.Equals(last))
            {
                continue;
            }

            DestroyImmediate(child);
        }

        last.GetComponent<SpriteRenderer>().sortingOrder =
            GetComponent<SpriteRenderer>().sortingOrder + 2;
    }

    /// <summary>
    /// Copies foodRoot's direct children into a new list, in sibling order; the list is empty if
    /// foodRoot is missing.
    /// </summary>
    public List<GameObject> GetFood()
    {
        List<GameObject> list = new List<GameObject>();
        if (m_foodRoot)
        {
            foreach (Transform child in m_foodRoot.transform)
            {
                list.Add(child.gameObject);
            }
        }

        return list;
    }

    /// <summary>
    /// Every food child needs a DynamicAsset, and only the path-based AddFood adds one. Food made
    /// from a Texture2D has none, so reading url on its null component throws.
    /// </summary>
    public List<string> GetFoodURL()
    {
        List<string> list = new List<string>();
        if (m_foodRoot)
        {
            foreach (Transform child in m_foodRoot.transform)
            {
                list.Add(child.GetComponent<DynamicAsset>().url);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns each food child's local position in sibling order; converting to Vector2 drops z.
    /// </summary>
    public List<Vector2> GetPositionURL()
    {
        List<Vector2> list = new List<Vector2>();
        if (m_foodRoot)
        {
            foreach (Transform child in m_foodRoot.transform)
            {
                list.Add(child.transform.localPosition);
            }
        }

        return list;
    }
}
