// Stand-in for the Unity engine (UnityEngine): renderers, materials, meshes, text, particles,
// sound and colliders. Rendering and sound are not rebuilt: these components only hold their
// values; AudioSource records what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are ignored and the texture holds no pixels, while Unity creates a
        /// texture of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, while Unity's Shader.Find returns null for a name it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static void WarmupAllShaders() { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Material() { color = Color.white; mainTextureScale = Vector2.one; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            _properties = new Dictionary<string, object>(source._properties);
        }

        public Shader shader { get; set; }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; }

        public void SetFloat(string propertyName, float value) { _properties[propertyName] = value; }

        public void SetTexture(string propertyName, Texture texture)
        {
            if (propertyName == "_MainTex")
                mainTexture = texture;
            else
                _properties[propertyName] = texture;
        }
    }

    public class Renderer : Component
    {
        private bool _enabled = true;
        private Material _material;
        [NonSerialized] private bool _ownMaterial;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }

        public Material sharedMaterial
        {
            get { return _material; }
            set { _material = value; _ownMaterial = false; }
        }

        /// <summary>Gives this renderer its own copy on first use, and after an assignment.</summary>
        public Material material
        {
            get
            {
                if (!_ownMaterial)
                {
                    // The copy keeps the same name here, while Unity appends " (Instance)" to the
                    // name of a renderer's own material.
                    _material = _material == null ? new Material() : new Material(_material);
                    _ownMaterial = true;
                }
                return _material;
            }
            set { sharedMaterial = value; }
        }

        /// <summary>The world box of a unit mesh under this transform.</summary>
        public Bounds bounds { get { return BoxMath.WorldBounds(transform, Vector3.zero, Vector3.one); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector2[] uv { get; set; }
        public int[] triangles { get; set; }

        public void Clear()
        {
            vertices = null;
            uv = null;
            triangles = null;
        }

        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }

    public class GUIText : Behaviour
    {
        private Material _material = new Material();

        public string text { get; set; }
        public Material material { get { return _material; } set { _material = value; } }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every clip this source played, in order.</summary>
        [NonSerialized] public readonly List<AudioClip> Played = new List<AudioClip>();

        private float _volume = 1;
        private float _pitch = 1;

        public AudioClip clip { get; set; }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public float pitch { get { return _pitch; } set { _pitch = value; } }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays set here because no playback time passes, while Unity clears it when
            // a non-looping clip ends.
            isPlaying = clip != null;
            Played.Add(clip);
        }

        public void PlayOneShot(AudioClip audioClip) { Played.Add(audioClip); }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public class Collider : Component
    {
        private bool _enabled = true;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger { get; set; }

        /// <summary>
        /// Any collider other than a box reports a zero-size box at its transform's position here,
        /// while Unity returns bounds around the collider's shape.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        private Vector3 _size = Vector3.one;

        public Vector3 center { get; set; }
        public Vector3 size { get { return _size; } set { _size = value; } }

        public override Bounds bounds { get { return BoxMath.WorldBounds(transform, center, size); } }

    }

    public class MeshCollider : Collider
    {
    }

    internal static class BoxMath
    {
        public static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            Vector3 max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f,
                    new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 p = t.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, distance, DefaultRaycastLayers);
        }

        /// <summary>
        /// Tests enabled box colliders of active objects as oriented boxes; the nearest hit wins. A
        /// ray that starts inside a box does not hit it.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = distance;
            bool found = false;
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go._active || (layerMask & (1 << go.layer)) == 0)
                    continue;
                // Only box colliders are tested, so a MeshCollider is never hit here, unlike with
                // Unity's Raycast.
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    float t;
                    if (box.enabled && Intersect(box, ray, out t) && t <= nearest)
                    {
                        nearest = t;
                        found = true;
                        hitInfo = new RaycastHit { collider = box, distance = t, point = ray.origin + ray.direction * t };
                    }
                }
            }
            return found;
        }

        // Slab test in the box's own space; an affine map keeps the ray parameter, so t is the
        // world distance along the unit direction.
        private static bool Intersect(BoxCollider box, Ray ray, out float t)
        {
            t = 0;
            Transform tr = box.transform;
            Vector3 o = tr.InverseTransformPoint(ray.origin) - box.center;
            Vector3 d = tr.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
            Vector3 h = box.size * 0.5f;
            float[] origin = { o.x, o.y, o.z };
            float[] dir = { d.x, d.y, d.z };
            float[] half = { Math.Abs(h.x), Math.Abs(h.y), Math.Abs(h.z) };
            if (Math.Abs(o.x) <= half[0] && Math.Abs(o.y) <= half[1] && Math.Abs(o.z) <= half[2])
                return false;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (Math.Abs(origin[i]) > half[i])
                        return false;
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / dir[i];
                float t2 = (half[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0)
                return false;
            t = near;
            return true;
        }
    }

    public static class LayerMask
    {
        internal static readonly Dictionary<string, int> Names = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }
        };

        public static int NameToLayer(string layerName)
        {
            int layer;
            return Names.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
