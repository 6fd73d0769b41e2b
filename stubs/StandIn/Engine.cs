// The stand-in engine's driver: the part the host and the tests call (run a frame, set keys, set the data
// folders, build a scene), and the player loop that the engine runs (Awake, OnEnable, Start, FixedUpdate,
// the physics step with its contact messages, Update, coroutines, Invoke, LateUpdate, OnGUI, destruction, scene loads). Not a Unity name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        internal static readonly List<Object> all = new List<Object>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly List<Component> awakeQueue = new List<Component>();
        static int loading;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Seconds one frame lasts before the time scale.</summary>
        public static float FrameStep = 0.02f;
        /// <summary>The scenes of the build, by index.</summary>
        public static string[] Scenes = { "0_intro", "1_game" };
        /// <summary>Called after a scene load dropped the old objects, to create the new scene's objects.</summary>
        public static Action<int, string> SceneLoader;
        /// <summary>Receives each Debug.Log line.</summary>
        public static Action<string> Log;
        public static bool QuitRequested { get; internal set; }
        public static int FrameCount { get; private set; }
        internal static int pendingScene = -1;

        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 mouse;

        public static string DataPath { get { return Application.dataPathValue; } set { Application.dataPathValue = value; } }
        public static string PersistentDataPath { get { return Application.persistentPathValue; } set { Application.persistentPathValue = value; PlayerPrefs.Forget(); } }

        /// <summary>Keys held during the next frames (replaces the previous set).</summary>
        public static void SetKeys(params KeyCode[] held) { keys.Clear(); keys.UnionWith(held); }
        public static void SetMouse(Vector3 position) { mouse = position; }
        /// <summary>Clicks the immediate-mode GUI control drawn with this text (a text field: the text it shows) in the next frame's GUI pass.</summary>
        public static void Click(string text) { GUI.Click(text, FrameCount + 1); }

        /// <summary>Objects created between BeginScene and EndScene get Awake and OnEnable at EndScene, after their fields are set, as a loaded scene's do.</summary>
        public static void BeginScene() { loading++; }
        public static void EndScene()
        {
            if (--loading > 0) return;
            var queue = awakeQueue.ToArray();
            awakeQueue.Clear();
            foreach (var c in queue) if (c && c.go.activeInHierarchy) Wake(c);
        }

        /// <summary>Drops every object, routine and setting of a run, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (go && go.tr.parent == null) DestroyNow(go);
            objects.Clear(); all.Clear(); invokes.Clear(); Exceptions.Clear(); routines.Clear(); destroyQueue.Clear(); awakeQueue.Clear();
            loading = 0; pendingScene = -1; QuitRequested = quitSent = false; FrameCount = 0;
            keys.Clear(); mouse = Vector3.zero;
            Input.Reset();
            UniversalAnalytics.Sent.Clear(); SteamManager.Initialized = false; Steamworks.SteamUserStats.Achievements.Clear();
            Time.Reset();
            SceneManager.activeIndex = 0;
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.Advance(FrameStep);
            Input.BeginFrame(keys, mouse);
            foreach (var c in Live<MonoBehaviour>()) if (!c.started && Runs(c)) { c.started = true; Send(c, "Start"); }
            // FixedUpdate and the physics step run once per frame here, whatever FrameStep is, and
            // are skipped only when deltaTime is zero; Unity runs them on their own fixed
            // timestep, so one of its frames can hold none, one or several of them.
            if (Time.deltaTime > 0f)
            {
                foreach (var c in Live<MonoBehaviour>()) if (c.started && Runs(c)) Send(c, "FixedUpdate");
                Physics2D.Step();
            }
            foreach (var c in Live<MonoBehaviour>()) if (c.started && Runs(c)) Send(c, "Update");
            RunInvokes();
            // Only a null wait, an elapsed WaitForSeconds or a finished Coroutine passes this
            // filter, and the end-of-frame pass below takes only WaitForEndOfFrame, so a routine
            // that yields any other value, such as an int, stays parked for good; in Unity a value
            // it does not recognize waits one frame, as null does.
            Resume(r => r.wait == null || (r.wait is Wait w && w.Done()) || (r.wait is Coroutine co && co.done));
            foreach (var c in Live<MonoBehaviour>()) if (c.started && Runs(c)) Send(c, "LateUpdate");
            // OnGUI gets one Repaint pass and then one KeyDown pass for each key pressed this
            // frame, with no Layout events; Unity sends a Layout event ahead of each such pass.
            var ev = Event.current = new Event { type = EventType.Repaint };
            foreach (var c in Live<MonoBehaviour>()) if (c.started && Runs(c)) Send(c, "OnGUI");
            foreach (var k in keys.Where(Input.GetKeyDown).ToArray())
            {
                Event.current = new Event { type = EventType.KeyDown, keyCode = k };
                foreach (var c in Live<MonoBehaviour>()) if (c.started && Runs(c)) Send(c, "OnGUI");
            }
            Event.current = ev;
            Resume(r => r.wait is WaitForEndOfFrame);
            foreach (var d in destroyQueue.ToArray()) if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            if (pendingScene >= 0) LoadScene();
            if (QuitRequested) Quit();
        }

        static bool quitSent;
        /// <summary>Ends the run as the engine does when the player quits: OnApplicationQuit reaches every script once.</summary>
        public static void Quit()
        {
            QuitRequested = true;
            if (quitSent) return;
            quitSent = true;
            foreach (var c in Live<MonoBehaviour>()) Send(c, "OnApplicationQuit");
        }

        /// <summary>Runs frames until the condition holds or the count runs out; true when it held.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
            return condition();
        }
        public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
        public static void Seconds(float seconds) { float end = Time.unscaledTime + seconds - 1e-4f; while (Time.unscaledTime < end) Frame(); }

        /// <summary>Delivers a contact message (OnTriggerEnter2D, OnCollisionEnter2D) of the physics step to a GameObject's scripts, disabled ones too.</summary>
        internal static void Contact(GameObject target, string message, object argument)
        {
            foreach (var c in target.components.OfType<MonoBehaviour>().ToArray()) if (c && target.activeInHierarchy) Send(c, message, new[] { argument });
        }

        static bool Runs(Behaviour c) { return c && c.enabled && c.go.activeInHierarchy; }
        static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (var go in objects.ToArray())
                if (go && go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c is T t && c && c.awoken) yield return t;
        }

        static void LoadScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var go in objects.ToArray()) if (go && go.tr.parent == null && !go.keep) DestroyNow(go);
            objects.RemoveAll(g => !g);
            all.RemoveAll(o => o is Component c ? !c || c.destroyed : o.destroyed);
            SceneManager.activeIndex = index;
            Time.levelLoadTime = Time.time;
            BeginScene();
            SceneLoader?.Invoke(index, SceneManager.GetActiveScene().name);
            EndScene();
            foreach (var c in Live<MonoBehaviour>()) Send(c, "OnLevelWasLoaded", new object[] { index });
        }

        // ---- components ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.tr;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            if (type == typeof(RectTransform) || typeof(IRectComponent).IsAssignableFrom(type))
            {
                if (!(go.tr is RectTransform)) ReplaceTransform(go);
                if (type == typeof(RectTransform)) return go.tr;
            }
            var c = (Component)Activator.CreateInstance(type);
            c.go = go;
            FillSerialized(c);
            go.components.Add(c);
            if (loading > 0) awakeQueue.Add(c);
            else if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            var old = go.tr;
            var rt = new RectTransform { go = go };
            rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var ch in old.children) ch.parentValue = rt;
            go.components[go.components.IndexOf(old)] = rt;
            go.tr = rt;
            old.destroyed = true;
        }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            if (c is Behaviour m)
            {
                Send(m, "Awake");
                if (m.enabled && c.go.activeInHierarchy && !c.destroyed) Send(m, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!c || !(c is Behaviour b)) continue;
                if (nowActive) { if (!c.awoken) { if (loading == 0) Wake(c); } else if (b.enabled) Send(c, "OnEnable"); }
                else if (c.awoken && b.enabled) { Send(c, "OnDisable"); routines.RemoveAll(r => r.owner == c); }
            }
            foreach (var ch in go.tr.children.ToArray()) if (ch && ch.gameObject.activeSelf) ActiveChanged(ch.gameObject, nowActive);
        }

        internal static bool TypeNamed(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
            return false;
        }

        /// <summary>Leaves public and [SerializeField] arrays, lists, strings and [Serializable] class fields as the serializer does: empty, not null.</summary>
        internal static void FillSerialized(object o, int depth = 0)
        {
            if (depth > 4) return;
            for (var t = o.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(o);
                    if (v != null && !(ft.IsClass && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && ft != typeof(string) && !ft.IsArray)) continue;
                    if (ft == typeof(string)) f.SetValue(o, v ?? "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && ft.IsSerializable && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        if (v == null) { v = Activator.CreateInstance(ft); f.SetValue(o, v); }
                        FillSerialized(v, depth + 1);
                    }
                }
        }

        // ---- messages ----
        static MethodInfo Method(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            // A message taking no argument also finds a method whose one parameter is optional.
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var named = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name).ToArray();
                m = named.FirstOrDefault(x => x.GetParameters().Length == argc)
                    ?? (argc == 0 ? named.FirstOrDefault(x => x.GetParameters().Length == 1 && x.GetParameters()[0].IsOptional) : null);
            }
            return methods[key] = m;
        }

        /// <summary>Calls a message on an object by name at any access level, the way the engine does; returns what it returned.
        /// An exception it throws is reported (see Exceptions).</summary>
        public static object Send(object target, string name, object[] args = null)
        {
            var m = Method(target.GetType(), name, args?.Length ?? 0);
            if (m == null && args != null && args.Length == 1) { m = Method(target.GetType(), name, 0); args = null; }
            if (m == null) return null;
            if (args == null && m.GetParameters().Length == 1) args = new[] { Type.Missing };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        /// <summary>The exceptions the game's scripts threw since the last Reset. As in the engine, each is logged and the
        /// frame goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- coroutines ----
        sealed class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public Coroutine handle; }
        sealed class Wait { public float until; public bool Done() { return Time.time >= until - 1e-5f; } }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(routine);
            if (!owner.go.activeInHierarchy) throw new InvalidOperationException("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
            Step(r);
            if (!r.handle.done) routines.Add(r);
            return r.handle;
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.go.activeInHierarchy) { routines.Remove(r); continue; }
                if (ready(r)) { Step(r); if (r.handle.done) routines.Remove(r); }
            }
        }

        static void Step(Routine r)
        {
            r.wait = null;
            while (r.stack.Count > 0)
            {
                var e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex); break; }
                if (!more) { r.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) r.wait = new Wait { until = Time.time + ws.seconds };
                else if (y is Coroutine co && co.done) continue;
                else r.wait = y;
                return;
            }
            r.handle.done = true;
        }

        // ---- Invoke ----
        internal sealed class Invocation { public MonoBehaviour target; public string method; public float at, repeat; }

        internal static void Invoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (var i in invokes.OrderBy(x => x.at).ToArray())
            {
                int guard = 0;
                while (invokes.Contains(i) && i.at <= Time.time + 1e-5f && guard++ < 100)
                {
                    if (!i.target) { invokes.Remove(i); break; }
                    if (i.repeat < 0f) invokes.Remove(i); else i.at += Math.Max(i.repeat, 1e-4f);
                    // When the named method does not exist, Send finds nothing and returns null,
                    // so nothing is logged; Unity logs an error that the method couldn't be
                    // called.
                    if (i.target.go.activeInHierarchy || i.repeat < 0f) Send(i.target, i.method);
                }
            }
        }

        // ---- destruction ----
        internal static GameObject GameObjectOf(Object o) { return o as GameObject ?? (o as Component)?.go; }

        internal static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            destroyQueue.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var ch in go.tr.children.ToArray()) DestroyNow(ch.gameObject);
                bool active = go.activeInHierarchy;
                foreach (var c in go.components.ToArray()) Remove(c, active);
                if (go.tr.parentValue != null) go.tr.parentValue.children.Remove(go.tr);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) throw new InvalidOperationException("Can't destroy Transform component");
                Remove(c, c.go.activeInHierarchy);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
            all.Remove(obj);
        }

        static void Remove(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m && c.awoken)
            {
                if (active && m.enabled) Send(m, "OnDisable");
                Send(m, "OnDestroy");
            }
            c.destroyed = true;
            routines.RemoveAll(r => r.owner == c);
            invokes.RemoveAll(i => i.target == c);
            all.Remove(c);
        }

        // ---- queries ----
        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject) || !typeof(Component).IsAssignableFrom(type) && type != typeof(Object))
            {
                if (type == typeof(GameObject)) return objects.Where(g => g && (includeInactive || g.activeInHierarchy)).ToArray();
                return all.Where(o => type.IsInstanceOfType(o) && o).ToArray();
            }
            var list = new List<Object>();
            foreach (var go in objects.ToArray())
                if (go && (includeInactive || go.activeInHierarchy))
                    foreach (var c in go.components) if (type.IsInstanceOfType(c) && c) list.Add(c);
            if (type.IsInterface) list.AddRange(all.Where(o => o is ScriptableObject && type.IsInstanceOfType(o) && o));
            return list;
        }

        internal static Object[] ToArray(IEnumerable<Object> items, Type type)
        {
            var list = items.ToList();
            var arr = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
            return (Object[])arr;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = GameObjectOf(original);
            if (srcGo == null)
            {
                var copy = (Object)CloneObject(original, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            BeginScene();
            var go = CloneTree(srcGo, null, map);
            go.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform))
                {
                    // Private fields without SerializeField, and NonSerialized ones, are copied as
                    // well, class values by reference, so the clone starts with the original's
                    // runtime state; Unity's Instantiate copies only serialized data, and those
                    // fields keep the values a new instance gets.
                    CopyFields(c, pair.Value, map, true);
                    if (c is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
                }
            if (position.HasValue) go.tr.position = position.Value;
            if (rotation.HasValue) go.tr.rotation = rotation.Value;
            EndScene();
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            if (src.tr is RectTransform srt) { ReplaceTransform(go); var rt = (RectTransform)go.tr; rt.anchorMin = srt.anchorMin; rt.anchorMax = srt.anchorMax; rt.pivot = srt.pivot; rt.sizeDelta = srt.sizeDelta; }
            go.tr.localPosition = src.tr.localPosition; go.tr.localRotation = src.tr.localRotation; go.tr.localScale = src.tr.localScale;
            map[src.tr] = go.tr;
            if (parent != null) { go.tr.parentValue = parent; parent.children.Add(go.tr); }
            foreach (var c in src.components)
            {
                if (c is Transform || !c) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
                awakeQueue.Add(copy);
            }
            foreach (var ch in src.tr.children.ToArray()) if (ch) CloneTree(ch.gameObject, go.tr, map);
            return go;
        }

        /// <summary>Copies the fields declared below Component/Object; with serializedOnly, fields the serializer skips keep
        /// their reference instead of a deep copy.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, bool serializedOnly)
        {
            for (var t = src.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, serializedOnly && (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))));
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool shallow)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (shallow || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                map[v] = copy;
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, false), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                map[v] = copy;
                foreach (var item in list) copy.Add(CopyValue(item, map, false));
                return copy;
            }
            if (v.GetType().IsSerializable && v.GetType().GetConstructor(Type.EmptyTypes) != null) return CloneObject(v, map);
            return v;
        }

        static object CloneObject(object v, Dictionary<object, object> map)
        {
            var copy = v is Object ? Activator.CreateInstance(v.GetType()) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
            map[v] = copy;
            CopyFields(v, copy, map, false);
            return copy;
        }
    }
}
