// Stand-in for the Unity player loop (not Unity): the Host runs frames, delivers the
// MonoBehaviour messages, loads scenes built by registered code; Time and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Simulates Unity's player loop on a fixed clock. Each Host.Frame advances Time by FrameStep,
    /// scaled by timeScale for time and deltaTime, in place of Unity's real elapsed time. It then
    /// runs pending scene loads, Start, Update, ready coroutines, due Invokes, LateUpdate, due
    /// destroys and pending loads again, all on the calling thread. Scenes are C# actions
    /// registered by name, and objects created while one builds are held until it finishes.
    /// Messages are found by reflection on the component's type.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Host
    {
        public static float FrameStep = 1f / 30f;
        public static bool QuitRequested;
        public static List<string> OpenedUrls = new List<string>();
        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed).ToArray();

        internal const string DdolScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<Pending> destroys = new List<Pending>();
        static readonly List<(string name, LoadSceneMode mode)> loads = new List<(string, LoadSceneMode)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly List<GameObject> held = new List<GameObject>();
        static int hold;
        static bool inFrame, loading;
        public static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
        internal static string activeScene = "", building;

        internal sealed class Pending
        {
            public readonly Object target; public readonly string name; public readonly float due; public readonly int frame;
            public Pending(Object target, string name, float due, int frame) { this.target = target; this.name = name; this.due = due; this.frame = frame; }
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
            if (asset is GameObject g) Asset(g);
        }
        internal static Object Resource(string path) => resources.TryGetValue(path, out Object o) ? o : null;

        // What the scripts set on an animator (the host shows popups by it; no state machine runs).
        public static Dictionary<string, object> Parameters(Animator a) => a.parameters;

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Frame(); }
        public static void RunSeconds(float seconds)
        {
            for (float end = Time.unscaledTime + seconds - FrameStep / 2; Time.unscaledTime < end;) Frame();
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.unscaledDeltaTime = FrameStep;
                Time.unscaledTime += FrameStep;
                Time.deltaTime = FrameStep * Time.timeScale;
                Time.time += Time.deltaTime;
                RunLoads();
                foreach (Component c in components.ToArray())
                    if (c.live && !c.started && !c.destroyed)
                    {
                        c.started = true;
                        Call(c, "Start", null, false); // a Start that returns IEnumerator runs as a coroutine
                    }
                Each("Update");
                foreach (Coroutine co in coroutines.ToArray())
                    if (co.Ready()) co.Step();
                foreach (Pending p in invokes.ToArray())
                    if (p.due <= Time.time && p.frame < Time.frameCount && invokes.Remove(p) && !p.target.destroyed)
                        Call((Component)p.target, p.name, null, false, true);
                Each("LateUpdate");
                foreach (Pending p in destroys.ToArray())
                    if (p.due <= Time.time && destroys.Remove(p)) DestroyNow(p.target);
            }
            finally { inFrame = false; }
            RunLoads();
        }

        static void Each(string message)
        {
            foreach (Component c in components.ToArray())
                if (c.live && c.started && !c.destroyed) Call(c, message, null, false);
        }

        public static void Reset()
        {
            loads.Clear();
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); held.Clear();
            hold = 0;
            loading = inFrame = false;
            Time.time = Time.deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            activeScene = "";
            building = null;
            QuitRequested = false;
            OpenedUrls.Clear();
            SceneManager.Clear();
        }

        // ---- scenes ----
        internal static void LoadScene(string name, LoadSceneMode mode)
        {
            loads.Add((name, mode));
            if (!inFrame && hold == 0 && !loading) RunLoads();
        }

        static void RunLoads()
        {
            if (loading) return;
            loading = true;
            try { while (loads.Count > 0) LoadNext(); }
            finally { loading = false; }
        }

        static void LoadNext()
        {
            var (name, mode) = loads[0];
            loads.RemoveAt(0);
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in objects.ToArray())
                    if (g.scene != DdolScene && g.transform.parent == null) DestroyNow(g);
                activeScene = name;
            }
            building = name;
            Hold();
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = null; Release(); }
            SceneManager.OnLoaded(name, mode);
        }

        internal static void UnloadScene(string name)
        {
            foreach (GameObject g in objects.ToArray())
                if (g.scene == name && g.transform.parent == null) DestroyNow(g);
        }

        internal static void SetScene(GameObject g, string scene)
        {
            g.scene = scene;
            foreach (Transform c in g.transform.children) SetScene(c.gameObject, scene);
        }

        // ---- objects and components ----
        internal static void Register(GameObject g)
        {
            g.scene = building ?? activeScene;
            objects.Add(g);
            if (hold > 0) held.Add(g);
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.comps.Add(c);
            if (!g.asset) components.Add(c);
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (g.GetComponent(r.m_Type0) == null) AddComponent(g, r.m_Type0);
            if (type == typeof(RectTransform) && !(g.transform is RectTransform))
            {
                Transform old = g.transform;
                var rt = new RectTransform { go = g, _parent = old._parent, children = old.children, lp = old.lp, lr = old.lr, ls = old.ls };
                g.comps[0] = rt;
                int i = components.IndexOf(old);
                if (i >= 0) components[i] = rt;
                if (old._parent != null) old._parent.children[old._parent.children.IndexOf(old)] = rt;
                foreach (Transform ch in rt.children) ch._parent = rt;
                old.destroyed = true;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            Refresh(g, false);
            return c;
        }

        // Marks g and its children as a prefab asset: outside the scene, never woken or found,
        // kept across scene loads; Instantiate makes live copies. Resources register as assets.
        public static GameObject Asset(GameObject g)
        {
            g.asset = true;
            objects.Remove(g);
            held.Remove(g);
            components.RemoveAll(c => c.go == g);
            foreach (Transform t in g.transform.children) Asset(t.gameObject);
            return g;
        }

        internal static void Hold() => hold++;
        internal static void Release()
        {
            if (--hold > 0) return;
            GameObject[] wake = held.ToArray();
            held.Clear();
            foreach (GameObject g in wake) Refresh(g, false);
        }

        // Brings the components' Awake/OnEnable/OnDisable state in line with activation.
        internal static void Refresh(GameObject g, bool children)
        {
            if (g.destroyed || g.asset) return;
            if (hold > 0) { if (!held.Contains(g)) held.Add(g); }
            else
                foreach (Component c in g.comps.ToArray())
                {
                    if (c.destroyed) continue;
                    if (g.activeInHierarchy && !c.awoken) { c.awoken = true; Call(c, "Awake", null, false); }
                    bool live = g.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabled);
                    if (live && !c.live) { c.live = true; Call(c, "OnEnable", null, false); }
                    else if (!live && c.live) { c.live = false; Call(c, "OnDisable", null, false); }
                    if (!g.activeInHierarchy) coroutines.RemoveAll(co => co.owner == c && co.Stop());
                }
            if (children) foreach (Transform t in g.transform.children.ToArray()) Refresh(t.gameObject, true);
        }

        internal static void ScheduleDestroy(Object o, float delay)
        {
            destroys.Add(new Pending(o, null, Time.time + delay, 0));
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in g.comps.ToArray()) DestroyComponent(c);
                g.transform._parent?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform)) { DestroyComponent(c); c.go.comps.Remove(c); }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.live) { c.live = false; Call(c, "OnDisable", null, false); }
            if (c.awoken) Call(c, "OnDestroy", null, false);
            c.destroyed = true;
            components.Remove(c);
            coroutines.RemoveAll(co => co.owner == c && co.Stop());
            invokes.RemoveAll(p => p.target == c);
        }

        // ---- messages found by name, private ones included, as Unity does ----
        static MethodInfo[] Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] m)) return m;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition));
            return methods[(type, name)] = list.ToArray();
        }
        static bool Has(Component c, string name) => Find(c.GetType(), name).Length > 0;

        static object Invoke(Component c, string name, object arg, bool hasArg)
        {
            MethodInfo[] ms = Find(c.GetType(), name);
            MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasArg ? 1 : 0)) ?? ms.FirstOrDefault();
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        internal static bool Call(Component c, string name, object arg, bool hasArg, bool required = false)
        {
            if (!Has(c, name))
            {
                if (required) Debug.LogError("Trying to Invoke method: " + c.GetType().Name + "." + name + " couldn't be called.");
                return false;
            }
            // A message to a method that returns IEnumerator runs it as a coroutine, as Unity does.
            if (Invoke(c, name, arg, hasArg) is IEnumerator e && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    using System;
    using UnityEngine.Events;
    public enum LoadSceneMode { Single, Additive }
    public struct Scene
    {
        public string name { get; internal set; }
    }
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void OnLoaded(string name, LoadSceneMode mode)
        {
            try { sceneLoaded?.Invoke(new Scene { name = name }, mode); }
            catch (Exception e) { Debug.LogException(e); }
        }
        internal static void Clear() => sceneLoaded = null;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
        /// <summary>
        /// Outside Host.Frame and any scene build, the scene loads before this returns; inside a
        /// frame, it loads at the frame's end. Unity loads it in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Host.LoadScene(sceneName, mode);
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            // Root objects of the scene are destroyed before this returns, whereas Unity's unload
            // is asynchronous and finishes over later frames.
            Host.UnloadScene(sceneName);
            return new AsyncOperation();
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always reports done, because the stub's unloads finish before the call returns. Unity's
        /// isDone stays false until the work completes.
        /// </summary>
        public bool isDone => true;
    }
}
