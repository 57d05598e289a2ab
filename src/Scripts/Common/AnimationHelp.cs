/*
 * Flip-book animator for a sprite. It holds an ordered list of frame paths, and once PlayAnimation
 * starts the changeImage coroutine, it hands the next path to the DynamicAsset on the same object
 * every m_duration seconds and asks it to load the sprite. Frames come from the inspector array at
 * Start, from either SetAnimationList overload, or from SetDatas, which also sets timing and
 * looping; each of these clears the list and the preload counters first. PreloadAnimation instead
 * builds hidden SpriteRenderer objects through SpriteLoader and reports through
 * preloadFinishCallback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationHelp : MonoBehaviour {
    public enum ResourceType {
        Resources,//资源
        StreamingAssets,//本地沙盒内动态资源
    }
    public delegate void VoidDelegate();

    public ResourceType m_resourceType = ResourceType.StreamingAssets;

    public float m_duration = 0.3f;
    public string[] m_animationPath;
    public bool m_returnFirst = false;
    public bool m_loop = false;
    public VoidDelegate finishCallback;
    public VoidDelegate loopFinishCallback;
    public VoidDelegate preloadFinishCallback;
    private List<string> m_animationList = new List<string>();
    private Texture2D m_textureOrig;
    private List<GameObject> m_animationGoList = new List<GameObject>();

    // Use this for initialization
    void Start() {
        if (m_animationPath != null && m_animationPath.Length > 0) {
            SetAnimationList(m_animationPath);
        }
    }

    // Update is called once per frame
    void Update() {

    }

    void Awake() {
        
        // Keeps the starting texture only when a SpriteRenderer with a sprite is already present.
        if (gameObject.GetComponent<SpriteRenderer>() && gameObject.GetComponent<SpriteRenderer>().sprite) {
            m_textureOrig = gameObject.GetComponent<SpriteRenderer>().sprite.texture;
        }
    }

    void OnDestroy() {
    }

    /// <summary>
    /// Builds numbered file names: path "tool/oven/oven" from 1 to 3 gives oven1.png, oven2.png and
    /// oven3.png, while 3 to 1 gives them in reverse through the second loop. When beginIndex
    /// equals endIndex, both loops run and that frame is listed twice.
    /// </summary>
    public void SetAnimationList(string path, int beginIndex, int endIndex, bool isPng=true) {
        m_animationList.Clear();
        m_countfinish = 0;
        m_animationGoList.Clear();
        for (int i = beginIndex; i <= endIndex; i++) {
            m_animationList.Add(path + i + (isPng ? ".png" : ".jpg"));
        }
        for (int i = beginIndex; i >= endIndex; i--) {
            m_animationList.Add(path + i + (isPng ? ".png" : ".jpg"));
        }
    }

    public void SetAnimationList(string[] list) {
        m_animationList.Clear();
        m_countfinish = 0;
        m_animationGoList.Clear();
        for (int i = 0; i < list.Length; i++) {
            m_animationList.Add(list[i]);
        }
    }

    /// <summary>
    /// Runs once per finished SpriteLoader load. The callback fires when the count reaches the list
    /// length, and again on any later finish.
    /// </summary>
    void FinishCount() {
        m_countfinish++;
        if (m_countfinish >= m_animationList.Count) {
            if (preloadFinishCallback != null) {
                preloadFinishCallback();
            }
        }
    }

    void PreloadAnimation(){
        for (int i = 0; i < m_animationList.Count; i++) {
            GameObject go = new GameObject();
            go.AddComponent<SpriteRenderer>();
            // Sorted far back so the helper objects stay behind the scene; they only carry sprites
            // to copy.
            go.GetComponent<SpriteRenderer>().sortingOrder = -100;
            if (m_resourceType == ResourceType.Resources) {
                StartCoroutine(SpriteLoader.LoadTexture(SpriteLoader.ResourceType.Resources, m_animationList[i], go, () => { FinishCount(); }));
            } else {
                StartCoroutine(SpriteLoader.LoadTexture(SpriteLoader.ResourceType.StreamingAssets, m_animationList[i], go, () => { FinishCount(); })); 
            }
            m_animationGoList.Add(go);
            Debug.Log("总数是" + m_animationGoList.Count);
        }
    }

    private void ClearAnimationList() {
        if (m_animationGoList.Count > 0) {
            foreach (GameObject go in m_animationGoList) {
                if (go != null) {
                    GameObject.Destroy(go);
                }
            }
            m_animationGoList.Clear();
        }
    }

    int m_count = 0;
    int m_countfinish = 0;
    /// <summary>
    /// 加载资源数据
    /// </summary>
    /// <param name="list"></param>
    /// <param name="isOrig"></param>
    public void SetDatas(string[] list, ResourceType type = ResourceType.StreamingAssets, float dt = 0.3f, bool returnOrig=false, bool loop=false) {
        m_animationList.Clear();
        m_countfinish = 0;
        m_animationGoList.Clear();
        for (int i = 0; i < list.Length; i++) {
            m_animationList.Add(list[i]);
        }
        m_resourceType = type;
        m_duration = dt;
        m_returnFirst = returnOrig;
        m_loop = loop;
    }

    /// <summary>
    /// 启动动画
    /// </summary>
    public void PlayAnimation() {
        m_count = 0;
        // Started by name so StopAnimation can stop it by the same name.
        StartCoroutine("changeImage");
    }

    public void StopAnimation(bool isdestroy=true) {
        StopCoroutine("changeImage");
    }

    /// <summary>
    /// 更换图片(预加载图片)
    /// </summary>
    /// <returns></returns>
    IEnumerator updateImage() {
        while (true) {
            yield return new WaitForSeconds(m_duration);
            if (m_count == m_animationGoList.Count) {
                if(!m_loop){
                    if (m_returnFirst) {
                        gameObject.GetComponent<SpriteRenderer>().sprite = m_animationGoList[m_animationGoList.Count - 1].GetComponent<SpriteRenderer>().sprite;
                    }
                    StopCoroutine("updateImage");
                    if(finishCallback!=null)
                    {
                        finishCallback();
                    }
                    yield return false;
                }else{
                    if(loopFinishCallback!=null)
                    {
                        loopFinishCallback();
                    }
                }
            }
            if (m_animationGoList.Count > 0) {
                // The modulo keeps the index in range once looping lets m_count run past the list.
                gameObject.GetComponent<SpriteRenderer>().sprite = m_animationGoList[m_count % m_animationGoList.Count].GetComponent<SpriteRenderer>().sprite;

                m_count++;
            }
        }

    }

    /// <summary>
    /// 更换图片(直接赋值)
    /// </summary>
    /// <returns></returns>
    IEnumerator changeImage() {
        while (true) {
            yield return new WaitForSeconds(m_duration);
            // With 3 frames at 0.3 s, frames show at 0.3, 0.6 and 0.9 s and m_count reaches 3, so
            // the check at 1.2 s ends a non-looping run. Because m_count keeps rising while
            // looping, this test holds only on the first pass.
            if (m_count == m_animationList.Count) {
                if(!m_loop){
                    if (m_returnFirst) {
                        // Returning to the start reloads frame 0 through DynamicAsset, not the
                        // texture saved in Awake.
                        gameObject.GetComponent<DynamicAsset>().url = m_animationList[0];
                        gameObject.GetComponent<DynamicAsset>().LoadSprite();
                    }
                    StopCoroutine("changeImage");
                    if(finishCallback!=null)
                    {
                        finishCallback();
                    }
                    yield return false;
                }else{
                    if(loopFinishCallback!=null)
                    {
                        loopFinishCallback();
                    }
                }
            }
            if (m_animationList.Count > 0) {
                // Requires a DynamicAsset on this object; each tick repoints its url and calls
                // LoadSprite.
                gameObject.GetComponent<DynamicAsset>().url = m_animationList[m_count % m_animationList.Count];
                gameObject.GetComponent<DynamicAsset>().LoadSprite();

                m_count++;
            }
        }

    }

}
