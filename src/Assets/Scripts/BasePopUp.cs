/*
 * Animated modal popup base. On Start it hides the container and fades a mask in, then preloads
 * the listed assets (Resources loads or StreamingAssets requests) into the two dictionaries. It
 * then plays the entry animation and finally re-enables input and calls OnShow. Close reverses the
 * animation behind a BlockLayer and destroys the object, and OnDestroy frees the textures and
 * sprites the popup created. Show<T> instantiates a popup prefab under the tagged canvas and
 * passes it the optional point the scale animation grows from. Subclasses hook in through OnStart,
 * OnShow, OnClose and the two unlock handlers subscribed on Messenger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class BasePopUp : MonoBehaviour
{
    public enum AnimType
    {
        TopToCenter,
        Scale,
    }
    /// <summary>
    /// Selects both the entry and exit motion (slide from anchored Y 1200, or scale from zero) and
    /// the delay that follows the mask fade.
    /// </summary>
    public AnimType animType = AnimType.Scale;
    [Header("预加载的资源")]
    public BasePageManager.Asset[] preLoadTextures;
    /// <summary>
    /// m_loadIndex counts finished LoadAsset coroutines; when it reaches m_loadTotal the popup
    /// moves on to PreLoadComplete.
    /// </summary>
    private int m_loadIndex, m_loadTotal;

    public Graphic mask;
    public RectTransform container;
    /// <summary>
    /// Raycasts on these graphics are off during the entry animation and turned back on once it
    /// ends, so they cannot be clicked mid-animation.
    /// </summary>
    public Graphic[] animDisables;
    public UnityEvent onStartEvent, onShowEvent, onCloseEvent;

    /// <summary>
    /// Keys are asset paths; for a Sprites sheet each sprite is stored as "path/spriteName" and the
    /// sheet's texture under the bare path.
    /// </summary>
    public Dictionary<string, Sprite> loadedSprite = new Dictionary<string, Sprite>();
    public Dictionary<string, Texture2D> loadedTexture2D = new Dictionary<string, Texture2D>();
    [HideInInspector]
    public Transform scaleCenter;
    /// <summary>
    /// World position of the container taken in Start; the container moves back to it when scaling
    /// in from scaleCenter.
    /// </summary>
    private Vector3 m_ContainerPos;

    protected virtual IEnumerator Start()
    {
        // Recorded before the container is moved or scaled, so it holds the laid-out position.
        m_ContainerPos = container.position;
        for (int i = 0; i < animDisables.Length; i++)
        {
            if (animDisables[i] != null)
            {
                animDisables[i].raycastTarget = false;
            }
        }
        mask.color = new Color(0, 0, 0, 0);
        if (animType == AnimType.TopToCenter)
        {
            // 1200 is the off-screen Y the slide-in starts from and the slide-out returns to.
            container.anchoredPosition = new Vector2(container.anchoredPosition.x, 1200F);
        }
        else
        {
            container.localScale = Vector3.zero;
        }
        // The mask goes from alpha 0 to 0.5 over 0.4 s; the scale variant then waits another 0.4 s
        // and the slide variant 0.1 s.
        yield return mask.DOFade(0.5f, 0.4f).WaitForCompletion();
        if (animType == AnimType.TopToCenter)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return new WaitForSeconds(0.4f);
        }

        StartPreLoad();
        // Listeners are added only after the fade and delay, so unlock events raised before then
        // do not reach this popup.
        Messenger.AddListener(GameManager.EVENT_UNLOCK_CONTENT, OnUnlockContents);
        Messenger.AddListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);
    }


    protected virtual void OnUnlockContents()
    {
    }

    protected virtual void OnUnlockLevels()
    {

    }

    /// <summary>
    /// With no assets listed, PreLoadComplete starts at once. Otherwise one LoadAsset coroutine
    /// runs per asset in parallel, and the last one to finish triggers it. m_loadTotal is set
    /// before any coroutine starts, so the count comparison holds.
    /// </summary>
    public virtual void StartPreLoad()
    {
        if (preLoadTextures != null && preLoadTextures.Length > 0)
        {
            m_loadTotal = preLoadTextures.Length;
            foreach (BasePageManager.Asset asset in preLoadTextures)
            {
                StartCoroutine(LoadAsset(asset));
            }
        }
        else
        {
            StartCoroutine(PreLoadComplete());
        }
    }

    /// <summary>
    /// An asset whose path is already in the matching dictionary is skipped but still counted.
    /// Resources items are loaded by the engine. Other folders are fetched from the StreamingAssets
    /// path with WWW and turned into a non-readable texture. Sprite items also get a full-size
    /// sprite with a centre pivot at 100 pixels per unit.
    /// </summary>
    private IEnumerator LoadAsset(BasePageManager.Asset asset)
    {
        if (asset.folder == BasePageManager.AssetPath.Resources)
        {
            switch (asset.type)
            {
                case BasePageManager.AssetType.Sprite:
                    if (!loadedSprite.ContainsKey(asset.path))
                    {
                        ResourceRequest rr = Resources.LoadAsync<Sprite>(asset.path);
                        yield return rr;
                        if (rr.isDone)
                        {
                            loadedSprite[asset.path] = rr.asset as Sprite;
                        }
                    }
                    break;

                case BasePageManager.AssetType.Texture2D:
                    if (!loadedTexture2D.ContainsKey(asset.path))
                    {
                        ResourceRequest rr = Resources.LoadAsync<Texture2D>(asset.path);
                        yield return rr;
                        if (rr.isDone)
                        {
                            loadedTexture2D[asset.path] = rr.asset as Texture2D;
                        }
                    }
                    break;

                case BasePageManager.AssetType.Sprites:
                    // Uses the texture dictionary as the "sheet already loaded" marker, because
                    // the sprites themselves are stored under derived keys.
                    if (!loadedTexture2D.ContainsKey(asset.path))
                    {
                        // LoadAll is synchronous, so this branch does not yield.
                        Sprite[] sp = Resources.LoadAll<Sprite>(asset.path);
                        for (int i = 0; i < sp.Length; i++)
                        {
                            loadedSprite[asset.path + "/" + sp[i].name] = sp[i];
                        }
                        loadedTexture2D[asset.path] = sp[0].texture;
                    }
                    break;
            }
            m_loadIndex++;
        }
        else
        {
            bool check = true;
            if (asset.type == BasePageManager.AssetType.Texture2D)
            {
                if (loadedTexture2D.ContainsKey(asset.path))
                {
                    check = false;
                }
            }
            else if (asset.type == BasePageManager.AssetType.Sprite)
            {
                if (loadedSprite.ContainsKey(asset.path))
                {
                    check = false;

                }
            }
            if (check == true)
            {
                WWW www = new WWW(FileUtil.streamingAssetPath + asset.path);
                yield return www;
                // A null or empty error means success. On failure the error is printed and nothing
                // is stored, yet the asset still counts as done.
                if (www.error == null || www.error.Length == 0)
                {
                    switch (asset.type)
                    {
                        case BasePageManager.AssetType.Texture2D:
                        case BasePageManager.AssetType.Sprite:
                            Texture2D texNoneRead = null;
                            texNoneRead = www.textureNonReadable;
                            loadedTexture2D[asset.path] = texNoneRead;
                            if (asset.type == BasePageManager.AssetType.Sprite)
                            {
                                loadedSprite[asset.path] = Sprite.Create(texNoneRead, new Rect(0, 0, texNoneRead.width, texNoneRead.height), Vector2.one * 0.5f, 100f, 0, asset.meshType);
                            }
                            break;
                    }


                }
                else
                {
                    print(www.error);
                }
                www.Dispose();
            }

            m_loadIndex++;
        }
        // Only the coroutine whose increment reaches the total starts PreLoadComplete; for
        // example, with 3 assets the third to finish sees 3 == 3.
        if (m_loadIndex == m_loadTotal)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(PreLoadComplete());
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// OnStart runs before the entry animation; OnShow runs after it, once raycasts are restored.
    /// </summary>
    private IEnumerator PreLoadComplete()
    {
        OnStart();
        yield return new WaitForSeconds(0.05f);
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 1f, 0);
        if (animType == AnimType.TopToCenter)
        {
            yield return container.DOAnchorPosY(0, 0.6f, false).SetEase(Ease.OutBack).WaitForCompletion();
        }
        else
        {
            if (scaleCenter)
            {
                // Jumps to scaleCenter and tweens back to the saved position over 0.8 s alongside
                // the scale, so the popup appears to grow out of that point.
                container.position = scaleCenter.position;
                container.DOMove(m_ContainerPos, 0.8f, false).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(1f, 0.8f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        for (int i = 0; i < animDisables.Length; i++)
        {
            if (animDisables[i] != null)
            {
                animDisables[i].raycastTarget = true;
            }
        }
        OnShow();
    }

    /// <summary>
    /// 简单加载更新图片
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, SpriteRenderer sr, System.Action<Texture2D> callBack = null)
    {
        // Downloads url from StreamingAssets and swaps it into the SpriteRenderer. The old sprite
        // and its texture are destroyed only when the sprite is unpacked and has a texture;
        // otherwise the reference is just cleared. On success the callback gets the new clamped
        // texture named after url; on error it gets null.
        WWW www = new WWW(FileUtil.streamingAssetPath + url);
        yield return www;
        if (www.isDone)
        {
            if (sr)
            {
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {
                    DestroyImmediate(sr.sprite.texture, false);
                    DestroyImmediate(sr.sprite, false);
                }
                else
                {
                   
                    sr.sprite = null;
                }
            }
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D texture2D = www.textureNonReadable;
                texture2D.wrapMode = TextureWrapMode.Clamp;

                if (sr)
                {
                    sr.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.FullRect);
                }
                texture2D.name = url;
                if (callBack != null)
                {
                    callBack(texture2D);
                }
            }
            else if (callBack != null)
            {
                callBack(null);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Same as the SpriteRenderer overload, but also resizes the Image to the texture's pixel size
    /// via SetNativeSize.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, Image sr, System.Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(FileUtil.streamingAssetPath + url);
        yield return www;
        if (www.isDone)
        {
            if (sr)
            {
                if (sr.sprite && !sr.sprite.packed && sr.sprite.texture)
                {
                    DestroyImmediate(sr.sprite.texture, false);
                    DestroyImmediate(sr.sprite, false);
                }
                else
                {
                    sr.sprite = null;
                }
            }
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D texture2D = www.textureNonReadable;
                texture2D.wrapMode = TextureWrapMode.Clamp;

                if (sr)
                {
                    sr.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.one * 0.5f, 100f, 0, SpriteMeshType.FullRect);
                    sr.SetNativeSize();
                }
                texture2D.name = url;
                if (callBack != null)
                {
                    callBack(texture2D);
                }
            }
            else if (callBack != null)
            {
                callBack(null);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// RawImage variant: the current texture is destroyed before the new one is applied, and the
    /// new texture is assigned directly without making a sprite.
    /// </summary>
    protected IEnumerator LoadSpriteAndReplace(string url, RawImage sr, System.Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(FileUtil.streamingAssetPath + url);
        yield return www;
        if (www.isDone)
        {
            if (sr && sr.texture)
            {
                DestroyImmediate(sr.texture, false);
            }
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D texture2D = www.textureNonReadable;
                texture2D.wrapMode = TextureWrapMode.Clamp;

                sr.texture = texture2D;

                texture2D.name = url;
                if (callBack != null)
                {
                    callBack(texture2D);
                }
            }
            else if (callBack != null)
            {
                callBack(null);
            }
        }
        www.Dispose();
    }

    /// <summary>
    /// Loads without assigning the result anywhere; the callback receives the clamped texture, or
    /// null on error, and keeping or freeing it is left to the caller.
    /// </summary>
    protected IEnumerator LoadTexture(string url, System.Action<Texture2D> callBack = null)
    {
        WWW www = new WWW(FileUtil.streamingAssetPath + url);
        yield return www;
        if (www.isDone)
        {
            if (www.error == null || www.error.Length == 0)
            {
                Texture2D texture2D = www.textureNonReadable;
                texture2D.wrapMode = TextureWrapMode.Clamp;
                texture2D.name = url;
                if (callBack != null)
                {
                    callBack(texture2D);
                }
            }
            else if (callBack != null)
            {
                callBack(null);
            }
        }
        www.Dispose();
    }

    protected virtual void OnStart()
    {
        onStartEvent.Invoke();
    }

    protected virtual void OnShow()
    {
        onShowEvent.Invoke();
    }

    public virtual void Close()
    {
        StartCoroutine(_Close());
    }

    /// <summary>
    /// BlockLayer covers the screen from the start until the mask has faded, so input is blocked
    /// through the 0.5 s wait and the exit animation; OnClose runs just before the object is
    /// destroyed.
    /// </summary>
    private IEnumerator _Close()
    {
        BlockLayer.Show();
        yield return new WaitForSeconds(0.5f);
        AudioManager.Instance.PlaySoundEffect(SoundConfig.Sound_popup, 1f, 0);
        if (animType == AnimType.TopToCenter)
        {
            yield return container.DOAnchorPosY(1200F, 0.6f, false).SetEase(Ease.InBack).WaitForCompletion();
        }
        else
        {
            if (scaleCenter)
            {
                // Mirror of the entry: moves toward scaleCenter while shrinking to zero over 0.6
                // s.
                container.DOMove(scaleCenter.position, 0.6f, false).SetEase(Ease.OutQuart);
            }
            yield return container.DOScale(0, 0.6f).SetEase(Ease.OutQuart).WaitForCompletion();
        }
        yield return mask.DOFade(0, 0.35f).WaitForCompletion();

        BlockLayer.Remove();
        OnClose();
        Destroy(gameObject);
    }

    protected virtual void OnClose()
    {
        onCloseEvent.Invoke();
    }

    /// <summary>
    /// Textures listed as Resources preloads are removed from the dictionary first, so they are not
    /// destroyed here. A sprite is destroyed only if its texture is still tracked and its rect
    /// covers the whole texture. Every remaining texture is then destroyed, and both dictionaries
    /// are emptied.
    /// </summary>
    protected virtual void OnDestroy()
    {
        //释放从StreamingAssets异步加载的预加载资源
        for (int i = 0; preLoadTextures != null && i < preLoadTextures.Length; i++)
        {
            if (preLoadTextures[i].folder == BasePageManager.AssetPath.Resources)
            {
                loadedTexture2D.Remove(preLoadTextures[i].path);
            }
        }
        foreach (Sprite sprite in loadedSprite.Values)
        {
            if (sprite != null && loadedTexture2D.ContainsValue(sprite.texture))
            {
                if (sprite.textureRect.width == sprite.texture.width && sprite.textureRect.height == sprite.texture.height)
                {
                    DestroyImmediate(sprite, true);
                }
            }
        }
        foreach (Texture2D texture in loadedTexture2D.Values)
        {
            if (texture != null)
            {
                DestroyImmediate(texture, true);
            }
        }
        loadedSprite.Clear();
        loadedTexture2D.Clear();
        Messenger.RemoveListener(GameManager.EVENT_UNLOCK_CONTENT, OnUnlockContents);
        Messenger.RemoveListener(GameManager.EVENT_UNLOCK_LEVEL, OnUnlockLevels);
    }

    /// <summary>
    /// Loads the prefab by Resources name and parents it under the object tagged "Canvas" with unit
    /// scale and zero local position. It returns the T component, which is null if the prefab lacks
    /// one. scaleCenter is assigned here, before the popup's Start coroutine reads it.
    /// </summary>
    public static T Show<T>(string name, Transform scaleCenter = null)
    {
        Transform t = Instantiate(Resources.Load<Transform>(name));
        GameObject canvasObj = GameObject.FindGameObjectWithTag("Canvas");
        t.SetParent(canvasObj.transform);
        t.transform.localScale = Vector3.one;
        t.transform.localPosition = Vector3.zero;
        BasePopUp basePopUp = t.GetComponent<BasePopUp>();
        if (basePopUp)
        {
            basePopUp.scaleCenter = scaleCenter;
        }

        return t.GetComponent<T>();
    }
}
