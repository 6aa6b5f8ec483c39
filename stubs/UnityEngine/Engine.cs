// Stand-in for the Unity player loop: one static world of scenes and objects, the lifecycle
// messages called by name, coroutines, the plain 2D physics step and the end-of-frame destroys and
// scene loads. One frame is 0.02 s of game time. The host (example/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static int lastId, suspended;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Collider2D> colliders = new List<Collider2D>();
        static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static readonly List<int> loadedScenes = new List<int>();
        static readonly List<int> toUnload = new List<int>();
        static int? toLoad;
        static int building = -1;
        internal static int activeScene;

        public static int frameCount { get; private set; }
        public static string pressedGui;

        /// <summary>Clears the world, the saved prefs in memory and the SDK stand-ins' state.</summary>
        public static void Reset()
        {
            objects.Clear(); scripts.Clear(); colliders.Clear(); bodies.Clear(); toDestroy.Clear();
            touching.Clear(); builders.Clear(); loadedScenes.Clear(); toUnload.Clear();
            toLoad = null; building = -1; activeScene = 0; frameCount = 0; pressedGui = null;
            PlayerPrefs.DeleteAll();
            Random.InitState(Environment.TickCount);
            Input.mousePosition = Vector3.zero;
            Cursor.visible = true;
            ResetHook?.Invoke();
        }

        internal static event Action ResetHook;

        public static void RegisterScene(int buildIndex, Action builder) { builders[buildIndex] = builder; }

        internal static int NextId() { return ++lastId; }
        internal static int SceneForNew() { return building >= 0 ? building : activeScene; }
        internal static void Register(GameObject g) { objects.Add(g); }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour m) scripts.Add(m);
            if (c is Collider2D col) colliders.Add(col);
            if (c is Rigidbody2D rb) bodies.Add(rb);
            if (c is MonoBehaviour && suspended == 0 && building < 0 && c.gameObject.activeInHierarchy) Wake(c.gameObject, m2 => m2 == c);
        }

        internal static void Activated(GameObject g)
        {
            if (suspended == 0 && building < 0) Wake(g, m => true);
        }

        static void Wake(GameObject g, Func<MonoBehaviour, bool> which)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(which).ToList())
            {
                if (!g.activeInHierarchy) return;
                if (!m.awoken) { m.awoken = true; Send(m, "Awake"); }
                if (m.enabled && !m.destroyed && g.activeInHierarchy) Send(m, "OnEnable");
            }
            foreach (Transform child in g.transform) Wake(child.gameObject, which);
        }

        internal static void Deactivated(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                m.coroutines.Clear();
                if (m.awoken && m.enabled) Send(m, "OnDisable");
            }
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) Deactivated(child.gameObject);
        }

        /// <summary>Calls a message by name, whatever its access; a script's exception is written and the frame goes on.</summary>
        public static void Send(MonoBehaviour m, string message, params object[] args)
        {
            MethodInfo method = Find(m.GetType(), message, args.Length);
            if (method == null) return;
            try { method.Invoke(m, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>Writes an exception as Unity's console would, and the game goes on.</summary>
        public static void Report(Exception e)
        {
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        static MethodInfo Find(Type type, string name, int arguments)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(All | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == arguments);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Sends a message to every script of an object, as Unity's SendMessage does.</summary>
        public static void SendToObject(GameObject g, string message, params object[] args)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) Send(m, message, args);
        }

        /// <summary>Sends a message to every script on an active object.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour m in scripts.ToList())
                if (Alive(m)) Send(m, message, args);
        }

        static bool Alive(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static void Step(MonoBehaviour m, Coroutine c)
        {
            try
            {
                while (c.routines.Count > 0)
                {
                    IEnumerator top = c.routines.Peek();
                    if (!top.MoveNext()) { c.routines.Pop(); continue; }
                    if (top.Current is IEnumerator nested) { c.routines.Push(nested); continue; }
                    // Only WaitForSeconds delays by time, and any other yielded value resumes on
                    // the next frame after Update; Unity makes WaitForEndOfFrame,
                    // WaitForFixedUpdate and a yielded Coroutine wait for the end of the frame,
                    // the next physics step or that coroutine to finish.
                    float wait = top.Current is WaitForSeconds w ? w.seconds : 0f;
                    c.resumeAt = Time.time + wait;
                    c.resumeFrame = frameCount + 1;
                    return;
                }
            }
            catch (Exception e) { Report(e); }
            m.coroutines.Remove(c);
        }

        public static void RunFrames(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>
        /// Each frame sends FixedUpdate once and OnGUI once, and never sends LateUpdate; Unity runs
        /// FixedUpdate zero or more times a frame depending on fixedDeltaTime, calls OnGUI once or
        /// more a frame for its layout and repaint events, and calls LateUpdate after Update.
        /// </summary>
        public static void Frame()
        {
            Starts();
            foreach (MonoBehaviour m in scripts.ToList()) if (Alive(m) && m.started) Send(m, "FixedUpdate");
            Physics();
            Starts();
            foreach (MonoBehaviour m in scripts.ToList()) if (Alive(m) && m.started) Send(m, "Update");
            foreach (MonoBehaviour m in scripts.ToList())
            {
                if (m.destroyed || !m.gameObject.activeInHierarchy) continue;
                foreach (Coroutine c in m.coroutines.ToList())
                    if (m.coroutines.Contains(c) && frameCount >= c.resumeFrame && Time.time + 0.0001f >= c.resumeAt) Step(m, c);
            }
            foreach (MonoBehaviour m in scripts.ToList()) if (Alive(m)) Send(m, "OnGUI");
            frameCount++;
            EndOfFrame();
        }

        static void Starts()
        {
            foreach (MonoBehaviour m in scripts.ToList())
                if (Alive(m) && m.awoken && !m.started) { m.started = true; Send(m, "Start"); }
        }

        static void Physics()
        {
            foreach (Rigidbody2D rb in bodies.ToList())
            {
                if (rb.destroyed || !rb.simulated || !rb.gameObject.activeInHierarchy) continue;
                // Every simulated body falls at 9.81 with no gravityScale or drag, and nothing
                // blocks it. Overlapping enabled colliders pass through each other as if all were
                // triggers and get only OnTriggerEnter2D and OnTriggerExit2D, with or without a
                // Rigidbody2D, and OnTriggerStay2D is never sent. Unity needs a Rigidbody2D on one
                // of the two and sends OnCollision messages to colliders that are not triggers.
                rb.velocity = rb.velocity + new Vector2(0f, -9.81f * Time.fixedDeltaTime);
                rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * Time.fixedDeltaTime);
            }
            List<Collider2D> live = colliders.Where(Alive).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (live[i].Overlaps(live[j])) now.Add((live[i], live[j]));
            var before = touching;
            touching = now;
            foreach (var pair in now.Where(p => !before.Contains(p)).ToList())
            {
                SendToObject(pair.Item1.gameObject, "OnTriggerEnter2D", pair.Item2);
                SendToObject(pair.Item2.gameObject, "OnTriggerEnter2D", pair.Item1);
            }
            foreach (var pair in before.Where(p => !now.Contains(p)).ToList())
            {
                if (!pair.Item1.gameObject.destroyed) SendToObject(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2);
                if (!pair.Item2.gameObject.destroyed) SendToObject(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1);
            }
        }

        internal static void QueueDestroy(Object obj) { if (!toDestroy.Contains(obj)) toDestroy.Add(obj); }

        static void EndOfFrame()
        {
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                if (o is GameObject g) DestroyNow(g);
                else if (o is Component c && !c.destroyed) DestroyComponent(c);
            }
            foreach (int index in toUnload.ToList()) Unload(index);
            toUnload.Clear();
            if (toLoad.HasValue)
            {
                int index = toLoad.Value;
                toLoad = null;
                LoadNow(index);
            }
            objects.RemoveAll(g => g.destroyed);
            scripts.RemoveAll(m => m.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(b => b.destroyed);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour m && m.awoken)
            {
                if (m.enabled && c.gameObject.activeInHierarchy) Send(m, "OnDisable");
                Send(m, "OnDestroy");
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            if (g.activeInHierarchy) Deactivated(g);
            DestroyTree(g);
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
        }

        static void DestroyTree(GameObject g)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                if (m.awoken) Send(m, "OnDestroy");
            foreach (Transform child in g.transform) DestroyTree(child.gameObject);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
        }

        internal static void LoadScene(int index) { toLoad = index; }
        internal static void UnloadScene(int index) { if (!toUnload.Contains(index)) toUnload.Add(index); }

        static void Unload(int index)
        {
            foreach (GameObject g in Roots().Where(r => r.scene == index).ToList()) DestroyNow(g);
            loadedScenes.Remove(index);
        }

        /// <summary>Builds a scene now, replacing what is loaded, then wakes its objects.</summary>
        public static void LoadNow(int index)
        {
            foreach (int loaded in loadedScenes.ToList()) Unload(loaded);
            loadedScenes.Add(index);
            activeScene = index;
            building = index;
            int first = objects.Count;
            try { builders[index](); }
            finally { building = -1; }
            foreach (GameObject g in objects.Skip(first).Where(o => o.transform.parent == null).ToList()) Activated(g);
        }

        public static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null); }

        /// <summary>Every live object, each root followed by its children, in order.</summary>
        public static IEnumerable<GameObject> Hierarchy()
        {
            foreach (GameObject root in Roots().ToList())
                foreach (GameObject g in Tree(root)) yield return g;
        }

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform)
                foreach (GameObject d in Tree(child.gameObject)) yield return d;
        }

        public static GameObject FindActive(string name)
        {
            return Hierarchy().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            suspended++;
            try
            {
                GameObject copy = CloneTree(source, parent, source.name + "(Clone)", map, pairs);
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
                return copy;
            }
            finally { suspended--; }
        }

        static GameObject CloneTree(GameObject s, Transform parent, string name, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(name, NextId()) { tag = s.tag, active = s.active, scene = parent != null ? parent.gameObject.scene : activeScene };
            map[s] = g;
            foreach (Component c in s.components.Where(c => !c.destroyed))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            objects.Add(g);
            if (parent != null) { g.transform.parentTransform = parent; parent.children.Add(g.transform); }
            foreach (Component c in g.components) Added(c);
            foreach (Transform child in s.transform) CloneTree(child.gameObject, g.transform, child.gameObject.name, map, pairs);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool script = typeof(MonoBehaviour).IsAssignableFrom(t);
                foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "parentTransform" || f.Name == "children" || f.IsInitOnly) continue;
                    // A script's fields are copied when they are public or marked SerializeField,
                    // and a built-in component's fields are copied whatever their access.
                    // References into the cloned tree go to the copies, and arrays of objects get
                    // new arrays. Any other reference, such as a List or a class instance, is
                    // shared with the source, whereas Unity's Instantiate gives the clone its own
                    // copy of serialized lists and classes and leaves fields it cannot serialize
                    // at their defaults.
                    if (script && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
