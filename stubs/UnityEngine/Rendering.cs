// Stand-in for the game engine's rendering types: cameras, renderers, materials, shaders, textures and meshes hold their values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24,
    }

    public enum RenderTextureFormat
    {
        ARGB4444,
    }

    public class Camera : Behaviour
    {
        // Perspective projection used by the point conversions below.
        internal float m_fieldOfView = 60f;
        internal float m_nearClipPlane = 0.3f;
        Color m_backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        RenderTexture m_targetTexture;
        bool m_hasPixelRect;
        Rect m_pixelRect;

        /// <summary>The first enabled camera on an active object tagged "MainCamera" or named "Main Camera".</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Scene.s_objects.ToArray())
                {
                    if (go.m_destroyed || !go.activeInHierarchy)
                        continue;
                    // Matching by name as well is this stub's own, since Unity's Camera.main goes
                    // only by the "MainCamera" tag.
                    if (go.tag != "MainCamera" && go.name != "Main Camera")
                        continue;
                    foreach (Component c in go.m_components)
                    {
                        Camera camera = c as Camera;
                        if (camera != null && !camera.m_destroyed && camera.enabled)
                            return camera;
                    }
                }
                return null;
            }
        }

        public Color backgroundColor
        {
            get { return m_backgroundColor; }
            set { m_backgroundColor = value; }
        }

        public RenderTexture targetTexture
        {
            get { return m_targetTexture; }
            set { m_targetTexture = value; }
        }

        /// <summary>The whole screen (or the target texture) until set.</summary>
        public Rect pixelRect
        {
            set
            {
                m_pixelRect = value;
                m_hasPixelRect = true;
            }
            get
            {
                if (m_hasPixelRect)
                    return m_pixelRect;
                if (m_targetTexture != null)
                    return new Rect(0f, 0f, m_targetTexture.width, m_targetTexture.height);
                return new Rect(0f, 0f, Screen.width, Screen.height);
            }
        }

        public float aspect
        {
            get
            {
                Rect r = pixelRect;
                return r.m_height == 0f ? 1f : r.m_width / r.m_height;
            }
        }

        /// <summary>Draws nothing.</summary>
        public void Render()
        {
        }

        float TanHalfFov
        {
            get { return (float)Math.Tan(m_fieldOfView * Mathf.Deg2Rad * 0.5f); }
        }

        /// <summary>Viewport (0..1, z = distance in front of the camera) to world.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * TanHalfFov;
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return transform.position + transform.rotation * local;
        }

        /// <summary>World to viewport (0..1, z = distance in front of the camera).</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            if (Math.Abs(local.z) < 1e-6f)
                return new Vector3(0.5f, 0.5f, local.z);
            float halfHeight = local.z * TanHalfFov;
            float halfWidth = halfHeight * aspect;
            return new Vector3((local.x / halfWidth + 1f) * 0.5f, (local.y / halfHeight + 1f) * 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(
                r.m_width == 0f ? 0f : (position.x - r.m_x) / r.m_width,
                r.m_height == 0f ? 0f : (position.y - r.m_y) / r.m_height,
                position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// <summary>The ray from the camera through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 viewport = ScreenToViewportPoint(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(viewport.x, viewport.y, m_nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }

    public class Renderer : Component
    {
        bool m_enabled = true;
        bool m_castShadows = true;
        bool m_receiveShadows = true;
        Material m_material;
        Material m_sharedMaterial;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool castShadows
        {
            get { return m_castShadows; }
            set { m_castShadows = value; }
        }

        public bool receiveShadows
        {
            get { return m_receiveShadows; }
            set { m_receiveShadows = value; }
        }

        /// <summary>This renderer's own material: on first use, a copy of the shared one (or a blank one).</summary>
        public Material material
        {
            get
            {
                if (Object.IsNullLike(m_material))
                {
                    m_material = Object.IsNullLike(m_sharedMaterial) ? new Material() : m_sharedMaterial.Copy();
                    m_sharedMaterial = m_material;
                }
                return m_material;
            }
            set
            {
                m_material = value;
                m_sharedMaterial = value;
            }
        }

        public Material sharedMaterial
        {
            get { return m_sharedMaterial; }
            set
            {
                m_sharedMaterial = value;
                m_material = null;
            }
        }

        internal override void AfterClone()
        {
            m_material = null;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        Transform[] m_bones = new Transform[0];

        public Transform[] bones
        {
            get { return (Transform[])m_bones.Clone(); }
            set { m_bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        internal Shader()
        {
        }

        /// <summary>A shader object of that name (every name is known; it shades nothing).</summary>
        public static Shader Find(string name)
        {
            if (name == null)
                return null;
            Shader shader;
            // Unity's Shader.Find returns null for a name it has no shader for, while here every
            // name gets one.
            if (!s_shaders.TryGetValue(name, out shader) || shader.m_destroyed)
            {
                shader = new Shader();
                shader.m_name = name;
                s_shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Shader m_shader;
        Texture m_mainTexture;
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            m_shader = shader;
            if (shader != null)
                m_name = shader.name;
        }

        internal Material Copy()
        {
            Material copy = new Material(m_shader);
            copy.m_name = m_name;
            copy.m_mainTexture = m_mainTexture;
            foreach (KeyValuePair<string, Color> p in m_colors) copy.m_colors[p.Key] = p.Value;
            foreach (KeyValuePair<string, float> p in m_floats) copy.m_floats[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector2> p in m_offsets) copy.m_offsets[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector2> p in m_scales) copy.m_scales[p.Key] = p.Value;
            return copy;
        }

        public Shader shader
        {
            get { return m_shader; }
            set { m_shader = value; }
        }

        public Texture mainTexture
        {
            get { return m_mainTexture; }
            set { m_mainTexture = value; }
        }

        /// <summary>The "_Color" property (white until set).</summary>
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        /// <summary>True when the property has been set on this material.</summary>
        public bool HasProperty(string propertyName)
        {
            // Unity answers from the material's shader, so a property the shader declares counts
            // even if it was never set; here only set ones and "_MainTex" do.
            return propertyName == "_MainTex" || m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName);
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetColor(string propertyName, Color color)
        {
            m_colors[propertyName] = color;
        }

        public float GetFloat(string propertyName)
        {
            float f;
            return m_floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetFloat(string propertyName, float value)
        {
            m_floats[propertyName] = value;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            m_offsets[propertyName] = offset;
        }

        public void SetTextureScale(string propertyName, Vector2 scale)
        {
            m_scales[propertyName] = scale;
        }
    }

    public class Texture : Object
    {
        internal int m_width;
        internal int m_height;
        int m_anisoLevel = 1;

        internal Texture()
        {
        }

        public int width
        {
            get { return m_width; }
        }

        public int height
        {
            get { return m_height; }
        }

        public int anisoLevel
        {
            get { return m_anisoLevel; }
            set { m_anisoLevel = value; }
        }
    }

    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }

        public Texture2D(int width, int height)
        {
            m_width = width;
            m_height = height;
        }

        /// <summary>
        /// The format and mipmap arguments are ignored here, while Unity creates the texture in
        /// that format, with or without mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
            : this(width, height)
        {
        }

        /// <summary>A texture of the image's size (read from a PNG header; 0x0 otherwise). No pixels are decoded.</summary>
        internal static Texture2D FromImageBytes(byte[] bytes)
        {
            Texture2D texture = new Texture2D();
            if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G')
            {
                texture.m_width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
                texture.m_height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
            }
            return texture;
        }

        /// <summary>Does nothing (no pixels are kept).</summary>
        public void SetPixel(int x, int y, Color color)
        {
        }

        /// <summary>Does nothing (there is no screen to read).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Does nothing here, while Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>No pixels are kept, so there is no image: an empty array.</summary>
        public byte[] EncodeToPNG()
        {
            return new byte[0];
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth and format arguments are ignored here, while Unity allocates a depth buffer of
        /// that many bits in that format.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_width = width;
            m_height = height;
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Vector2[] m_uv = new Vector2[0];
        Color[] m_colors = new Color[0];
        int[] m_triangles = new int[0];

        public Mesh()
        {
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.m_name = m_name;
            copy.m_vertices = (Vector3[])m_vertices.Clone();
            copy.m_uv = (Vector2[])m_uv.Clone();
            copy.m_colors = (Color[])m_colors.Clone();
            copy.m_triangles = (int[])m_triangles.Clone();
            return copy;
        }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_vertices.Clone(); }
            set { m_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_uv.Clone(); }
            set { m_uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public Color[] colors
        {
            get { return (Color[])m_colors.Clone(); }
            set { m_colors = value == null ? new Color[0] : (Color[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])m_triangles.Clone(); }
            // Stored unchecked here, while Unity rejects indices outside the vertex array and logs
            // an error.
            set { m_triangles = value == null ? new int[0] : (int[])value.Clone(); }
        }

        public int vertexCount
        {
            get { return m_vertices.Length; }
        }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_uv = new Vector2[0];
            m_colors = new Color[0];
            m_triangles = new int[0];
        }

        /// <summary>
        /// Does nothing here, while Unity recomputes the bounds from the vertices.
        /// </summary>
        public void RecalculateBounds()
        {
        }

        /// <summary>
        /// Does nothing here, while Unity computes vertex normals from the triangles.
        /// </summary>
        public void RecalculateNormals()
        {
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_mesh;
        Mesh m_sharedMesh;

        /// <summary>This filter's own mesh: on first use, a copy of the shared one (or a new empty one).</summary>
        public Mesh mesh
        {
            get
            {
                if (Object.IsNullLike(m_mesh))
                {
                    m_mesh = Object.IsNullLike(m_sharedMesh) ? new Mesh() : m_sharedMesh.Copy();
                    m_sharedMesh = m_mesh;
                }
                return m_mesh;
            }
            set
            {
                m_mesh = value;
                m_sharedMesh = value;
            }
        }

        public Mesh sharedMesh
        {
            get { return m_sharedMesh; }
            set
            {
                m_sharedMesh = value;
                m_mesh = null;
            }
        }

        internal override void AfterClone()
        {
            m_mesh = null;
        }
    }
}
