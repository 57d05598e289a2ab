/*
 * Renders the scene into a temporary RenderTexture and can copy it into a Texture2D or a Sprite.
 * The texture size comes from the reference canvas's rect when one is set, otherwise from the
 * screen. The render goes either through the main camera or through a short-lived camera that
 * copies some of the main camera's settings. The first Texture2D read is cached in m_tex2d. After
 * that, CaptureTexture2D and getTexture2d return the cached texture without rendering again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenCapture:MonoBehaviour {

    private RenderTexture _rt;
    public CanvasScaler referenceCanvas;
    private int CapWidth, CapHeight;

    private Texture2D m_tex2d;
    // Use this for initialization
    void Start () {
    
    }
	
    // Update is called once per frame
    void Update () {
	
    }

    public void Init()
    {

    }


    /// <summary>
    /// 截屏到RenderTexture
    /// </summary>
    public RenderTexture Capture(bool _haveUI) {
        
        if (referenceCanvas)
        {
           // The canvas rect width and height are truncated to int. The texture gets a 16-bit
           // depth buffer and ARGB32 colour.
           _rt = RenderTexture.GetTemporary((int)(referenceCanvas.transform).GetComponent<RectTransform>().rect.width,
                                         (int)(referenceCanvas.transform).GetComponent<RectTransform>().rect.height, 16, RenderTextureFormat.ARGB32);
        }
        else
        {
            _rt = RenderTexture.GetTemporary(Screen.width,Screen.height, 16,RenderTextureFormat.ARGB32);
        }
        _rt.autoGenerateMips = false;
       
        if (_haveUI)
        {
            Camera.main.targetTexture = _rt;
            Camera.main.Render();

            // Resetting targetTexture to null makes the main camera draw to the screen again.
            Camera.main.targetTexture = null;

        }
        else
        {

            // Copies only the clear flags, background colour, projection and position. Rotation,
            // culling mask and other settings keep Camera defaults.
            GameObject capobject = new GameObject();
            Camera comp = capobject.AddComponent<Camera>();
            comp.clearFlags = Camera.main.clearFlags;
            comp.backgroundColor = Camera.main.backgroundColor;
            comp.orthographic = Camera.main.orthographic;
            comp.orthographicSize = Camera.main.orthographicSize;
            comp.transform.position = Camera.main.transform.position;
            comp.targetTexture = _rt;
            comp.Render();

            comp.targetTexture = null;
            GameObject.Destroy(capobject);
        }
        

        Debug.Log("材质是：" + _rt);
        Debug.Log("材质大小是： x" + _rt.width + "  ,y " + _rt.height);
        return _rt;

    }


    public Texture2D CaptureTexture2D(bool haveUI = false)
    {
        // Returning the cache here also skips rendering into a new RenderTexture.
        if(m_tex2d!=null)
        {
            return m_tex2d;
        }
        RenderTexture rt= Capture(haveUI); 
        return  getTexture2d(rt);
    }

     /// <summary>
    /// 同步读取为Texture2D
    /// </summary>
    /// <param name="renderT"></param>
    /// <returns></returns>
    public Texture2D getTexture2d(RenderTexture renderT)
    {

        if(renderT==null)
        {
            return null;
        }

        int width = renderT.width;
        int height = renderT.height;

        if(m_tex2d!=null)
        {
            return m_tex2d;
        }

        m_tex2d = new Texture2D(width, height, TextureFormat.ARGB32, false);
        // ReadPixels reads from the active RenderTexture, so it is set first. Apply uploads the
        // pixels, and the active texture is then cleared.
        RenderTexture.active = renderT;
        m_tex2d.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        m_tex2d.Apply();
        RenderTexture.active = null;
        return m_tex2d;
    }

    public Sprite CaptureSprite(bool haveUI = false)
    {
        Texture2D tex2d = CaptureTexture2D(haveUI);
        // Uses the whole texture as the sprite rect, with a centred pivot.
        Sprite sprite= Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), Vector2.one * 0.5f);
        return sprite;
    }


}
