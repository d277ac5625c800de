// Stand-in for the Unity engine (not Unity's code): objects, game objects, components, behaviours and
// their messages, written for this build. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Object
    {
        static int nextId = 1;
        /// <summary>
        /// IDs here start at 1 and only grow, so every object gets a positive ID, where Unity's
        /// run-time objects usually get negative ones.
        /// </summary>
        readonly int instanceId = nextId++;
        internal bool destroyed;
        [SerializeField] string m_Name = "";
        public virtual string name { get => m_Name; set => m_Name = value; }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;
        /// <summary>
        /// Unity writes the full type name with its namespace (for example "Player
        /// (UnityEngine.GameObject)"), but this stub writes only the short name, "Player
        /// (GameObject)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o == null && destroyed);
        public override int GetHashCode() => instanceId;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            // A child here marks its whole root to be kept. Unity keeps only root objects and, for
            // a child, just logs a warning.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Host.Scene)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Clone(original, null, null, parent);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Host.Clone(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Host.Clone(original, position, rotation, parent);
        public static Object Instantiate(Object original) => Host.Clone(original, null, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone(original, position, rotation, null);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isAsset;      // a prefab or resource the host built: never in the scene
        internal bool keptOnLoad;   // DontDestroyOnLoad
        [SerializeField] string m_Tag = "Untagged";
        [SerializeField] int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            isAsset = Host.BuildingAsset;
            this.components.Add(new Transform { gameObject = this });
            if (!isAsset) Host.Register(this);
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here. Unity refuses a tag that is not defined in the
        /// project, and so do CompareTag and the tag searches below.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        public int layer { get => m_Layer; set => m_Layer = value; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfField) return false;
                var p = transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }
        // A prefab's children count as active for searches, as they do in Unity.
        bool ActiveIgnoringAsset => !destroyed && activeSelfField && (transform.parent == null || transform.parent.gameObject.ActiveIgnoringAsset);
        public bool CompareTag(string t) => m_Tag == t;
        public UnityEngine.SceneManagement.Scene scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            var wasActive = value ? null : Host.ActiveBehaviours(this);
            activeSelfField = value;
            if (value) Host.Activate(this);
            else Host.Deactivated(wasActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is RectTransform rt)
            {
                var old = transform;
                rt.CopyFrom(old);
                components[0] = rt;
                return rt;
            }
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && !Host.Loading) Host.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) =>
            (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !ActiveIgnoringAsset) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var child in transform.children)
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.ActiveIgnoringAsset) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default;
        }

        /// <summary>
        /// The options argument is ignored. Unity logs an error under RequireReceiver when no
        /// script takes the message, but this stub stays silent.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Host.Call(mb, methodName, value, true);
        }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, options);
        }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, value, options);
            foreach (var child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value, options);
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Host.Scene)
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains('/'))
                {
                    string path = go.name;
                    for (var p = go.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
                    if (path == name.TrimStart('/') || path.EndsWith("/" + name)) return go;
                }
                else if (go.name == name) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) => Host.Scene.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Scene.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject gameObjectField;
        public GameObject gameObject { get => gameObjectField; internal set => gameObjectField = value; }
        public Transform transform => gameObjectField.transform;
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
        public override string name { get => gameObjectField.name; set => gameObjectField.name = value; }
        public bool CompareTag(string t) => gameObjectField.CompareTag(t);
        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectField.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObjectField.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObjectField.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => gameObjectField.SendMessage(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObjectField.SendMessageUpwards(methodName, value, options);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => gameObjectField.SendMessageUpwards(methodName, null, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            gameObjectField.BroadcastMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && mb.awoken && !destroyed)
                    Host.Call(mb, value ? "OnEnable" : "OnDisable", null, false);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) =>
            Host.StartCoroutine(this, (IEnumerator)Host.FindMethod(GetType(), methodName)?.Invoke(this, null));
        public void StopCoroutine(Coroutine routine) => Host.StopCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Host.StopCoroutine(this, routine);
        public void StopCoroutine(string methodName) => Host.StopCoroutineNamed(this, methodName);
        public void StopAllCoroutines() => Host.StopCoroutines(this);
        public void Invoke(string methodName, float time) => Host.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Host.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Host.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);
        public bool IsInvoking() => Host.IsInvoking(this, null);
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public class CustomYieldInstruction : IEnumerator
    {
        public virtual bool keepWaiting => false;
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => keepWaiting;
        void IEnumerator.Reset() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator root;
        internal object waitingOn;
        internal float resumeAt;
        internal int resumeFrame;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator root) { this.owner = owner; this.root = root; stack.Push(root); }
    }
}
