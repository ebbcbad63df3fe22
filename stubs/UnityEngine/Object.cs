// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and behaviours.
// Objects compare equal to null once destroyed; Destroy takes effect at the end of the frame;
// Instantiate copies a hierarchy and points references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        [NonSerialized] internal bool _destroyed;
        [NonSerialized] private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.ScheduleDestroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Clone(original, position, rotation);
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjectsOfType(type);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Components of that type on active objects of the scene.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go._active && !go._destroyed)
                    foreach (Component c in go._components)
                        if (!c._destroyed && type.IsInstanceOfType(c))
                            found.Add(c);
            return found.ToArray();
        }

    }

    public class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new List<Component>();
        [NonSerialized] internal bool _active = true;
        [NonSerialized] internal bool _asset;
        [NonSerialized] internal bool _awake;


        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(new Transform());
            Engine.Register(this);
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag not defined in the
        /// project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        /// <summary>This object's own flag, as in Unity 3: children keep theirs.</summary>
        public bool active
        {
            get { return _active; }
            set
            {
                if (value == _active)
                    return;
                _active = value;
                Engine.OnActiveChanged(this);
            }
        }

        /// <summary>Sets every flag in the hierarchy before any object gets its messages.</summary>
        public void SetActiveRecursively(bool state)
        {
            List<GameObject> changed = new List<GameObject>();
            foreach (Transform t in transform.Hierarchy())
            {
                if (t.gameObject._active != state)
                {
                    t.gameObject._active = state;
                    changed.Add(t.gameObject);
                }
            }
            foreach (GameObject go in changed)
                Engine.OnActiveChanged(go);
        }

        internal void Attach(Component component)
        {
            component._gameObject = this;
            _components.Add(component);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            Engine.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Component c in _components)
                if (!c._destroyed && c is T)
                    found.Add(c as T);
            return found.ToArray();
        }

        // Inactive children are searched too.
        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            foreach (Transform t in transform.Hierarchy())
                found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go._active && go.name == name)
                    return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go._active && go.tag == tag)
                    found.Add(go);
            return found.ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString(), typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
            // The mesh is a new Mesh, not Unity's built-in cube mesh.
            go.GetComponent<MeshFilter>().mesh = new Mesh();
            return go;
        }
    }

    /// <summary>
    /// Only Cube is defined here; Unity's enum also has Sphere, Capsule, Cylinder and Plane.
    /// </summary>
    public enum PrimitiveType
    {
        Cube = 3
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        [NonSerialized] internal bool _awake;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject.transform; } }

        public override string name
        {
            get { return _gameObject.name; }
            set { _gameObject.name = value; }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public Renderer renderer { get { return _gameObject.renderer; } }
        public Collider collider { get { return _gameObject.collider; } }
        public Camera camera { get { return _gameObject.camera; } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() where T : class { return _gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return _gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : class { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : class { return _gameObject.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (value == _enabled)
                    return;
                _enabled = value;
                Engine.OnEnabledChanged(this);
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class Coroutine
    {
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _started;
        [NonSerialized] internal bool _enableSent;

        /// <summary>Calls the parameterless method of that name after the delay.</summary>
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time);
        }

        /// <summary>Runs to the first yield now, then resumes each frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.StartCoroutine(this, routine);
            // The returned Coroutine is not tied to the routine, unlike Unity, where yielding it
            // waits for that routine to finish.
            return new Coroutine();
        }
    }
}
