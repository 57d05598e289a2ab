// Stand-in for the Unity engine (UnityEngine): renderers, sprites, textures with real pixels, materials and the
// camera's screen/world mapping. Nothing is drawn: the camera renders its background colour only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public enum SpriteMeshType
    {
        FullRect,
        Tight
    }

    public enum CameraClearFlags
    {
        SolidColor = 2
    }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;
        internal Color[] m_pixels;

        public virtual int width
        {
            get { return m_width; }
            set { m_width = value; }
        }

        public virtual int height
        {
            get { return m_height; }
            set { m_height = value; }
        }

        public TextureWrapMode wrapMode { get; set; }

        internal void Allocate(int w, int h, Color fill)
        {
            m_width = w;
            m_height = h;
            m_pixels = new Color[w * h];
            for (int i = 0; i < m_pixels.Length; i++)
            {
                m_pixels[i] = fill;
            }
        }

        internal Color Sample(float u, float v)
        {
            int x = Mathf.Clamp((int)(u * m_width), 0, m_width - 1);
            int y = Mathf.Clamp((int)(v * m_height), 0, m_height - 1);
            return m_pixels[y * m_width + x];
        }

        internal override Object CloneAsset()
        {
            Texture copy = (Texture)base.CloneAsset();
            copy.m_pixels = (Color[])m_pixels.Clone();
            return copy;
        }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false)
        {
        }

        /// <summary>
        /// The format and mipChain arguments are ignored in this stub and every texture is a plain
        /// array of Color pixels, whereas Unity uses them to choose the pixel format and whether
        /// mipmaps are allocated.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Allocate(width, height, Color.clear);
        }

        internal static Texture2D Placeholder(string name)
        {
            Texture2D t = new Texture2D(100, 100);
            t.name = name;
            t.Allocate(100, 100, Color.white);
            return t;
        }

        public Color[] GetPixels()
        {
            return (Color[])m_pixels.Clone();
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_width && y < m_height)
            {
                m_pixels[y * m_width + x] = color;
            }
        }

        public void SetPixels(Color[] colors)
        {
            Array.Copy(colors, m_pixels, Math.Min(colors.Length, m_pixels.Length));
        }

        /// <summary>
        /// Empty in this stub because pixels written by SetPixel or SetPixels are already readable.
        /// In Unity, Apply uploads those changes to the GPU, and without it rendering does not show
        /// them.
        /// </summary>
        public void Apply()
        {
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x;
                    int sy = (int)source.y + y;
                    Color c = rt != null && sx < rt.m_width && sy < rt.m_height ? rt.m_pixels[sy * rt.m_width + sx] : Color.clear;
                    SetPixel(destX + x, destY + y, c);
                }
            }
        }
    }

    public sealed class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        /// <summary>
        /// The depth and format arguments are ignored in this stub. Unity uses them to create a
        /// depth buffer and choose the colour format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            Allocate(width, height, Color.clear);
        }

        public bool autoGenerateMips { get; set; }

        /// <summary>
        /// Always builds a new texture in this stub, unlike Unity, which may hand back a pooled
        /// texture that is returned with ReleaseTemporary.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            return new RenderTexture(width, height, depthBuffer, format);
        }

    }

    public sealed class Sprite : Object
    {
        Texture2D m_texture;
        Rect m_rect;
        Vector2 m_pivot;
        float m_pixelsPerUnit;

        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            Sprite s = new Sprite();
            s.m_texture = texture;
            s.m_rect = rect;
            s.m_pivot = pivot;
            s.m_pixelsPerUnit = pixelsPerUnit;
            s.name = texture != null ? texture.name : "";
            return s;
        }

        internal static Sprite Placeholder(string name)
        {
            Sprite s = Create(Texture2D.Placeholder(name), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }

        public Texture2D texture { get { return m_texture; } }
        public Rect rect { get { return m_rect; } }
        public Rect textureRect { get { return m_rect; } }
        public Vector2 pivot { get { return new Vector2(m_pivot.x * m_rect.width, m_pivot.y * m_rect.height); } }
        /// <summary>
        /// Fixed at false in this stub, while in Unity it is true for sprites packed into an atlas.
        /// </summary>
        public bool packed { get { return false; } }

        public Bounds bounds
        {
            get
            {
                Vector2 size = new Vector2(m_rect.width / m_pixelsPerUnit, m_rect.height / m_pixelsPerUnit);
                Vector2 center = new Vector2((0.5f - m_pivot.x) * size.x, (0.5f - m_pivot.y) * size.y);
                return new Bounds(center, size);
            }
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader in this stub, even for a name that exists nowhere. Unity
        /// returns null when no shader of that name is found.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s = new Shader();
            s.name = name;
            return s;
        }

        /// <summary>
        /// Fixed at true in this stub, while Unity reports false when the shader cannot run on the
        /// current hardware.
        /// </summary>
        public bool isSupported
        {
            get { return true; }
        }
    }

    public class Material : Object
    {
        Dictionary<string, object> m_properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_properties = new Dictionary<string, object>(source.m_properties);
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        T Get<T>(string property, T fallback)
        {
            object v;
            return m_properties.TryGetValue(property, out v) && v is T ? (T)v : fallback;
        }

        public void SetFloat(string property, float value) { m_properties[property] = value; }
        public void SetInt(string property, int value) { m_properties[property] = (float)value; }
        public void SetVector(string property, Vector4 value) { m_properties[property] = value; }
        public void SetColor(string property, Color value) { m_properties[property] = value; }
        public Color GetColor(string property) { return Get(property, Color.white); }

        internal override Object CloneAsset()
        {
            Material copy = (Material)base.CloneAsset();
            copy.m_properties = new Dictionary<string, object>(m_properties);
            return copy;
        }
    }

    public static class Graphics
    {
        /// <summary>
        /// The material is ignored in this stub, so this is a plain scaled copy. Unity draws the
        /// source through the material's shader.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Blit(source, dest);
        }

        public static void Blit(Texture source, RenderTexture dest)
        {
            RenderTexture target = dest ?? RenderTexture.active;
            if (source == null || target == null || source.m_pixels == null)
            {
                return;
            }
            for (int y = 0; y < target.m_height; y++)
            {
                for (int x = 0; x < target.m_width; x++)
                {
                    target.m_pixels[y * target.m_width + x] = source.Sample((x + 0.5f) / target.m_width, (y + 0.5f) / target.m_height);
                }
            }
        }
    }

    public static class GL
    {
        /// <summary>
        /// The clearDepth flag does nothing in this stub, since its render textures keep no depth
        /// buffer.
        /// </summary>
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            RenderTexture rt = RenderTexture.active;
            if (clearColor && rt != null)
            {
                rt.Allocate(rt.m_width, rt.m_height, backgroundColor);
            }
        }
    }

    internal static class SortingLayers
    {
        static readonly string[] s_layers = { "Default", "Item", "Front", "UI", "Guide" };

        internal static int Order(string layerName)
        {
            int i = Array.IndexOf(s_layers, layerName);
            return i < 0 ? 0 : i;
        }
    }

    public class Renderer : Behaviour
    {
        string m_sortingLayerName = "Default";
        Material m_material;

        public string sortingLayerName
        {
            get { return m_sortingLayerName; }
            set { m_sortingLayerName = value ?? "Default"; }
        }

        public int sortingOrder { get; set; }

        public Material material
        {
            get { return m_material; }
            set { m_material = value; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal long SortKey
        {
            get { return ((long)SortingLayers.Order(m_sortingLayerName) << 32) + sortingOrder + int.MaxValue / 2; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        Sprite m_sprite;
        Vector2 m_size = Vector2.one;

        public Sprite sprite
        {
            get { return m_sprite; }
            set
            {
                m_sprite = value;
                if (value != null)
                {
                    m_size = value.bounds.size;
                }
            }
        }

        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        public Vector2 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        public override Bounds bounds
        {
            get
            {
                if (m_sprite == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Bounds local = m_sprite.bounds;
                return WorldBounds(transform, local.center, local.size);
            }
        }

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            Vector3 c = t.TransformPoint(center);
            Bounds b = new Bounds(c, Vector3.zero);
            for (int i = 0; i < 4; i++)
            {
                Vector3 corner = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, 0f);
                b.Encapsulate(t.TransformPoint(corner));
            }
            return b;
        }
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 3.84f;
        public RenderTexture targetTexture { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public Color backgroundColor { get; set; } = Color.white;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in UnityPlayer.AllObjects())
                {
                    if (go.activeInHierarchy && go.tag == "MainCamera")
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled)
                        {
                            return c;
                        }
                    }
                }
                return null;
            }
        }

        float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float k = UnitsPerPixel;
            return new Vector3(p.x + (position.x - Screen.width / 2f) * k, p.y + (position.y - Screen.height / 2f) * k, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float k = UnitsPerPixel;
            return new Vector3((position.x - p.x) / k + Screen.width / 2f, (position.y - p.y) / k + Screen.height / 2f, position.z - p.z);
        }

        /// <summary>
        /// Only fills the target texture with backgroundColor in this stub and draws no renderers.
        /// With no targetTexture it does nothing, whereas Unity renders the scene to the screen.
        /// </summary>
        public void Render()
        {
            RenderTexture target = targetTexture;
            if (target != null && clearFlags == CameraClearFlags.SolidColor)
            {
                target.Allocate(target.m_width, target.m_height, backgroundColor);
            }
        }
    }
}
