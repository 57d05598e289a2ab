// Stand-ins for the painting plugins (RenderTexturePainter, PaintCompleteChecker): a brush erases the food's
// picture on a real texture at a screen point, and the checker reports the share of its area the brush covered.
using UnityEngine;

internal static class PaintArea
{
    internal static Bounds WorldBounds(GameObject go)
    {
        Collider2D col = go.GetComponent<Collider2D>();
        if (col != null)
        {
            return col.bounds;
        }
        Renderer r = go.GetComponent<Renderer>();
        return r != null ? r.bounds : new Bounds(go.transform.position, Vector3.one);
    }

    internal static Vector2 Uv(GameObject go, Vector3 screenPos)
    {
        Bounds b = WorldBounds(go);
        Vector3 world = Camera.main.ScreenToWorldPoint(screenPos);
        return new Vector2((world.x - b.min.x) / b.size.x, (world.y - b.min.y) / b.size.y);
    }

    internal static void Brush(GameObject go, int width, int height, Vector3 screenPos, float radius, System.Action<int> paint)
    {
        Vector2 uv = Uv(go, screenPos);
        Vector3 size = WorldBounds(go).size;
        float aspect = size.y / Mathf.Max(size.x, 0.0001f);
        float radiusUv = radius / Mathf.Max(size.x, 0.0001f);
        int rx = Mathf.CeilToInt(radiusUv * width);
        int ry = Mathf.CeilToInt(radiusUv / aspect * height);
        int cx = Mathf.RoundToInt(uv.x * width);
        int cy = Mathf.RoundToInt(uv.y * height);
        for (int y = cy - ry; y <= cy + ry; y++)
        {
            for (int x = cx - rx; x <= cx + rx; x++)
            {
                if (x < 0 || y < 0 || x >= width || y >= height)
                {
                    continue;
                }
                float dx = (x + 0.5f) / width - uv.x;
                float dy = ((y + 0.5f) / height - uv.y) * aspect;
                if (dx * dx + dy * dy <= radiusUv * radiusUv)
                {
                    paint(y * width + x);
                }
            }
        }
    }
}

public class RenderTexturePainter : MonoBehaviour
{
    public Texture sourceTexture;
    public float brushSize = 0.5f;

    Texture2D m_canvas;
    Color[] m_source;
    Color[] m_pixels;

    public void Init()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Texture2D source = sourceTexture as Texture2D;
        if (source == null)
        {
            source = sr != null && sr.sprite != null ? sr.sprite.texture : Resources.Load<Texture2D>(name);
        }
        m_source = source.GetPixels();
        m_canvas = new Texture2D(source.width, source.height);
        m_pixels = source.GetPixels();
        m_canvas.SetPixels(m_pixels);
        m_canvas.Apply();
        if (sr != null)
        {
            float width = PaintArea.WorldBounds(gameObject).size.x / Mathf.Max(transform.lossyScale.x, 0.0001f);
            sr.sprite = Sprite.Create(m_canvas, new Rect(0, 0, m_canvas.width, m_canvas.height), Vector2.one * 0.5f, m_canvas.width / Mathf.Max(width, 0.0001f), 0, SpriteMeshType.FullRect);
        }
    }

    public void ClickDraw(Vector3 screenPos, Camera cam = null, Texture pen = null, float penScale = 1f, Material mat = null, RenderTexture rt = null)
    {
        if (m_canvas == null)
        {
            return;
        }
        Color clear = Color.clear;
        PaintArea.Brush(gameObject, m_canvas.width, m_canvas.height, screenPos, brushSize * penScale, i => m_pixels[i] = clear);
        m_canvas.SetPixels(m_pixels);
        m_canvas.Apply();
    }

    public void Drawing(Vector3 screenPos)
    {
        ClickDraw(screenPos);
    }

    public void ResetCanvas()
    {
        if (m_canvas == null)
        {
            return;
        }
        m_pixels = (Color[])m_source.Clone();
        m_canvas.SetPixels(m_pixels);
        m_canvas.Apply();
    }

    public void ShowScribbleComplete()
    {
        if (m_canvas == null)
        {
            return;
        }
        for (int i = 0; i < m_pixels.Length; i++)
        {
            m_pixels[i] = Color.clear;
        }
        m_canvas.SetPixels(m_pixels);
        m_canvas.Apply();
    }
}

public class PaintCompleteChecker : MonoBehaviour
{
    public float brushSize = 0.5f;
    public int gridSize = 64;

    bool[] m_painted;
    int m_count;

    public float Progress
    {
        get { return m_painted == null ? 0f : (float)m_count / m_painted.Length; }
    }

    public void Reset()
    {
        m_painted = new bool[gridSize * gridSize];
        m_count = 0;
    }

    public void ClickDraw(Vector3 screenPos, Camera cam = null, bool isReverse = false)
    {
        if (m_painted == null)
        {
            Reset();
        }
        PaintArea.Brush(gameObject, gridSize, gridSize, screenPos, brushSize, i =>
        {
            if (m_painted[i] == isReverse)
            {
                m_painted[i] = !isReverse;
                m_count += isReverse ? -1 : 1;
            }
        });
    }

    public void Drawing(Vector3 screenPos)
    {
        ClickDraw(screenPos);
    }
}
