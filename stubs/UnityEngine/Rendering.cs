// Stand-in for the Unity engine's rendering (UnityEngine): renderers, meshes, materials, textures, cameras, screen, gizmos. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_Material;

        // One material per renderer, made on first use.
        public Material material
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }

        public Bounds bounds => new Bounds(transform.position, transform.localScale);
    }

    public class MeshRenderer : Renderer {}

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh = new Mesh();
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];
        public Bounds bounds;

        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[vertices.Length];

            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                sums[a] += face;
                sums[b] += face;
                sums[c] += face;
            }

            normals = Array.ConvertAll(sums, n => n.normalized);
        }

        public void RecalculateBounds()
        {
            bounds = new Bounds(vertices.Length > 0 ? vertices[0] : Vector3.zero, Vector3.zero);

            foreach (Vector3 v in vertices)
            {
                bounds.Encapsulate(v);
            }
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader shader))
            {
                s_Shaders[name] = shader = new Shader { name = name };
            }

            return shader;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        public Shader shader;
        public Vector2 mainTextureOffset = Vector2.zero;
        public Vector2 mainTextureScale = Vector2.one;

        public Texture mainTexture
        {
            get { return m_Values.TryGetValue("_MainTex", out object t) ? t as Texture : null; }
            set { SetTexture("_MainTex", value); }
        }

        public Color color
        {
            get { return m_Values.TryGetValue("_Color", out object c) ? (Vector4) c : Color.white; }
            set { SetVector("_Color", value); }
        }

        public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 value) { m_Values[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { m_Values[propertyName] = value; }
    }

    public enum TextureFormat
    {
        ARGB32 = 5,
        DXT1 = 10,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}

        // Takes the size of a PNG or JPEG image; nothing is drawn, so the pixels are not decoded.
        public bool LoadImage(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = BigEndian(data, 16, 4);
                height = BigEndian(data, 20, 4);
                return true;
            }

            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                // Walk the JPEG segments up to a start-of-frame (SOF0..SOF3).
                for (int i = 2; i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
                {
                    if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
                    {
                        height = BigEndian(data, i + 5, 2);
                        width = BigEndian(data, i + 7, 2);
                        return true;
                    }
                }
            }

            return false;
        }

        private static int BigEndian(byte[] data, int offset, int count)
        {
            int value = 0;

            for (int i = 0; i < count; i++)
            {
                value = (value << 8) | data[offset + i];
            }

            return value;
        }
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    // An orthographic camera looking along +z, centred at its transform's position.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => GameObject.Find("Main Camera").GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            float halfHeight = orthographicSize;
            float halfWidth = halfHeight * Screen.width / Screen.height;

            return new Vector3(
                centre.x + (position.x / Screen.width * 2 - 1) * halfWidth,
                centre.y + (position.y / Screen.height * 2 - 1) * halfHeight,
                centre.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), Vector3.forward);
        }
    }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    public class GUIStyle {}

    public class GUISkin {}

    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius) {}
        public static void DrawWireCube(Vector3 center, Vector3 size) {}
    }
}
