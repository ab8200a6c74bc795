// Stand-in for Unity's rendering types (UnityEngine.Renderer and its kinds, TextMesh, Projector, Mesh, MeshFilter,
// BoneWeight, Material, Texture, Texture2D, Sprite, Light, RenderSettings, LightmapSettings, LightmapData,
// LightProbes, LightProbeGroup, QualitySettings, Cursor, Gizmos, UnityEngine.Rendering.LightProbeUsage). Nothing is
// drawn: each keeps what is set and answers what is asked. Art is missing: textures and sprites are blanks,
// a renderer or mesh filter with nothing assigned gets a blank material or mesh when asked for its own.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum LightProbeUsage
    {
        Off = 0,
        BlendProbes = 1
    }
}

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];
        private Material m_Instance;
        private int m_InstanceOwner;

        public bool enabled { get; set; } = true;

        public LightProbeUsage lightProbeUsage { get; set; } = LightProbeUsage.BlendProbes;

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                Material[] materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                materials[0] = value;
                m_Materials = materials;
            }
        }

        // Like Unity: the first time it is asked, the renderer copies its shared material into one of its own.
        public Material material
        {
            get
            {
                Material shared = sharedMaterial;
                if (shared == null || shared != m_Instance || m_InstanceOwner != GetInstanceID())
                {
                    m_Instance = shared != null ? new Material(shared) : new Material();
                    m_Instance.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
                    m_InstanceOwner = GetInstanceID();
                    sharedMaterial = m_Instance;
                }
                return m_Instance;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                Vector3[] positions = new Vector3[value];
                System.Array.Copy(m_Positions, positions, Mathf.Min(value, m_Positions.Length));
                m_Positions = positions;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            Vector3[] positions = (Vector3[])m_Positions.Clone();
            positions[index] = position;
            m_Positions = positions;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";

        public int fontSize { get; set; }

        public float characterSize { get; set; } = 1f;

        public Color color { get; set; } = Color.white;
    }

    public class Projector : Behaviour
    {
    }

    public struct BoneWeight
    {
        public int boneIndex0 { get; set; }
        public float weight0 { get; set; }
    }

    // Like Unity, the array properties hand out and take in copies.
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private int[] m_Triangles = new int[0];
        private BoneWeight[] m_BoneWeights = new BoneWeight[0];
        private Matrix4x4[] m_Bindposes = new Matrix4x4[0];

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set => m_Vertices = Copy(value);
        }

        public Vector3[] normals
        {
            get => (Vector3[])m_Normals.Clone();
            set => m_Normals = Copy(value);
        }

        public Vector2[] uv
        {
            get => (Vector2[])m_Uv.Clone();
            set => m_Uv = Copy(value);
        }

        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set => m_Triangles = Copy(value);
        }

        public BoneWeight[] boneWeights
        {
            get => (BoneWeight[])m_BoneWeights.Clone();
            set => m_BoneWeights = Copy(value);
        }

        public Matrix4x4[] bindposes
        {
            get => (Matrix4x4[])m_Bindposes.Clone();
            set => m_Bindposes = Copy(value);
        }

        internal Mesh Copy()
        {
            return new Mesh
            {
                name = name + " Instance",
                m_Vertices = m_Vertices,
                m_Normals = m_Normals,
                m_Uv = m_Uv,
                m_Triangles = m_Triangles,
                m_BoneWeights = m_BoneWeights,
                m_Bindposes = m_Bindposes
            };
        }

        private static T[] Copy<T>(T[] array) => array != null ? (T[])array.Clone() : new T[0];
    }

    public class MeshFilter : Component
    {
        private Mesh m_Instance;
        private int m_InstanceOwner;

        public Mesh sharedMesh { get; set; }

        // Like Unity: asked for, the filter copies its shared mesh into one of its own (a new empty mesh if none).
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || sharedMesh != m_Instance || m_InstanceOwner != GetInstanceID())
                {
                    m_Instance = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
                    m_InstanceOwner = GetInstanceID();
                    sharedMesh = m_Instance;
                }
                return m_Instance;
            }
            set => sharedMesh = value;
        }
    }

    // Properties by name. One never set reads as its type's blank: white for a colour, like the common shaders'
    // defaults, 0 for a number, no texture, no offset.
    public class Material : Object
    {
        private Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        private int m_PropertiesOwner;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            m_Properties = new Dictionary<string, object>(source.Properties);
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset("_MainTex");
            set => SetTextureOffset("_MainTex", value);
        }

        public void SetColor(string name, Color value) => Properties[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);

        public void SetVector(string name, Vector4 value) => Properties[name] = value;

        public void SetTexture(string name, Texture value) => Properties[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);

        public void SetTextureOffset(string name, Vector2 value) => Properties[name + "_ST.offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST.offset", Vector2.zero);

        private T Get<T>(string name, T blank)
        {
            object value;
            return Properties.TryGetValue(name, out value) && value is T typed ? typed : blank;
        }

        // A copy made by Instantiate gets its own properties, starting from the original's.
        private Dictionary<string, object> Properties
        {
            get
            {
                if (m_PropertiesOwner != GetInstanceID())
                {
                    m_Properties = new Dictionary<string, object>(m_Properties);
                    m_PropertiesOwner = GetInstanceID();
                }
                return m_Properties;
            }
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public enum FogMode
    {
        Linear = 1,
        ExponentialSquared = 3
    }

    // The active scene's lighting settings, at Unity's defaults for a new scene until set.
    public static class RenderSettings
    {
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; }
        public static float fogDensity { get; set; }
        public static float fogStartDistance { get; set; }
        public static float fogEndDistance { get; set; }

        // Unity's flat ambient colour is the sky colour.
        public static Color ambientLight
        {
            get => ambientSkyColor;
            set => ambientSkyColor = value;
        }

        static RenderSettings()
        {
            Reset();
        }

        internal static void Reset()
        {
            ambientSkyColor = new Color(0.212f, 0.227f, 0.259f);
            ambientEquatorColor = new Color(0.114f, 0.125f, 0.133f);
            ambientGroundColor = new Color(0.047f, 0.043f, 0.035f);
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f);
            fogMode = FogMode.ExponentialSquared;
            fogDensity = 0.01f;
            fogStartDistance = 0f;
            fogEndDistance = 300f;
        }
    }

    public class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
    }

    public class LightProbes : Object
    {
    }

    public class LightProbeGroup : Behaviour
    {
    }

    // Like Unity, lightmaps hands out a copy of the array and takes one in; null clears it.
    public static class LightmapSettings
    {
        private static LightmapData[] s_Lightmaps = new LightmapData[0];

        public static LightmapData[] lightmaps
        {
            get => (LightmapData[])s_Lightmaps.Clone();
            set => s_Lightmaps = value != null ? (LightmapData[])value.Clone() : new LightmapData[0];
        }

        public static LightProbes lightProbes { get; set; }

        internal static void Reset()
        {
            s_Lightmaps = new LightmapData[0];
            lightProbes = null;
        }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }

        // The one quality level there is.
        public static int GetQualityLevel() => 0;

        internal static void Reset()
        {
            antiAliasing = 0;
        }
    }

    public enum CursorLockMode
    {
        None = 0
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible { get; set; } = true;

        internal static void Reset()
        {
            lockState = CursorLockMode.None;
            visible = true;
        }
    }

    // Editor drawing aids: colour and matrix are kept, the shapes are not drawn.
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawRay(Ray r)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
