/*
 * Stand-in for the Unity engine's player loop, the host's side of it. Plain, single-threaded and
 * deterministic: the host registers scene builders, loads a scene, runs frames with a delta time
 * and forwards input and contacts. Script code runs inside a single-threaded TaskScheduler, so a
 * ContinueWith or Task.Factory.StartNew made by a script runs on the main thread in the next frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MainThread s_main = new MainThread();
        static int s_frame, s_deferAwake;
        static string s_sceneToLoad;
        internal static bool s_mouseDown;
        internal static Vector3 s_mousePosition;

        public static IEnumerable<Component> Components { get { return s_components.Where(c => !c.m_destroyed).ToList(); } }
        public static IEnumerable<GameObject> Objects { get { return s_objects.Where(o => !o.m_destroyed).ToList(); } }
        public static string ActiveScene { get; private set; }
        public static string LastOpenedUrl { get; internal set; }
        public static string PlayerPrefsFile
        {
            get { return PlayerPrefs.s_file; }
            set { PlayerPrefs.s_file = value; PlayerPrefs.s_values = null; }
        }

        /// <summary>A new process: every object is gone and every stand-in starts afresh.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects) go.m_destroyed = true;
            foreach (var c in s_components) c.m_destroyed = true;
            s_objects.Clear(); s_components.Clear(); s_coroutines.Clear(); s_destroys.Clear(); s_scenes.Clear();
            s_main.m_queue.Clear();
            s_frame = 0; s_deferAwake = 0; s_sceneToLoad = null; s_mouseDown = false;
            Time.time = 0; Time.deltaTime = 0;
            ActiveScene = null; LastOpenedUrl = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
            Facebook.Unity.FB.Reset();
            GoogleMobileAds.Api.RewardBasedVideoAd.s_instance = null;
        }

        public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }
        public static void LoadScene(string name) { OnMain(() => DoLoadScene(name)); }
        internal static void RequestScene(string name) { s_sceneToLoad = name; }

        /// <summary>Marks a built object as an asset: out of the scene, no messages, kept across loads.</summary>
        public static void MarkPrefab(GameObject go)
        {
            go.m_prefab = true;
            s_objects.Remove(go);
            s_components.RemoveAll(c => c.m_go == go);
            foreach (var child in go.transform.m_children) MarkPrefab(child.gameObject);
        }

        public static void PressMouse(Vector3 position) { s_mouseDown = true; s_mousePosition = position; }

        /// <summary>Runs host work, such as a UI click, on the main thread.</summary>
        public static void Invoke(Action action) { OnMain(action); }

        /// <summary>The physics reports that obj touched other: a trigger or a collision message.</summary>
        public static void Contact(GameObject obj, Collider2D other)
        {
            OnMain(() =>
            {
                object arg = other;
                if (!other.isTrigger)
                {
                    var rb = other.attachedRigidbody;
                    arg = new Collision2D(rb != null ? rb.gameObject : other.gameObject, other);
                }
                // Only obj's own components get the message here; Unity also sends it to the other
                // collider's object.
                foreach (var c in obj.m_components.ToList())
                    Send(c, other.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
            });
        }

        public static void Frame(float deltaTime)
        {
            OnMain(() =>
            {
                s_frame++;
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                var tasks = s_main.m_queue.ToList();
                s_main.m_queue.Clear();
                foreach (var task in tasks) s_main.Execute(task);
                foreach (var c in Live())
                    if (c.m_awoken && !c.m_started && Live(c)) { c.m_started = true; Send(c, "Start"); }
                // Only Start and Update are sent each frame; Unity also sends FixedUpdate and
                // LateUpdate, which no script gets here.
                foreach (var c in Live())
                    if (c.m_started && Live(c)) Send(c, "Update");
                foreach (var co in s_coroutines.ToList())
                {
                    if (!Live(co.m_owner)) s_coroutines.Remove(co);
                    else if (co.m_frame < s_frame && Time.time >= co.m_resumeAt - 1e-5f) Step(co);
                }
                foreach (var d in s_destroys.ToList())
                    if (d.Value <= Time.time + 1e-5f) { s_destroys.Remove(d); DestroyNow(d.Key); }
                s_mouseDown = false;
                if (s_sceneToLoad != null) { var name = s_sceneToLoad; s_sceneToLoad = null; DoLoadScene(name); }
            });
        }

        static List<Component> Live() { return s_components.ToList(); }
        static bool Live(Component c) { return !c.m_destroyed && c.m_go.activeInHierarchy; }

        static void OnMain(Action action)
        {
            if (TaskScheduler.Current == s_main) { action(); return; }
            var task = new Task(action);
            s_main.m_inline = true;
            task.RunSynchronously(s_main);
            if (task.IsFaulted) Console.Error.WriteLine(task.Exception.InnerException);
        }

        static void DoLoadScene(string name)
        {
            foreach (var go in s_objects.ToList())
                if (go.transform.parent == null && !go.m_keep) DestroyNow(go);
            s_deferAwake++;
            try { s_scenes[name](); }
            finally { s_deferAwake--; }
            ActiveScene = name;
            foreach (var go in s_objects.ToList())
                if (go.transform.parent == null) Awaken(go);
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static void Added(Component c)
        {
            if (c.m_go.m_prefab) return;
            s_components.Add(c);
            if (s_deferAwake == 0 && c.m_go.activeInHierarchy) AwakeOne(c);
        }

        /// <summary>Awake (first time) and OnEnable for each component of an object that is now active.</summary>
        internal static void Awaken(GameObject go)
        {
            if (go.m_prefab || go.m_destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.m_components.ToList())
            {
                if (!c.m_awoken) AwakeOne(c);
                else Send(c, "OnEnable");
            }
            foreach (var child in go.transform.m_children.ToList()) Awaken(child.gameObject);
        }

        static void AwakeOne(Component c)
        {
            c.m_awoken = true;
            Send(c, "Awake");
            if (Live(c)) Send(c, "OnEnable");
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var found)) return found;
            MethodInfo method = null;
            for (var t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return s_methods[(type, name)] = method;
        }

        /// <summary>Calls a message by name; an exception is written to stderr and the frame goes on.</summary>
        static void Send(Component c, string message, params object[] args)
        {
            var method = FindMethod(c.GetType(), message);
            if (method == null) return;
            try { method.Invoke(c, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // Only a destroyed owner is refused here; Unity also refuses to start a coroutine on
            // an inactive object.
            if (owner.m_destroyed) return null;
            var co = new Coroutine { m_owner = owner, m_routine = routine };
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.m_routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more) { s_coroutines.Remove(co); return; }
            // Any yielded value other than WaitForSeconds, such as a nested coroutine, waits just
            // one frame here; Unity waits for that coroutine to finish.
            var wait = co.m_routine.Current as WaitForSeconds;
            co.m_resumeAt = Time.time + (wait != null ? wait.m_seconds : 0f);
            co.m_frame = s_frame;
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            var go = (GameObject)obj;
            if (go.m_destroyed) return;
            go.m_destroyed = true;
            go.transform.parent?.m_children.Remove(go.transform);
            foreach (var child in go.transform.m_children.ToList()) DestroyNow(child.gameObject);
            foreach (var c in go.m_components)
            {
                // OnDisable is not sent before OnDestroy here, as Unity does for an active
                // component.
                if (c.m_awoken) Send(c, "OnDestroy");
                c.m_destroyed = true;
                s_components.Remove(c);
            }
            s_objects.Remove(go);
        }

        /// <summary>
        /// Copies an object with its children and components; each component's fields are copied,
        /// and references into the copied hierarchy (also inside lists) point at the copies.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            s_deferAwake++;
            GameObject copy;
            try { copy = CloneTree(original, null, map, pairs); }
            finally { s_deferAwake--; }
            foreach (var pair in pairs)
                for (var t = pair.Key.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            copy.transform.position = position;
            Awaken(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, m_active = source.m_active };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.m_components.Skip(1))
            {
                var cc = copy.AddComponent(c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (var child in source.transform.m_children) CloneTree(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        sealed class MainThread : TaskScheduler
        {
            internal readonly List<Task> m_queue = new List<Task>();
            internal bool m_inline;

            protected override void QueueTask(Task task) { m_queue.Add(task); }
            protected override IEnumerable<Task> GetScheduledTasks() { return m_queue.ToList(); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                if (!m_inline) return false;
                m_inline = false;
                return TryExecuteTask(task);
            }
            internal void Execute(Task task)
            {
                TryExecuteTask(task);
                if (task.IsFaulted) Console.Error.WriteLine(task.Exception.InnerException);
            }
        }
    }
}
