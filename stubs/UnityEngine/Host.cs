// Stands in for Unity's player loop: the host entry, messages, coroutines, Time, Input, Application, Debug, PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    // The host entry that does the Unity player's part (not a Unity API).
    public static class UnityHost
    {
        static string m_persistentDataPath;

        public static string resourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string persistentDataPath
        {
            get
            {
                if (m_persistentDataPath != null) return m_persistentDataPath;
                string fromEnvironment = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(fromEnvironment)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "game")
                    : fromEnvironment;
            }
            set => m_persistentDataPath = value;
        }

        public static bool quitRequested { get; internal set; }
        public static int frameCount { get; private set; }

        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToList()) Engine.MarkDestroyed(go);
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.bodies.Clear();
            Engine.held.Clear();
            Engine.hold = 0;
            Engine.templateMode = false;
            Engine.pendingDestroy.Clear();
            frameCount = 0;
            Time.Reset();
            Input.Clear();
            LeanTween.Clear();
            Lean.LeanTouch.Clear();
            Resources.ClearCache();
            PlayerPrefs.Reload();
            quitRequested = false;
        }

        public static void LoadScene(Action build)
        {
            int start = Engine.held.Count;
            Engine.hold++;
            try
            {
                build();
                foreach (Component made in Engine.held.Skip(start).ToList()) Engine.Wire(made);
            }
            finally
            {
                Engine.hold--;
            }
            Engine.Release(start);
        }

        public static void Step(float deltaTime)
        {
            // What the host did since the last frame (a tap) belongs to that frame, whose end
            // destroys what it asked to.
            Engine.DestroyPending();
            frameCount++;
            Time.Advance(deltaTime);

            foreach (MonoBehaviour mb in Engine.behaviours.ToList())
            {
                if (!mb.live || mb.started || mb.destroyed) continue;
                mb.started = true;
                Engine.Send(mb, "Start");
            }

            // Bodies move once per frame by Time.deltaTime rather than in Unity's fixed 0.02 s
            // physics steps, and no FixedUpdate message is sent.
            foreach (Rigidbody2D body in Engine.bodies.ToList())
                if (!body.destroyed && body.gameObject.activeInHierarchy)
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);

            foreach (MonoBehaviour mb in Engine.behaviours.ToList())
                if (mb.live && mb.started && !mb.destroyed) Engine.Send(mb, "Update");

            // The value a coroutine yields is never read, so WaitForSeconds or any other yield
            // instruction waits exactly one frame, unlike Unity; no LateUpdate is sent either.
            foreach (MonoBehaviour mb in Engine.behaviours.ToList())
                foreach (Coroutine coroutine in mb.coroutines.ToList())
                    if (!coroutine.done && coroutine.yieldedFrame != frameCount) coroutine.Advance();

            LeanTween.Update(Time.deltaTime, Time.unscaledDeltaTime);
            Engine.DestroyPending();
            Input.Clear();
        }

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        public static void PressMouseButton(int button) => Input.mouseButtonsDown.Add(button);

        public static void SetApplicationPaused(bool paused) => SendToAll("OnApplicationPause", paused);

        public static void Quit()
        {
            SendToAll("OnApplicationQuit");
            foreach (GameObject go in Engine.objects.Where(go => go.transform.parent is null).ToList()) Engine.DestroyNow(go);
            PlayerPrefs.Save();
        }

        // Calls method(arg) on every MonoBehaviour of target that declares it, as the physics engine would.
        public static void SendMessage(GameObject target, string method, object arg)
        {
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>()) Engine.Send(mb, method, new[] { arg });
        }

        static void SendToAll(string method, params object[] args)
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToList())
                if (mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) Engine.Send(mb, method, args);
        }
    }

    // The engine's bookkeeping: scene objects, message order, deferred destruction, cloning.
    internal static partial class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        // While hold > 0 (scene build, cloning) messages wait; components made meanwhile are kept in held.
        internal static readonly List<Component> held = new List<Component>();
        internal static int hold;
        // Set while the prefab loader builds a template: objects made then are not in the scene.
        internal static bool templateMode;

        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Added(Component c)
        {
            if (!c.gameObject.inScene) return;
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Rigidbody2D body) bodies.Add(body);
            if (hold > 0) held.Add(c);
            else if (c is MonoBehaviour m) Sync(m);
        }

        // Sends the held-back messages of the components made since start, in creation order.
        internal static void Release(int start)
        {
            if (hold > 0) return;
            List<Component> made = held.Skip(start).ToList();
            held.RemoveRange(start, made.Count);
            foreach (MonoBehaviour mb in made.OfType<MonoBehaviour>()) Sync(mb);
        }

        internal static void Refresh(GameObject go)
        {
            if (hold > 0 || !go.inScene) return;
            // A body whose object goes inactive leaves the simulation and comes back at rest.
            if (!go.activeInHierarchy)
                foreach (Rigidbody2D body in go.Hierarchy().SelectMany(g => g.components.OfType<Rigidbody2D>())) body.velocity = Vector2.zero;
            foreach (MonoBehaviour mb in go.Hierarchy().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) Sync(mb);
        }

        // Awake once the object is active; OnEnable/OnDisable as the component becomes live or stops being live.
        internal static void Sync(MonoBehaviour mb)
        {
            if (hold > 0 || mb.destroyed || !mb.gameObject.inScene) return;
            GameObject go = mb.gameObject;
            if (!mb.awoken)
            {
                if (!go.activeInHierarchy) return;
                mb.awoken = true;
                Send(mb, "Awake");
                if (mb.destroyed) return;
            }
            bool shouldLive = go.activeInHierarchy && mb.enabled;
            if (shouldLive && !mb.live)
            {
                mb.live = true;
                Send(mb, "OnEnable");
            }
            else if (!shouldLive && mb.live)
            {
                mb.live = false;
                Send(mb, "OnDisable");
            }
            if (!go.activeInHierarchy) mb.StopAllCoroutines();
        }

        // Calls a message method declared (any visibility) on the target's class or a base class.
        internal static void Send(object target, string method, params object[] args)
        {
            MethodInfo m = FindMessage(target.GetType(), method, args.Length);
            if (m is null) return;
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            if (messages.TryGetValue((type, name, argCount), out MethodInfo found)) return found;
            for (Type t = type; found is null && t is not null && t != typeof(Object); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && !m.IsAbstract && m.GetParameters().Length == argCount);
            return messages[(type, name, argCount)] = found;
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                List<Object> list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> all = go.Hierarchy().ToList();
                List<MonoBehaviour> scripts = all.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
                foreach (MonoBehaviour mb in scripts) Disable(mb);
                foreach (MonoBehaviour mb in scripts) if (mb.awoken) Send(mb, "OnDestroy");
                go.transform.Detach();
                foreach (GameObject g in all) MarkDestroyed(g);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (!mb.live) return;
            mb.live = false;
            Send(mb, "OnDisable");
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components) Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb) { behaviours.Remove(mb); mb.StopAllCoroutines(); }
            if (c is Rigidbody2D body) bodies.Remove(body);
        }
    }

    // A running coroutine: its iterator is advanced to the next yield once per frame.
    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;
        internal int yieldedFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                owner.coroutines.Remove(this);
            }
            yieldedFrame = UnityHost.frameCount;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1;

        internal static void Advance(float delta)
        {
            unscaledDeltaTime = delta;
            deltaTime = delta * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = 0;
            timeScale = 1;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();

        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);

        internal static void Clear()
        {
            keysDown.Clear();
            mouseButtonsDown.Clear();
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable,
    }

    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Fixed values, whereas Unity takes them from the project's player settings.
        /// </summary>
        public static string version => "1.0";
        public static string productName => "Game";
        public static string bundleIdentifier => "com.example.game";
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        // There is no network here.
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        /// <summary>
        /// Stored only: the host's calls to Step set the pace, where Unity would cap the frame rate
        /// to this value.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath => UnityHost.persistentDataPath;

        public static void Quit()
        {
            // Only raises the flag for the host to read; Unity would end the player after sending
            // OnApplicationQuit, which here comes from UnityHost.Quit.
            UnityHost.quitRequested = true;
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// Opens nothing and only logs, where Unity hands the link to the system's browser or app.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        internal static void RaiseLog(string condition, string stackTrace, LogType type) =>
            logMessageReceived?.Invoke(condition, stackTrace, type);
    }

    public static class Debug
    {
        public static void Log(object message) => Write(message, LogType.Log);
        public static void LogWarning(object message) => Write(message, LogType.Warning);
        public static void LogError(object message) => Write(message, LogType.Error);

        public static void LogException(Exception exception)
        {
            string text = exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine(exception);
            Application.RaiseLog(text, exception.StackTrace ?? "", LogType.Exception);
        }

        /// <summary>
        /// Draws nothing; in Unity the ray appears only in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static void Write(object message, LogType type)
        {
            string text = message?.ToString() ?? "Null";
            if (type == LogType.Log) Console.WriteLine(text);
            else Console.Error.WriteLine(type + ": " + text);
            Application.RaiseLog(text, "", type);
        }
    }

    // Kept in playerprefs.json under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Data => store ??= File.Exists(FilePath)
            ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) ?? new Store()
            : new Store();

        internal static void Reload() => store = null;

        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value; }

        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.floats.Remove(key);
            Data.strings.Remove(key);
        }

        public static void DeleteAll() => store = new Store();

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));
        }
    }
}
