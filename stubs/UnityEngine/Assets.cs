// Stand-in for Unity's asset types (TextAsset, Sprite, Texture, Texture2D, Font, AudioClip, Material).
// There is no art here: an asset is a blank placeholder with a name; a Texture2D keeps its pixels in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture : Object
    {
        [SerializeField] protected int m_Width = 4;
        [SerializeField] protected int m_Height = 4;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D() : this(4, 4) { }

        public Texture2D(int width, int height)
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

        public void Apply() { }
    }

    public class Sprite : Object
    {
        private Texture2D spriteTexture;
        public Texture2D texture => spriteTexture ?? (spriteTexture = new Texture2D { name = name });
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string property, float value) => values[property] = value;
        public void SetTextureOffset(string property, Vector2 value) => values[property + "_offset"] = value;
        public void SetTextureScale(string property, Vector2 value) => values[property + "_scale"] = value;
    }
}
