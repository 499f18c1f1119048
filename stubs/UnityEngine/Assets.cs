// Stand-in for Unity's asset types (TextAsset, Sprite, Texture, Texture2D, Font, AudioClip, Material, Shader, ...).
// There is no art here: an asset is a blank placeholder with a name; a Texture2D keeps its pixels in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = string.Empty;
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp,
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width = 4;
        [SerializeField] protected int m_Height = 4;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D() : this(4, 4) { }

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false)
        {
            m_Width = width;
            m_Height = height;
            pixels = new Color[width * height];
        }

        private Color[] Pixels => pixels ?? (pixels = new Color[m_Width * m_Height]);

        public Color GetPixel(int x, int y)
        {
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return Pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color c)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                Pixels[y * m_Width + x] = c;
            }
        }

        public Color[] GetPixels() => (Color[]) Pixels.Clone();

        public void SetPixels(Color[] colors) => Array.Copy(colors, Pixels, Math.Min(colors.Length, Pixels.Length));

        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        public void Resize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
            pixels = new Color[width * height];
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
        public static RenderTexture active { get; set; }
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public class Sprite : Object
    {
        private Texture2D spriteTexture;
        public Texture2D texture => spriteTexture ?? (spriteTexture = new Texture2D { name = name });
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        public Vector2 pivot => new Vector2(texture.width / 2f, texture.height / 2f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { spriteTexture = texture, name = texture != null ? texture.name : string.Empty };
        }
    }

    public class Font : Object
    {
        public int fontSize { get; set; } = 14;
    }

    public class AudioClip : Object
    {
        public float length => 1f;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var kv in source.values) values[kv.Key] = kv.Value; }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;

        public void SetFloat(string property, float value) => values[property] = value;
        public float GetFloat(string property) => values.TryGetValue(property, out object v) ? (float) v : 0f;
        public void SetInt(string property, int value) => values[property] = value;
        public void SetColor(string property, Color value) => values[property] = value;
        public Color GetColor(string property) => values.TryGetValue(property, out object v) ? (Color) v : Color.white;
        public void SetTexture(string property, Texture value) => values[property] = value;
        public void SetTextureOffset(string property, Vector2 value) => values[property + "_ST_offset"] = value;
        public Vector2 GetTextureOffset(string property) => values.TryGetValue(property + "_ST_offset", out object v) ? (Vector2) v : Vector2.zero;
        public void SetTextureScale(string property, Vector2 value) => values[property + "_ST_scale"] = value;
        public Vector2 GetTextureScale(string property) => values.TryGetValue(property + "_ST_scale", out object v) ? (Vector2) v : Vector2.one;
        public bool HasProperty(string property) => true;
    }
}
