// Stand-in for the Unity engine (UnityEngine): the player loop, input, time, scenes, resources,
// logging and the application. Engine is what the host calls in place of Unity's player: it
// builds scenes through the host's set-up, runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

// GameManager names this namespace in a using directive; nothing of it is called.
namespace UnityEngineInternal
{
    internal static class Namespace
    {
    }
}

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        M = 109,
        Q = 113,
        S = 115
    }

    public enum LogType
    {
        /// <summary>
        /// Only Log and Exception exist here, with Unity's values; Unity's LogType also has Error,
        /// Assert and Warning.
        /// </summary>
        Log = 3,
        Exception = 4
    }

    public static class Engine
    {
        private class Invocation
        {
            public MonoBehaviour Target;
            public MethodInfo Method;
            public float Time;
        }

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int ResumeFrame;
            public float ResumeTime;
        }

        private static readonly List<GameObject> _scene = new List<GameObject>();
        private static readonly List<GameObject> _deferred = new List<GameObject>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static int _deferDepth;
        private static int _frame;
        private static string _pendingLevel;
        private static GameObject _mouseTarget;

        /// <summary>Seconds per frame.</summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Scene names by build index.</summary>
        public static string[] Scenes = new string[0];

        /// <summary>The host's set-up for a scene, given its name.</summary>
        public static Action<string> BuildScene;

        public static bool QuitRequested { get; private set; }

        /// <summary>Exceptions thrown by the game's messages, logged and kept as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static List<GameObject> SceneObjects() { return _scene; }

        /// <summary>Runs a set-up: objects built in it get their messages when it ends.</summary>
        public static void Setup(Action build)
        {
            _deferDepth++;
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        internal static void BeginDefer() { _deferDepth++; }

        internal static void EndDefer()
        {
            if (--_deferDepth > 0)
                return;
            List<GameObject> objects = new List<GameObject>(_deferred);
            _deferred.Clear();
            foreach (GameObject go in objects)
                go._awake = !go._asset && !go._destroyed;
            foreach (GameObject go in objects)
                if (go._awake && go._active)
                    Activate(go);
        }

        /// <summary>Makes an object and all below it an asset: outside the scene, no messages.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (Transform t in root.transform.Hierarchy())
            {
                t.gameObject._asset = true;
                _scene.Remove(t.gameObject);
            }
            return root;
        }

        public static void RegisterResource(string path, Object asset) { Resources.Register(path, asset); }

        public static void DefineLayer(int layer, string name) { LayerMask.Names[name] = layer; }

        public static void SetMouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            Input.held = held;
        }

        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        /// <summary>Destroys the current scene and builds the one with that index.</summary>
        public static void LoadScene(int index)
        {
            _pendingLevel = Scenes[index];
            LoadPending();
        }

        internal static void Register(GameObject go)
        {
            _scene.Add(go);
            if (_deferDepth > 0)
                _deferred.Add(go);
            else
                go._awake = true;
        }

        internal static void OnComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (go._awake && go._active)
                Activate(go);
        }

        internal static void OnActiveChanged(GameObject go)
        {
            if (!go._awake)
                return;
            if (go._active)
                Activate(go);
            else
                Deactivate(go);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !b._awake || !b.gameObject._active || !b.gameObject._awake)
                return;
            if (mb.enabled && !mb._enableSent)
            {
                mb._enableSent = true;
                Send(mb, "OnEnable");
            }
            else if (!mb.enabled && mb._enableSent)
            {
                mb._enableSent = false;
                Send(mb, "OnDisable");
            }
        }

        private static void Activate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                if (c._destroyed || !go._active)
                    continue;
                if (!c._awake)
                {
                    c._awake = true;
                    if (c is MonoBehaviour)
                        Send((MonoBehaviour)c, "Awake");
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.enabled && !mb._enableSent && go._active && !mb._destroyed)
                {
                    mb._enableSent = true;
                    Send(mb, "OnEnable");
                }
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb._enableSent)
                {
                    mb._enableSent = false;
                    Send(mb, "OnDisable");
                }
            }
            _routines.RemoveAll(r => r.Owner.gameObject == go);
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!_toDestroy.Contains(obj))
                _toDestroy.Add(obj);
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo method;
            if (_methods.TryGetValue(key, out method))
                return method;
            // Messages are looked up only as parameterless methods and run through Invoke. A Start
            // or other message that returns IEnumerator is therefore called, but its enumerator is
            // never stepped, unlike Unity, which starts such a message as a coroutine.
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            _methods[key] = method;
            return method;
        }

        private static void Send(MonoBehaviour target, string message)
        {
            Call(target, FindMethod(target.GetType(), message));
        }

        private static void Call(MonoBehaviour target, MethodInfo method)
        {
            if (method == null)
                return;
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.Write(e.InnerException.ToString(), e.InnerException.StackTrace, LogType.Exception);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float delay)
        {
            _invokes.Add(new Invocation { Target = target, Method = FindMethod(target.GetType(), name), Time = Time.time + delay });
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { Owner = owner, Body = body };
            if (Step(routine))
                _routines.Add(routine);
        }

        private static bool Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.Body.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Debug.Write(e.ToString(), e.StackTrace, LogType.Exception);
                return false;
            }
            if (!more)
                return false;
            // Only WaitForSeconds delays a routine past the next frame here. Any other yielded
            // value, including a Coroutine, resumes one frame later, whereas Unity waits for a
            // yielded Coroutine to finish.
            WaitForSeconds wait = routine.Body.Current as WaitForSeconds;
            routine.ResumeFrame = _frame + 1;
            routine.ResumeTime = wait == null ? 0 : Time.time + wait.Seconds;
            return true;
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb._destroyed && mb.enabled && mb._awake && mb.gameObject._active && mb.gameObject._awake;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject go in _scene.ToArray())
                if (go._active && go._awake)
                    all.AddRange(go.GetComponents<MonoBehaviour>());
            return all;
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb._started && Runs(mb))
                {
                    mb._started = true;
                    Send(mb, "Start");
                }
            }
        }

        private static void RunUpdate(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb._started && Runs(mb))
                    Send(mb, message);
        }

        /// <summary>One frame: mouse messages, Start, Update, invokes, coroutines, LateUpdate,
        /// then destruction and any level load.</summary>
        public static void Frame()
        {
            _frame++;
            Time.time += FrameTime;
            Input.down = Input.held && !Input.wasHeld;
            Input.up = !Input.held && Input.wasHeld;

            SendMouseMessages();
            RunStarts();
            RunUpdate("Update");

            foreach (Invocation invocation in _invokes.ToArray())
            {
                if (invocation.Time > Time.time)
                    continue;
                _invokes.Remove(invocation);
                if (!invocation.Target._destroyed)
                    Call(invocation.Target, invocation.Method);
            }

            foreach (Routine routine in _routines.ToArray())
            {
                if (routine.ResumeFrame > _frame || routine.ResumeTime > Time.time || !_routines.Contains(routine))
                    continue;
                if (routine.Owner._destroyed || !Step(routine))
                    _routines.Remove(routine);
            }

            RunStarts();
            RunUpdate("LateUpdate");

            Input.keys.Clear();
            Input.wasHeld = Input.held;
            DestroyPending();
            if (_pendingLevel != null)
                LoadPending();
        }

        /// <summary>
        /// Only OnMouseDown, OnMouseDrag and OnMouseUp are sent, for the left button, and the
        /// raycast runs only on the press. Unity also sends OnMouseEnter, OnMouseOver, OnMouseExit
        /// and OnMouseUpAsButton.
        /// </summary>
        private static void SendMouseMessages()
        {
            if (Input.down)
            {
                _mouseTarget = null;
                Camera camera = Camera.main;
                RaycastHit hit;
                if (camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit))
                    _mouseTarget = hit.collider.gameObject;
                SendToObject(_mouseTarget, "OnMouseDown");
            }
            else if (Input.held)
                SendToObject(_mouseTarget, "OnMouseDrag");
            else if (Input.up)
            {
                SendToObject(_mouseTarget, "OnMouseUp");
                _mouseTarget = null;
            }
        }

        private static void SendToObject(GameObject go, string message)
        {
            if (go == null || !go._active)
                return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (Runs(mb))
                    Send(mb, message);
        }

        private static void DestroyPending()
        {
            while (_toDestroy.Count > 0)
            {
                Object obj = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                if (obj._destroyed)
                    continue;
                // A Transform given to Destroy falls through every branch and is dropped without a
                // word, while Unity refuses it and logs an error.
                if (obj is GameObject)
                {
                    GameObject go = (GameObject)obj;
                    go.transform.SetParentKeepLocal(null);
                    foreach (Transform t in go.transform.Hierarchy())
                        DestroyNow(t.gameObject);
                }
                else if (obj is Component && !(obj is Transform))
                {
                    Component c = (Component)obj;
                    DestroyComponent(c);
                    c.gameObject._components.Remove(c);
                }
                else if (!(obj is Transform))
                    obj._destroyed = true;
            }
        }

        private static void DestroyNow(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
                DestroyComponent(c);
            go._destroyed = true;
            _scene.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb._enableSent)
            {
                mb._enableSent = false;
                Send(mb, "OnDisable");
            }
            if (mb != null && mb._awake)
                Send(mb, "OnDestroy");
            c._destroyed = true;
            _routines.RemoveAll(r => r.Owner == c);
            _invokes.RemoveAll(i => i.Target == c);
        }

        internal static void RequestLevel(string name) { _pendingLevel = name; }

        private static void LoadPending()
        {
            string name = _pendingLevel;
            _pendingLevel = null;
            foreach (GameObject go in _scene.ToArray())
                if (go.transform.parent == null)
                    Object.Destroy(go);
            DestroyPending();
            _invokes.Clear();
            _routines.Clear();
            _mouseTarget = null;
            Application.loadedLevel = Array.IndexOf(Scenes, name);
            Setup(() => BuildScene(name));
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (Runs(mb))
                    Send(mb, "OnApplicationQuit");
            QuitRequested = true;
        }
    }

    public static class Input
    {
        internal static bool held;
        internal static bool wasHeld;
        internal static bool down;
        internal static bool up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is tracked, so other buttons always report false, while Unity also reads
        /// the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// deltaTime and smoothDeltaTime are fixed at Engine.FrameTime (1/30 s), while Unity
        /// measures every frame; Engine.Frame advances Time.time by the same step.
        /// </summary>
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static float smoothDeltaTime { get { return Engine.FrameTime; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed 320 by 480 here, while Unity reports the real display or window
        /// size.
        /// </summary>
        public const int width = 320;
        public const int height = 480;

        /// <summary>
        /// These autorotate flags are only stored and have no effect in this stub.
        /// </summary>
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback logCallback;

        public static int loadedLevel { get; internal set; }

        /// <summary>Set by the host.</summary>
        public static string persistentDataPath { get; set; } = Path.GetTempPath();

        public static void LoadLevel(int index) { Engine.RequestLevel(Engine.Scenes[index]); }
        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        /// <summary>
        /// OpenURL only writes the address to the log and opens nothing.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }

        /// <summary>
        /// Nothing exits here. Behaviours that run get OnApplicationQuit at once, and
        /// Engine.QuitRequested is set for the host to read, whereas Unity's Quit shuts the player
        /// down.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.Quit();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Debug.Log passes an empty stack trace to the registered callback, where Unity passes the
        /// caller's trace.
        /// </summary>
        public static void Log(object message) { Write(message == null ? "Null" : message.ToString(), "", LogType.Log); }

        internal static void Write(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(condition);
            if (Application.logCallback != null)
                Application.logCallback(condition, stackTrace, type);
        }
    }

    /// <summary>
    /// Prefabs the host registered, else files under the Resources folder beside the program
    /// (.json/.txt as TextAsset, .png as Texture2D named after the file), else null.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _assets =
            new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static void Register(string path, Object asset) { _assets[path] = asset; }

        public static Object Load(string path)
        {
            Object asset;
            if (_assets.TryGetValue(path, out asset))
                return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            foreach (string extension in new[] { ".json", ".txt" })
                if (File.Exists(file + extension))
                    asset = new TextAsset(File.ReadAllText(file + extension)) { name = name };
            // A .png becomes a blank 1 by 1 Texture2D with only its name set, while Unity loads
            // the image itself. It also takes the place of a .json or .txt asset that has the same
            // name.
            if (File.Exists(file + ".png"))
                asset = new Texture2D(1, 1) { name = name };
            if (asset != null)
                _assets[path] = asset;
            return asset;
        }

        /// <summary>A component type gives that component of a prefab.</summary>
        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            if (asset is GameObject && typeof(Component).IsAssignableFrom(type))
                return ((GameObject)asset).GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
