// Stand-in for the Unity engine (not Unity's code): the host's side of the engine, written for this build.
// The example and the tests drive the game through it: they register scene builders, build prefabs,
// load a scene and step frames of a given length. Each frame runs as Unity orders it: Start, FixedUpdate,
// the physics step (trigger messages), Update, Invoke, coroutines, LateUpdate, destroys (before rendering,
// as in Unity), visibility messages, end-of-frame coroutines, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float due, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static bool inEndOfFrame;
        static float fixedAccumulator;

        internal static bool Loading;
        internal static bool BuildingAsset;

        /// <summary>Errors and exceptions that scripts logged, as Unity's console would show them.</summary>
        public static readonly List<string> Errors = new List<string>();
        /// <summary>Every line scripts logged (Debug.Log, print, warnings and errors).</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>When set, logged lines are also written to the console (the example sets it).</summary>
        public static bool EchoLog;
        public static string ActiveSceneName { get; private set; } = "";
        public static int ActiveSceneIndex { get; private set; } = -1;

        /// <summary>Starts from a fresh world: no objects, scenes, resources, input or logs; time at zero.</summary>
        public static void Reset()
        {
            foreach (var go in Scene.ToArray())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            Scene.Clear(); scenes.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            Errors.Clear(); Log.Clear();
            pendingScene = null; Loading = false; BuildingAsset = false; fixedAccumulator = 0;
            ActiveSceneName = ""; ActiveSceneIndex = -1;
            Time.ResetClock();
            Input.ResetAll();
            Resources.registry.Clear();
            Physics2D.ResetState();
            Renderer.ResetVisibility();
            PlayerPrefs.Reload();
        }

        /// <summary>Registers a scene builder under its name, in build order (its build index is its place).</summary>
        public static void RegisterScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Builds a prefab or resource: an object outside the scene, copied by Instantiate.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build = null)
        {
            bool was = BuildingAsset;
            BuildingAsset = true;
            try
            {
                var go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { BuildingAsset = was; }
        }

        /// <summary>Loads a scene now, as the player's start or a finished scene load does.</summary>
        public static void LoadScene(string name)
        {
            int index = scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered with the host.");
            foreach (var go in Scene.Where(g => g.transform.parent == null && !g.keptOnLoad).ToArray()) DestroyNow(go);
            ActiveSceneName = name;
            ActiveSceneIndex = index;
            Time.timeSinceLevelLoad = 0;
            Loading = true;
            var before = new HashSet<GameObject>(Scene);
            try { scenes[index].build(); }
            finally { Loading = false; }
            var built = Scene.Where(g => !before.Contains(g)).ToList();
            var behaviours = built.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            // Here every Awake runs before any OnEnable, whereas Unity calls a script's OnEnable
            // right after its own Awake.
            foreach (var mb in behaviours)
                if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake", null, false); }
            foreach (var mb in behaviours)
                if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        internal static void RequestScene(string name) => pendingScene = name;
        internal static string SceneName(int index) => index >= 0 && index < scenes.Count ? scenes[index].name : null;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);
        internal static int SceneCount => scenes.Count;

        /// <summary>Runs frames for the given time, frame by frame.</summary>
        public static void Run(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-5f; t += frame) Step(frame);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < maxSeconds; t += frame)
            {
                if (condition()) return true;
                Step(frame);
            }
            return condition();
        }

        /// <summary>Runs one frame of the given real length.</summary>
        public static void Step(float frame = 1f / 60f)
        {
            Time.BeginFrame(frame);
            RunStarts();
            float dt = Time.deltaTime;
            if (Time.timeScale > 0)
            {
                fixedAccumulator += dt;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    foreach (var mb in Live()) if (mb.enabled && mb.started) Call(mb, "FixedUpdate", null, false);
                    Time.deltaTime = dt;
                }
                // The physics step runs once a frame, after all the fixed updates; Unity simulates
                // after each FixedUpdate step.
                Physics2D.Simulate();
            }
            RunStarts();
            foreach (var mb in Live()) if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy) Call(mb, "Update", null, false);
            RunInvokes();
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.waitingOn is WaitForEndOfFrame) continue;
                if (Ready(co)) Step(co);
            }
            foreach (var mb in Live()) if (mb.enabled && mb.started && mb.gameObject.activeInHierarchy) Call(mb, "LateUpdate", null, false);
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
            Renderer.UpdateVisibility();
            inEndOfFrame = true;
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.waitingOn is WaitForEndOfFrame && co.resumeFrame <= Time.frameCount) Step(co);
            inEndOfFrame = false;
            coroutines.RemoveAll(c => c.done);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in Scene)
                if (go.activeInHierarchy)
                    foreach (var c in go.components)
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) list.Add(mb);
            return list;
        }

        static void RunStarts()
        {
            // Behaviours made in Start get their Start in a later pass. After ten passes the rest
            // wait for the next call, whereas Unity starts every new behaviour before its first
            // Update.
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = Live().Where(mb => !mb.started && mb.enabled).ToList();
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.started || mb.destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            }
        }

        internal static void Register(GameObject go) => Scene.Add(go);
        internal static int RootIndex(Transform t) => Scene.Where(g => g.transform.parent == null).ToList().IndexOf(t.gameObject);
        internal static void SetRootIndex(Transform t, int index)
        {
            var roots = Scene.Where(g => g.transform.parent == null).ToList();
            index = Mathf.Clamp(index, 0, roots.Count - 1);
            Scene.Remove(t.gameObject);
            var anchor = roots.Where(g => g != t.gameObject).ElementAtOrDefault(index);
            Scene.Insert(anchor != null ? Scene.IndexOf(anchor) : Scene.Count, t.gameObject);
        }

        // --- activation ---
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        internal static void Activate(GameObject go)
        {
            if (Loading) return;
            foreach (var mb in Hierarchy(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static List<MonoBehaviour> ActiveBehaviours(GameObject go) =>
            Hierarchy(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>After a deactivation: the behaviours that were active stop their coroutines and get
        /// OnDisable, which already sees activeInHierarchy false.</summary>
        internal static void Deactivated(List<MonoBehaviour> wereActive)
        {
            foreach (var mb in wereActive)
            {
                if (mb.gameObject.activeInHierarchy) continue;
                StopCoroutines(mb);
                if (mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable", null, false);
            }
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.children.ToArray())
                foreach (var g in Hierarchy(c.gameObject)) yield return g;
        }

        // --- destroy ---
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is GameObject g && g.isAsset) { Debug.LogError("Destroying assets is not permitted."); return; }
            destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = Hierarchy(go).ToList();
                var active = ActiveBehaviours(go);
                foreach (var mb in active) if (mb.awoken && mb.enabled && !mb.destroyed) Call(mb, "OnDisable", null, false);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null, false);
                        if (c is MonoBehaviour m) { StopCoroutines(m); CancelInvoke(m, null); }
                        c.destroyed = true;
                    }
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in all) { g.destroyed = true; Scene.Remove(g); }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored here without a word, whereas Unity logs an
                // error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null, false);
                    if (mb.awoken) Call(mb, "OnDestroy", null, false);
                    StopCoroutines(mb); CancelInvoke(mb, null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // --- messages ---
        internal static MethodInfo FindMethod(Type type, string name, int argCount = -1)
        {
            var key = (type, name + "/" + argCount);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                var candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).ToList();
                m = candidates.FirstOrDefault(x => x.GetParameters().Length == argCount)
                    ?? candidates.FirstOrDefault(x => x.GetParameters().Length <= 1);
            }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message method by name; a script's exception is logged and the frame goes on.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            var m = FindMethod(mb.GetType(), name, withArg && arg != null ? 1 : 0);
            if (m == null) return;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                var pt = ps[0].ParameterType;
                object a = arg;
                if (a != null && !pt.IsInstanceOfType(a) && a is IConvertible && (pt.IsPrimitive || pt.IsEnum)) a = Convert.ChangeType(a, pt.IsEnum ? Enum.GetUnderlyingType(pt) : pt);
                if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
                args = new[] { a };
            }
            else if (ps.Length > 1) return;
            try
            {
                var result = m.Invoke(mb, args);
                if (result is IEnumerator routine && name != "GetEnumerator" && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
        }

        // --- coroutines ---
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (co.resumeFrame > Time.frameCount) return false;
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-5f;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= co.resumeAt - 1e-5f;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; return; }
                    continue;
                }
                object y = top.Current;
                co.waitingOn = y;
                co.resumeFrame = Time.frameCount + 1;
                switch (y)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
                    case WaitForSecondsRealtime r: co.resumeAt = Time.realtimeSinceStartup + r.seconds; break;
                    case WaitForEndOfFrame _: co.resumeFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; break;
                    case Coroutine other: if (other.done) continue; co.resumeFrame = 0; break;
                }
                return;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner) { foreach (var c in coroutines) if (c.owner == (object)owner) c.done = true; }
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine) { if (routine != null) routine.done = true; }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner && c.root == routine) c.done = true;
        }
        internal static void StopCoroutineNamed(MonoBehaviour owner, string name)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && c.root.GetType().Name.StartsWith("<" + name + ">")) c.done = true;
        }

        // --- Invoke ---
        internal static void Invoke(MonoBehaviour mb, string method, float delay, float repeat) =>
            invokes.Add((mb, method, Time.time + delay, repeat));
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.mb == (object)mb && (method == null || i.method == method));
        internal static bool IsInvoking(MonoBehaviour mb, string method) =>
            invokes.Any(i => i.mb == (object)mb && (method == null || i.method == method));
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.due > Time.time + 1e-5f || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.mb.destroyed) continue;
                if (inv.repeat > 0) invokes.Add((inv.mb, inv.method, inv.due + inv.repeat, inv.repeat));
                Call(inv.mb, inv.method, null, false);
            }
        }

        // --- Instantiate ---
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a game object nor a component comes back as the same
            // instance here, whereas Unity returns a copy.
            if (sourceGo == null) return original;
            var map = new Dictionary<object, object>();
            bool wasLoading = Loading, wasAsset = BuildingAsset;
            Loading = true; BuildingAsset = false;
            GameObject copy;
            try
            {
                copy = CopyStructure(sourceGo, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component src) CopyFields(src, pair.Value, map);
                copy.name = sourceGo.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, position.HasValue);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            }
            finally { Loading = wasLoading; BuildingAsset = wasAsset; }
            if (copy.activeInHierarchy) Activate(copy);
            return original is Component c ? (Object)map[c] : copy;
        }

        static GameObject CopyStructure(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go.activeSelfField = src.activeSelfField;
            map[src] = go;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                map[c] = c is Transform && !(c is RectTransform) ? go.transform : go.AddComponent(c.GetType());
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyStructure(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    if (f.DeclaringType == typeof(Object)) continue;   // a component's name is its game object's
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
            && SerializableType(f.FieldType);

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 7) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (v is IList list && t.IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in list) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (t.Namespace == "UnityEngine" && t.IsValueType) return v;
            object copy = t.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
