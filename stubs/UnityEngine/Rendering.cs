// Stand-in for the Unity engine's rendering (UnityEngine): renderers, meshes, materials, textures, cameras, screen, gizmos. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps what game code sets on materials, meshes and text, and maps screen points to world
    /// points over a fixed screen.
    /// </summary>
    public class Renderer : Component
    {
        private Material m_Material;

        // One material per renderer, made on first use.
        public Material material => m_Material ?? (m_Material = new Material());

        /// <summary>
        /// These bounds come from the transform's position and scale, unlike Unity, which measures
        /// the rendered mesh.
        /// </summary>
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
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Color[] colors = new Color[0];
        public Color32[] colors32 = new Color32[0];

        // Nothing is drawn, so nothing reads normals or bounds.
        public void RecalculateNormals() {}

        public void RecalculateBounds() {}
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name gives a shared shader here, unlike Unity, which gives null for a shader it
        /// can't find.
        /// </summary>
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

        public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
        public void SetVector(string propertyName, Vector4 value) { m_Values[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { m_Values[propertyName] = value; }
    }

    public enum TextureFormat
    {
        DXT1 = 10,
    }

    public class Texture : Object {}

    // Nothing is drawn, so an image's pixels are not kept.
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) {}

        public Texture2D(int width, int height, TextureFormat format, bool mipmap) {}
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

        /// <summary>
        /// Found by the object name Main Camera, unlike Unity, which uses the MainCamera tag.
        /// </summary>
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
        /// <summary>
        /// A fixed 720 by 1280 screen, unlike Unity, which reports the real one.
        /// </summary>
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
