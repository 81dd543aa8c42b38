// Stand-in for Unity's services and plain components (not Unity): Debug, Application, PlayerPrefs,
// Resources, WWW, Input, Screen, GUI, Animator, audio, particles, renderers, colliders,
// Rigidbody, Camera, NavMeshAgent. No drawing, sound, physics or animation clips.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.Error.WriteLine("Exception: " + e);
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static string dataPath { get; set; } = AppContext.BaseDirectory;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// The platform is fixed at Android in this stub, while Unity reports the platform the
        /// player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// OpenURL only records the address in Host.OpenedUrls, which the tests read, whereas Unity
        /// hands the address to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Host.OpenedUrls.Add(url);
        /// <summary>
        /// Quit only sets Host.QuitRequested and the program keeps running, whereas Unity shuts the
        /// player down.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }

    // Kept in persistentDataPath/PlayerPrefs.json, written on every change.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string loadedFrom;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Store S
        {
            get
            {
                if (store == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom)) : new Store();
                }
                return store;
            }
        }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
        }
        static void Remove(string key) { S.Floats.Remove(key); S.Strings.Remove(key); }
        /// <summary>
        /// Each setter writes the whole JSON file at once, whereas Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetFloat(string key, float value) { Remove(key); S.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); S.Strings[key] = value; Save(); }
        public static float GetFloat(string key, float defaultValue = 0f) => S.Floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.Strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => S.Floats.ContainsKey(key) || S.Strings.ContainsKey(key);
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object o = Host.Resource(path);
            if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent(typeof(T)) as T;
            return o as T;
        }
    }

    // A real HTTP GET in the background (it fails at once with no network); a coroutine yielding it
    // resumes once it is done.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        public string url { get; }
        public bool isDone => task.IsCompleted;
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text => System.Text.Encoding.UTF8.GetString(bytes);

        public WWW(string url)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    if (Application.internetReachability == NetworkReachability.NotReachable) throw new HttpRequestException("no network");
                    using HttpResponseMessage r = await client.GetAsync(url);
                    bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
            });
        }
        internal void Wait() => task.Wait();
    }

    public enum KeyCode { None = 0, Escape = 27 }
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.KeysHeld.Contains(key);
    }
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here; Unity returns the size of the current window or display.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TextAnchor { UpperLeft }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public static class GUI
    {
        /// <summary>
        /// Draws nothing in this stub; Unity's Label renders the text in the immediate-mode GUI.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) { }
    }

    public class Sprite : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        // Reading material gives this renderer its own copy of the shared material, as Unity does.
        public Material material
        {
            get
            {
                if (sharedMaterial == null) sharedMaterial = new Material { name = "Default-Material" };
                if (!(sharedMaterial.name ?? "").EndsWith(" (Instance)"))
                    sharedMaterial = new Material { name = sharedMaterial.name + " (Instance)", color = sharedMaterial.color };
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2f; }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; }

    // Moves by its velocity each frame; no gravity or collisions.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        // One fixed step (0.02 s) of the force on a unit mass.
        public void AddForce(Vector3 force) => velocity += force * 0.02f;
        void Update() => transform.position += velocity * Time.deltaTime;
    }

    public sealed class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1f;
    }
    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // A store of parameters; no state machine or clips.
    public class Animator : Behaviour
    {
        [NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        static readonly AnimationClip placeholder = new AnimationClip { name = "Placeholder" };
        public float speed = 1f;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        /// <summary>
        /// Whatever the layer or state, this stub returns one placeholder clip of length 1, where
        /// Unity returns the clips that the layer's current state is playing.
        /// </summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = placeholder } };
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    // Play state follows unscaled time: a clip stops after its length unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float started;
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - started < clip.length);
        public void Play() { playing = true; started = Time.unscaledTime; }
        public void Stop() => playing = false;
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() => Stop();
    }

    // Plays on scaled time for duration seconds (unless it loops); particles then live lifetime more.
    public class ParticleSystem : Component
    {
        public float duration = 1f, lifetime = 1f;
        public bool loop, playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float started = float.NegativeInfinity, stopped = float.NegativeInfinity;
        public bool isPlaying => playing && (loop || Time.time - started < duration);
        public void Play() { playing = true; started = Time.time; }
        public void Stop() { if (isPlaying) stopped = Time.time; else if (playing) stopped = started + duration; playing = false; }
        public void Clear() { stopped = float.NegativeInfinity; if (!isPlaying) playing = false; }
        public bool IsAlive(bool withChildren = true)
        {
            bool alive = isPlaying || Time.time - (playing ? started + duration : stopped) < lifetime;
            if (withChildren)
                foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) alive |= p != this && p.IsAlive(false);
            return alive;
        }
        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { playing = false; stopped = float.NegativeInfinity; }
    }
}

namespace UnityEngine.AI
{
    // Walks straight toward its destination at speed; no navigation mesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 target;
        public Vector3 destination { get => hasPath ? target : transform.position; set { target = value; hasPath = true; } }
        void Update()
        {
            if (!hasPath || isStopped) return;
            Vector3 d = target - transform.position;
            d.y = 0;
            if (d.magnitude > 1e-3f) transform.rotation = Quaternion.LookRotation(d);
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.PlayerLoop
{
    // Unity names its player loop phases here; the scripts only import the namespace.
    public struct Update { }
}
