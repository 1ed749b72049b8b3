// Stands in for Unity's asset types (Texture2D, AudioClip, Font, Material, Shader, Mesh): blank placeholders that keep what is set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] _pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
        {
        }

        public void SetPixel(int x, int y, Color color)
        {
            _pixels[y * width + x] = color;
        }

        public void Apply(bool updateMipmaps = true)
        {
        }

        public byte[] EncodeToPNG()
        {
            // Always returns an empty array. Unity returns the texture encoded as PNG data.
            return new byte[0];
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports a fixed length of 1 second here. In Unity the length is the clip's
        /// real duration.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }

    public struct CharacterInfo
    {
        public int advance;
        public int glyphWidth;
        public int glyphHeight;
    }

    public class Font : Object
    {
        const int DefaultSize = 32;

        public void RequestCharactersInTexture(string characters, int size = 0)
        {
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0)
        {
            if (size == 0)
            {
                size = DefaultSize;
            }
            int width = size / 2;
            info = new CharacterInfo { advance = width, glyphWidth = width, glyphHeight = size };
            // Invented metrics are always returned with true. A character gets half the size as
            // both advance and width, so the default 32 gives 16. Unity returns false for a
            // character that is not in the font texture.
            return true;
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // Always returns a new shader, whatever the name. Unity returns null when no shader of
            // that name is found.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        readonly Shader _shader;

        public Material(Shader shader)
        {
            _shader = shader;
        }

        internal Material(Material source)
        {
            _shader = source._shader;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            mainTextureOffset = source.mainTextureOffset;
            _properties = new Dictionary<string, object>(source._properties);
        }

        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
        public Vector2 mainTextureOffset { get; set; }

        public void SetInt(string name, int value)
        {
            _properties[name] = value;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Bounds bounds { get; set; }

        public void MarkDynamic()
        {
        }

        public void RecalculateBounds()
        {
            if (vertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            var min = vertices[0];
            var max = vertices[0];
            foreach (var v in vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                var face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += face;
                n[b] += face;
                n[c] += face;
            }
            for (int i = 0; i < n.Length; i++)
            {
                n[i] = n[i].normalized;
            }
            normals = n;
        }
    }
}
