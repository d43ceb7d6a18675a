// Stand-in for the Unity engine's player loop. Not a Unity API: the start and the tests use it to
// register and load scenes, run frames and deliver what the player and the physics engine would:
// a key release, a trigger entered, a collision begun or ended.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float at;
            public int frame;
        }

        static readonly List<string> sceneNames = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<Timer> timers = new List<Timer>();
        static AsyncOperation loading;
        static string loadingName;
        static float fixedClock;
        static int frame;

        /// <summary>The loaded scene.</summary>
        public static Scene scene { get; private set; }
        internal static Scene building;
        /// <summary>Set by Application.Quit; the start's loop ends on it.</summary>
        public static bool quit;

        public static void Register(string name, Action build)
        {
            if (!sceneNames.Contains(name)) sceneNames.Add(name);
            builders[name] = build;
        }

        /// <summary>
        /// Unloads the loaded scene (OnDisable runs, its objects are destroyed), builds the named
        /// one whole, then runs Awake and OnEnable of its active objects.
        /// </summary>
        public static void Load(string name)
        {
            var old = scene;
            loading = null;
            // The old scene's behaviours get OnDisable but no OnDestroy in this stub, unlike
            // Unity, where unloading a scene sends OnDestroy to its objects' behaviours.
            if (old != null)
            {
                scene = null;
                foreach (var go in old.GetRootGameObjects()) Refresh(go);
                foreach (var go in old.objects.ToArray()) Bury(go);
            }
            var next = new Scene { name = name, buildIndex = sceneNames.IndexOf(name) };
            building = next;
            builders[name]();
            building = null;
            scene = next;
            foreach (var go in next.GetRootGameObjects()) Refresh(go);
        }

        internal static string SceneName(int index) { return sceneNames[index]; }

        internal static AsyncOperation LoadAsync(string name)
        {
            loadingName = name;
            return loading = new AsyncOperation();
        }

        public static GameObject Find(string name) { return scene?.objects.FirstOrDefault(o => o.name == name); }

        public static void KeyUp(KeyCode key) { nextKeys.Add(key); }

        /// <summary>A's collider enters B's trigger: both get OnTriggerEnter2D with the other's collider.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Tell(a, "OnTriggerEnter2D", b.GetComponent<Collider2D>());
            Tell(b, "OnTriggerEnter2D", a.GetComponent<Collider2D>());
        }

        /// <summary>A and B start (enter) or stop touching: both get the collision message.</summary>
        public static void Collide(GameObject a, GameObject b, bool enter)
        {
            string message = enter ? "OnCollisionEnter2D" : "OnCollisionExit2D";
            Tell(a, message, new Collision2D(b));
            Tell(b, message, new Collision2D(a));
        }

        /// <summary>Runs frames of 0.02 s for that many seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0 && !quit; i--) Frame(0.02f);
        }

        public static void Frame(float seconds)
        {
            // What was destroyed between frames (by a command) goes first, as at the end of the frame that took the command.
            KillDoomed();
            frame++;
            keysUp.Clear();
            keysUp.UnionWith(nextKeys);
            nextKeys.Clear();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live())
                if (b.on && !b.started) { b.started = true; Send(b, "Start"); }
            // Fixed steps catch up here with no limit, unlike Unity, which caps the time one frame
            // can feed them at Time.maximumDeltaTime.
            for (fixedClock += Time.deltaTime; fixedClock >= Time.fixedDeltaTime - 1e-5f; fixedClock -= Time.fixedDeltaTime)
            {
                foreach (var b in Live()) if (b.on) Send(b, "FixedUpdate");
                foreach (var body in ActiveComponents().OfType<Rigidbody2D>().ToArray()) body.Step(Time.fixedDeltaTime);
            }
            foreach (var b in Live()) if (b.on && b.started) Send(b, "Update");
            RunTimers();
            KillDoomed();
            if (loading != null)
            {
                // Progress here climbs a fixed 0.3 per frame whatever the scene, so it reaches 0.9
                // after three increments and then waits for allowSceneActivation; in Unity it
                // follows the actual loading work.
                loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                if (loading.progress >= 0.9f && loading.allowSceneActivation)
                {
                    var done = loading;
                    Load(loadingName);
                    done.progress = 1;
                    done.isDone = true;
                }
            }
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            return scene == null ? Enumerable.Empty<Component>() : scene.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components);
        }

        static List<Behaviour> Live() { return ActiveComponents().OfType<Behaviour>().Where(b => b.on).ToList(); }

        static void Tell(GameObject go, string message, object arg)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.GetComponents<MonoBehaviour>()) Send(c, message, arg);
        }

        /// <summary>Calls the message on the component if its class has it, public or private.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = c.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            try { method?.Invoke(c, args); }
            catch (TargetInvocationException e) { Report(c, message, e.InnerException); }
        }

        static void Report(Component c, string message, Exception e)
        {
            Console.Error.WriteLine(c.GetType().Name + "." + message + ": " + e.GetType().Name + ": " + e.Message);
        }

        /// <summary>
        /// Brings the object's behaviours and its children's in line with activeInHierarchy: Awake
        /// when first active, OnEnable and OnDisable as they turn on and off. Deactivation stops
        /// coroutines.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (go.activeInHierarchy && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
                bool on = go.activeInHierarchy && b.isEnabled;
                if (on && !b.on) { b.on = true; Send(b, "OnEnable"); }
                else if (!on && b.on) { b.on = false; Send(b, "OnDisable"); }
                if (!go.activeInHierarchy) timers.RemoveAll(t => ReferenceEquals(t.owner, b) && t.routine != null);
            }
            foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static Component Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            return c;
        }

        internal static Component Add(GameObject go, Type type)
        {
            var c = Attach(go, (Component)Activator.CreateInstance(type, true));
            Refresh(go);
            return c;
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null)) doomed.Add(o);
        }

        static void KillDoomed()
        {
            foreach (var o in doomed.ToArray()) Kill(o);
            doomed.Clear();
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            // Destroying sends OnDisable to each behaviour that was on, but never OnDestroy,
            // unlike Unity, which also sends OnDestroy to every behaviour of a destroyed object
            // and to a destroyed behaviour itself.
            if (o is GameObject go)
            {
                go.destroyed = true;
                Refresh(go);
                Bury(go);
                go.transform.parent = null;
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                if (c is Behaviour b && b.on) { b.on = false; Send(b, "OnDisable"); }
                c.gameObject.components.Remove(c);
            }
        }

        static void Bury(GameObject go)
        {
            go.destroyed = true;
            go.scene?.objects.Remove(go);
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) Bury(child.gameObject);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            timers.Add(new Timer { owner = owner, method = method, at = Time.time + delay, frame = frame });
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var t = new Timer { owner = owner, routine = routine };
            timers.Add(t);
            Step(t);
        }

        /// <summary>Runs the coroutine to its next yield: null waits a frame, WaitForSeconds scaled time.</summary>
        static void Step(Timer t)
        {
            bool more = false;
            try { more = t.routine.MoveNext(); }
            catch (Exception e) { Report(t.owner, "coroutine", e); }
            if (!more) { timers.Remove(t); return; }
            // Any yielded value other than WaitForSeconds waits one frame here, including an
            // IEnumerator, which Unity would run as a nested coroutine and wait for until it ends.
            t.at = Time.time + (t.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            t.frame = frame;
        }

        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (!timers.Contains(t) || Time.time < t.at || t.frame == frame) continue;
                if (t.owner.destroyed) timers.Remove(t);
                else if (t.routine != null) Step(t);
                else { timers.Remove(t); Send(t.owner, t.method); }
            }
        }

        /// <summary>
        /// Copies the hierarchy into the loaded scene with its components and their fields (the
        /// public ones of the game's scripts, all of the engine's own); references to objects inside
        /// the hierarchy point into the copy.
        /// </summary>
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            building = scene;
            var copy = Clone(original, null, map);
            building = null;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Refresh(copy);
            return copy;
        }

        static GameObject Clone(GameObject from, Transform parent, Dictionary<Object, Object> map)
        {
            var to = new GameObject(from.name) { tag = from.tag, self = from.self };
            to.transform.parent = parent;
            to.transform.position = from.transform.position;
            to.transform.rotation = from.transform.rotation;
            map[from] = to;
            map[from.transform] = to.transform;
            foreach (var c in from.components)
                if (!(c is Transform)) map[c] = Attach(to, (Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var child in from.transform.children) Clone(child.gameObject, to.transform, map);
            return to;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || (t.Namespace ?? "").StartsWith("UnityEngine"))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var copy)) return copy;
            if (!(value is Object[] array)) return value;
            var result = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++) result[i] = (Object)Remap(array[i], map);
            return result;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Stand-in for a loaded scene: its name, its index among the registered scenes and its objects.</summary>
    public class Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        internal readonly List<GameObject> objects = new List<GameObject>();

        public GameObject[] GetRootGameObjects() { return objects.Where(o => ReferenceEquals(o.transform.parent, null)).ToArray(); }
    }
}
