/*
 * Replaces the sprite on this object's SpriteRenderer and Image with a texture loaded from
 * Resources at url. Loading happens in Awake, or when url is set after Awake, as long as autoLoad
 * is on. Each successful load is counted. Update then raises onInited once per count, so listeners
 * hear about the load on a later frame rather than inside the load call.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DynamicAsset : MonoBehaviour
{
    public bool autoLoad = true;
    public UnityEvent onInited = new UnityEvent();

    [SerializeField]
    string m_url = string.Empty;
    bool m_awake;
    int m_loaded;

    public string url
    {
        get { return m_url; }
        set
        {
            m_url = value;
            // Setting url before Awake only stores it, and Awake loads it.
            if (m_awake && autoLoad)
            {
                LoadSprite();
            }
        }
    }

    void Awake()
    {
        m_awake = true;
        if (autoLoad && !string.IsNullOrEmpty(m_url))
        {
            LoadSprite();
        }
    }

    public void LoadSprite()
    {
        Sprite sprite = null;
        if (!string.IsNullOrEmpty(m_url))
        {
            Texture2D tex = Resources.Load<Texture2D>(m_url);
            // The sprite covers the whole texture with its pivot at the centre (0.5, 0.5).
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
        }
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        if (sr != null)
        {
            sr.sprite = sprite;
        }
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.sprite = sprite;
        }
        if (sprite != null)
        {
            // Only loads that produced a sprite are counted, and an empty url adds nothing.
            m_loaded++;
        }
    }

    void Update()
    {
        // Raises onInited once per counted load and drains the counter to zero, so two loads in
        // one frame give two invocations.
        for (; m_loaded > 0; m_loaded--)
        {
            onInited.Invoke();
        }
    }
}
