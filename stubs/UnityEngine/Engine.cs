// Stand-in for the Unity engine: the player loop (Awake, Start, FixedUpdate, Update, Invoke,
// LateUpdate, deferred Destroy, scene loads), Time, Input and SceneManager. Host is the part a
// program plays in Unity's place: it registers the build's scenes, loads the first, steps frames
// and sets the input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal class Invocation
    {
        public MonoBehaviour target;
        public string method;
        public double due;
        public float repeat;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1, pendingScene = -1;
        internal static bool loading;
        internal static double time;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The object and its descendants that are active.
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            if (!g.activeInHierarchy) yield break;
            yield return g;
            foreach (Transform child in g.transform.children.ToArray())
                foreach (GameObject d in Tree(child.gameObject))
                    yield return d;
        }

        // Messages are found by name, private ones included, up the class hierarchy.
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == args.Length ? 0 : 1).FirstOrDefault();
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (!loading && b.gameObject.activeInHierarchy)
                    Awake(b);
            }
        }

        static void Awake(MonoBehaviour b)
        {
            if (b.awoken || b.destroyed) return;
            b.awoken = true;
            Call(b, "Awake");
        }

        internal static void Awaken(GameObject g)
        {
            if (loading) return;
            foreach (GameObject d in Tree(g))
                foreach (MonoBehaviour b in d.components.OfType<MonoBehaviour>().ToArray())
                    Awake(b);
        }

        internal static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, map);
            copy.name = original.name + "(Clone)";
            // Only public, writable, non-NonSerialized fields are copied here, and values that are
            // not engine Objects, such as number arrays or class instances, stay shared with the
            // original. Unity copies serialized fields instead, private [SerializeField] ones
            // included, and gives the clone its own arrays and serializable objects.
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.transform.SetParent(parent);
            copy.transform.localPosition = original.transform.localPosition;
            foreach (Component c in map.Keys.OfType<Component>().Select(k => (Component)map[k]))
                Added(c);
            if (copy.activeInHierarchy)
                Awaken(copy);
            return copy;
        }

        static GameObject Clone(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.active = original.active;
            copy.tag = original.tag;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject d = Clone(child.gameObject, map);
                d.transform.SetParent(copy.transform);
                d.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped))
                return mapped;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) destroys.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component c in g.components.ToArray())
                    DestroyNow(c);
                g.transform.SetParent(null);
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
                invokes.RemoveAll(i => i.target == c);
            }
            obj.destroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour b, string method, float delay, float repeat) =>
            invokes.Add(new Invocation { target = b, method = method, due = time + delay, repeat = repeat });

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.awoken;

        static void Phase(string message)
        {
            // What is switched on during a phase waits for the next frame.
            foreach (MonoBehaviour b in behaviours.Where(Runs).ToArray())
            {
                if (!Runs(b)) continue;
                if (!b.started) { b.started = true; Call(b, "Start"); }
                if (message != null && Runs(b)) Call(b, message);
            }
        }

        internal static void Step(float dt)
        {
            time += dt;
            Time.deltaTime = dt;
            Phase(null);
            for (Time.fixedAccumulator += dt; Time.fixedAccumulator >= Time.fixedDeltaTime - 1e-5f; Time.fixedAccumulator -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Phase("FixedUpdate");
            }
            Time.deltaTime = dt;
            Phase("Update");
            for (Invocation next; (next = invokes.Where(i => i.due <= time + 1e-6).OrderBy(i => i.due).FirstOrDefault()) != null;)
            {
                if (next.repeat > 0) next.due += next.repeat; else invokes.Remove(next);
                Call(next.target, next.method);
            }
            Phase("LateUpdate");
            foreach ((Object obj, double due) d in destroys.Where(d => d.due <= time + 1e-6).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene >= 0) Load(pendingScene);
            Input.EndFrame();
        }

        internal static void Unload()
        {
            pendingScene = -1;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null) DestroyNow(g);
            invokes.Clear();
            destroys.Clear();
        }

        internal static void Load(int index)
        {
            Unload();
            activeScene = index;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent == null && g.activeInHierarchy) Awaken(g);
        }
    }

    /// <summary>The host's part: the build's scenes, frames and input.</summary>
    public static class Host
    {
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));
        public static void LoadFirstScene() => Engine.Load(0);

        public static void Step(float dt, int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Step(dt);
        }

        public static void SetKey(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;
        public static void SetTouches(params Touch[] touches) => Input.touches = touches;
        public static void SetMouse(Vector3 position, bool rightButton)
        {
            Input.mousePosition = position;
            if (rightButton) Input.buttons.Add(1); else Input.buttons.Remove(1);
        }

        /// <summary>Ends the running game: every object is destroyed and the scene list emptied.</summary>
        public static void Reset()
        {
            Engine.Unload();
            Engine.scenes.Clear();
            Engine.activeScene = -1;
            Engine.time = 0;
            Time.fixedAccumulator = 0;
            Input.keys.Clear(); Input.axes.Clear(); Input.buttons.Clear();
            Input.touches = new Touch[0];
            Input.EndFrame();
            quitRequested = false;
        }
    }

    public static class Time
    {
        internal static float fixedAccumulator;
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// This is fixed at 0.02 with no setter, unlike Unity, where scripts can assign
        /// Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime { get; } = 0.02f;
    }

    public enum KeyCode { Space, Escape, LeftShift }
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttons = new HashSet<int>();
        internal static HashSet<int> lastButtons = new HashSet<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Touch[] touches = new Touch[0];

        internal static void EndFrame()
        {
            lastKeys = new HashSet<KeyCode>(keys);
            lastButtons = new HashSet<int>(buttons);
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
        /// <summary>
        /// An axis never set gives 0 in this stub, while Unity throws an ArgumentException for an
        /// axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => buttons.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button) && !lastButtons.Contains(button);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' is not in the build.");
            else Engine.pendingScene = index;
        }
        public static Scene GetActiveScene() =>
            new Scene { name = Engine.activeScene < 0 ? null : Engine.scenes[Engine.activeScene].name, buildIndex = Engine.activeScene };
    }
}
