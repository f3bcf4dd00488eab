// Stand-in for the Unity engine's player loop and its services: frames and fixed steps, Time,
// scenes (SceneManager, Application.LoadLevelAsync), Resources, PlayerPrefs, Screen, Debug,
// Invoke, coroutines, Instantiate and Destroy. No rendering. The static class Engine holds the
// few entry points of the stand-in's own that the host and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long, so game time advances by a fixed 1/60 second per
        /// frame whatever the host's real clock does, unlike Unity, where the length of each frame
        /// is measured.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
        static readonly List<(Object obj, float time)> s_Destroys = new List<(Object, float)>();
        static readonly HashSet<(Collider, Collider)> s_Touching = new HashSet<(Collider, Collider)>();
        static string s_PendingScene;
        static AsyncOperation s_Async;
        static int s_Suspend;
        static float s_FixedAccumulator;

        /// <summary>Exceptions the scripts threw; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        static readonly HashSet<string> s_Printed = new HashSet<string>();

        /// <summary>Registers the code that builds a scene, run when the scene of that name loads.</summary>
        public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

        /// <summary>An object that is an asset: it is in no scene and its scripts never run; only copies live.</summary>
        public static GameObject CreateAsset(string name)
        {
            var go = new GameObject(name) { m_Asset = true };
            s_Roots.Remove(go);
            return go;
        }

        /// <summary>Makes an asset loadable by Resources.Load under that name.</summary>
        public static void RegisterPrefab(string name, GameObject asset) => s_Prefabs[name] = asset;

        /// <summary>Runs frames for that many seconds of real time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
        }

        /// <summary>Ends every object, scene and timer, and forgets the loaded preferences; registrations stay.</summary>
        public static void Reset()
        {
            foreach (var root in s_Roots.ToArray()) DestroyNow(root);
            s_Roots.Clear(); s_Invokes.Clear(); s_Coroutines.Clear(); s_Destroys.Clear(); s_Touching.Clear(); errors.Clear(); s_Printed.Clear();
            s_PendingScene = null; s_Async = null; s_FixedAccumulator = 0;
            Time.Reset(); Input.Reset(); PlayerPrefs.Unload();
            SceneManager.s_Active = default;
            AudioListener.volume = 1;
        }

        public static void Frame()
        {
            Time.BeginFrame();
            foreach (var mb in Live<MonoBehaviour>())
                if (!mb.m_Started && mb.IsLive) { mb.m_Started = true; mb.Call("Start"); }

            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var c in Live<Component>()) if (c.IsLive && Started(c)) c.OnFixedStep(Time.fixedDeltaTime);
                Physics.Step(s_Touching);
            }
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;

            foreach (var c in Live<Component>()) if (c.IsLive && Started(c)) c.OnFrame(Time.deltaTime);
            RunInvokes();
            RunCoroutines();
            // Loading is only simulated: progress climbs a fixed 0.3 per frame, and once it
            // reaches 0.9 the scene loads at the end of that frame and isDone turns true. In
            // Unity, progress follows the real loading work, and AsyncOperation also has
            // allowSceneActivation, which this stub lacks.
            if (s_Async != null && !s_Async.isDone && (s_Async.progress += 0.3f) >= 0.9f)
            {
                s_Async.progress = 0.9f;
                s_PendingScene = s_Async.sceneName;
            }

            foreach (var d in s_Destroys.ToArray())
                if (d.time <= Time.time) { s_Destroys.Remove(d); DestroyNow(d.obj); }
            if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                s_PendingScene = null;
                Load(name);
            }
            Input.EndFrame();
        }

        static bool Started(Component c) => !(c is MonoBehaviour mb) || mb.m_Started;

        /// <summary>Every component of the scene's objects, as a snapshot: what this frame adds waits for the next.</summary>
        internal static List<T> Live<T>() where T : Component
        {
            var list = new List<T>();
            foreach (var root in s_Roots.ToArray()) Gather(root, list);
            return list;
        }

        static void Gather<T>(GameObject go, List<T> list) where T : Component
        {
            if (!go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.Children()) Gather(child.gameObject, list);
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                errors.Add(e);
                // Like the engine's collapsed console: each error is printed once, where it arose.
                string at = e.StackTrace?.Split('\n')[0].Trim() ?? "";
                if (s_Printed.Add(e.GetType().Name + e.Message + at)) Console.Error.WriteLine($"{e.GetType().Name}: {e.Message} {at}");
            }
        }

        // ---- lifecycle ----

        internal static void Wake(Component c)
        {
            if (s_Suspend > 0 || !(c is MonoBehaviour mb) || c.m_Destroyed) return;
            if (!mb.m_Awoken) { mb.m_Awoken = true; mb.Call("Awake"); }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) mb.Call("OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (s_Suspend > 0) return;
            if (!nowActive) s_Coroutines.RemoveAll(co => co.owner && !co.owner.gameObject.activeInHierarchy);
            WakeTree(go, nowActive);
        }

        static void WakeTree(GameObject go, bool nowActive)
        {
            if (go.m_Destroyed) return;
            foreach (var c in go.m_Components.ToArray())
                if (nowActive) Wake(c);
                else if (c is MonoBehaviour mb && mb.m_Awoken && mb.enabled) mb.Call("OnDisable");
            foreach (Transform child in go.transform.Children())
                if (child.gameObject.activeSelf) WakeTree(child.gameObject, nowActive);
        }

        internal static void ScheduleDestroy(Object obj, float t) => s_Destroys.Add((obj, Time.time + t));

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) WakeTree(go, false);
                MarkDestroyed(go);
                if (go.transform.parent is Transform p) p.m_Children.Remove(go.transform); else s_Roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.m_Awoken && mb.enabled && c.gameObject.activeInHierarchy) mb.Call("OnDisable");
                c.m_Destroyed = true;
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (var c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.transform.Children()) MarkDestroyed(child.gameObject);
        }

        // ---- scenes ----

        internal static void RequestScene(string name)
        {
            if (!s_Scenes.ContainsKey(name))
                throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            s_PendingScene = name;
        }

        internal static AsyncOperation RequestSceneAsync(string name)
        {
            if (!s_Scenes.ContainsKey(name))
                throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            return s_Async = new AsyncOperation { sceneName = name };
        }

        static void Load(string name)
        {
            foreach (var root in s_Roots.ToArray()) if (!root.m_DontDestroy) DestroyNow(root);
            s_Invokes.RemoveAll(i => !i.target);
            s_Coroutines.RemoveAll(c => !c.owner);
            SceneManager.s_Active = new Scene { name = name };
            var before = new HashSet<GameObject>(s_Roots);
            s_Suspend++;
            try { Guard(s_Scenes[name]); } finally { s_Suspend--; }
            foreach (var root in s_Roots.ToArray())
                if (!before.Contains(root) && root.activeSelf) WakeTree(root, true);
            if (s_Async != null && s_Async.sceneName == name) { s_Async.progress = 1f; s_Async.isDone = true; s_Async = null; }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            GameObject copy;
            s_Suspend++;
            try
            {
                copy = CopyTree(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform))
                        CopyFields(from, (Component)pair.Value, map);
            }
            finally { s_Suspend--; }
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (copy.activeSelf) WakeTree(copy, true);
            return original is Component oc ? (Object)map[oc] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            map[source] = copy;
            copy.SetActive(source.activeSelf);
            foreach (var c in source.m_Components)
            {
                if (c is Transform t)
                {
                    if (t is RectTransform) copy.AddComponent(t.GetType());
                    copy.transform.localPosition = t.localPosition; copy.transform.localRotation = t.localRotation; copy.transform.localScale = t.localScale;
                    map[c] = copy.transform;
                }
                else map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.Children())
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) list.Add(f);
            return s_Fields[type] = list;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        /// <summary>References into the copied tree point at the copy; lists, arrays and serializable classes are copied.</summary>
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type))
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            // Values of any other type, such as dictionaries or classes without Serializable, end
            // up shared by reference between original and copy, while Unity does not carry
            // unserialized fields over.
            return value;
        }

        // ---- Invoke and coroutines ----

        internal class Invocation { public MonoBehaviour target; public string method; public float time, repeat; public int frame; }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            if (!target.Has(method)) { Debug.LogError($"Trying to Invoke method: {target.GetType().Name}.{method} couldn't be called."); return; }
            s_Invokes.Add(new Invocation { target = target, method = method, time = Time.time + delay, repeat = repeat, frame = -1 });
        }

        static void RunInvokes()
        {
            foreach (var inv in s_Invokes.ToArray())
            {
                if (!inv.target) { s_Invokes.Remove(inv); continue; }
                if (inv.time > Time.time || inv.frame == Time.frameCount || !s_Invokes.Contains(inv)) continue;
                if (inv.repeat < 0) s_Invokes.Remove(inv);
                else { inv.time = Math.Max(inv.time + inv.repeat, Time.time); inv.frame = Time.frameCount; }
                inv.target.Call(inv.method);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                co.done = true;
                return co;
            }
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { co.done = true; s_Coroutines.Remove(co); return; }
            co.wait = co.routine.Current;
            co.frame = Time.frameCount;
            co.until = co.wait is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        static void RunCoroutines()
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (!s_Coroutines.Contains(co)) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy) { s_Coroutines.Remove(co); continue; }
                if (co.frame == Time.frameCount) continue;
                // Only WaitForSeconds, AsyncOperation and Coroutine are waited on; any other
                // yielded value, null included, resumes the routine on the next frame, while in
                // Unity yields such as WaitForEndOfFrame or WaitForFixedUpdate resume at their own
                // points in the frame.
                bool ready = co.wait switch
                {
                    WaitForSeconds _ => Time.time >= co.until - 1e-5f,
                    AsyncOperation a => a.isDone,
                    Coroutine c => c.done,
                    _ => true,
                };
                if (ready) Step(co);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at the frame length, unlike Unity, where it is the measured real duration of the
        /// frame.
        /// </summary>
        public static float unscaledDeltaTime => Engine.FrameTime;
        /// <summary>
        /// Read-only here; Unity has the same default but lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>
        /// Always reports a Linux player, unlike Unity, which reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A fixed name, unlike Unity, which reads it from the player settings.
        /// </summary>
        public static string productName => "Dino Hunt";
        public static AsyncOperation LoadLevelAsync(string name) => Engine.RequestSceneAsync(name);
    }

    public static class Resources
    {
        /// <summary>
        /// Finds only assets registered through RegisterPrefab, unlike Unity, which loads from
        /// Resources folders; both give null for an unknown path.
        /// </summary>
        public static Object Load(string path) => Engine.s_Prefabs.TryGetValue(path, out var prefab) ? prefab : null;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        /// <summary>
        /// Screen size and density are fixed values here, unlike Unity, which reports the actual
        /// display.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 160f;
        /// <summary>
        /// Only stored: setting it has no effect here, while in Unity it controls whether the
        /// device may dim and sleep.
        /// </summary>
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    /// <summary>Saved in the file named by PLAYERPREFS_PATH (default playerprefs.txt), one key a line.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;

        static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p != "" ? p : "playerprefs.txt";

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values != null) return s_Values;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(Path))
                    foreach (var line in File.ReadAllLines(Path))
                    {
                        var parts = line.Split('\t');
                        if (parts.Length != 3) continue;
                        if (parts[0] == "int" && int.TryParse(parts[2], out int i)) s_Values[parts[1]] = i;
                        else if (parts[0] == "string") s_Values[parts[1]] = parts[2];
                    }
                return s_Values;
            }
        }

        internal static void Unload() => s_Values = null;

        static T Get<T>(string key, T defaultValue)
        {
            if (key == null) throw new ArgumentNullException(nameof(key), "PlayerPrefs key is null");
            return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key), "PlayerPrefs key is null");
            Values[key] = value;
            var lines = new List<string>();
            // Every Set rewrites the whole file at once, unlike Unity, which writes preferences to
            // disk on PlayerPrefs.Save or when the application quits.
            foreach (var pair in Values) lines.Add((pair.Value is int ? "int" : "string") + "\t" + pair.Key + "\t" + pair.Value);
            File.WriteAllLines(Path, lines);
        }

        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static void SetString(string key, string value) => Set(key, value ?? "");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }

        /// <summary>The scene's root objects; objects kept by DontDestroyOnLoad are in no scene.</summary>
        public GameObject[] GetRootGameObjects() => Engine.s_Roots.FindAll(r => !r.m_DontDestroy).ToArray();
    }

    public static class SceneManager
    {
        internal static Scene s_Active;
        public static Scene GetActiveScene() => s_Active;
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

namespace UnityEngine.SocialPlatforms { }
