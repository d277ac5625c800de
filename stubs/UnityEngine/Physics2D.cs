// Stand-in for the Unity engine (not Unity's code): 2D colliders, raycasts and trigger messages, written
// for this build. Colliders are axis-aligned boxes (a circle's box for triggers); no rotation, no bodies.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }
        /// <summary>
        /// Every shape is reduced to an axis-aligned box that ignores the transform's rotation,
        /// where Unity uses the collider's real shape.
        /// </summary>
        protected virtual Vector2 LocalSize => Vector2.one;
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                Vector3 center = transform.TransformPoint(m_Offset);
                return new Bounds(new Vector3(center.x, center.y, transform.position.z),
                    new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;
        public bool OverlapPoint(Vector2 p) { var b = bounds; return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y; }
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
        protected override Vector2 LocalSize => m_Size;
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
        /// <summary>
        /// A circle counts as its square here. A radius of 0.5 gives a 1×1 box, so its corners hit
        /// where Unity's circle would not.
        /// </summary>
        protected override Vector2 LocalSize => new Vector2(m_Radius * 2, m_Radius * 2);
    }

    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };
        public Vector2[] points { get => m_Points; set => m_Points = value; }
        public int pathCount => 1;
        protected override Vector2 LocalSize
        {
            get
            {
                if (m_Points.Length == 0) return Vector2.zero;
                // The box is symmetric about the offset, sized by the farthest point on each axis.
                // The points (0,0) and (2,1) give a 4×2 box rather than 2×1.
                float w = m_Points.Max(p => Mathf.Abs(p.x)) * 2, h = m_Points.Max(p => Mathf.Abs(p.y)) * 2;
                return new Vector2(w, h);
            }
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        [SerializeField] Vector2[] m_Points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public Vector2[] points { get => m_Points; set => m_Points = value; }
        protected override Vector2 LocalSize =>
            m_Points.Length == 0 ? Vector2.zero : new Vector2(m_Points.Max(p => Mathf.Abs(p.x)) * 2, m_Points.Max(p => Mathf.Abs(p.y)) * 2);
    }

    /// <summary>Only a marker here: the scripts move objects through their transforms.</summary>
    public class Rigidbody2D : Component
    {
        public bool isKinematic { get; set; }
        /// <summary>
        /// Velocity and gravityScale are only stored. Nothing moves the body, unlike Unity, which
        /// integrates them each physics step.
        /// </summary>
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public float distance { get; internal set; }
        public float fraction { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Vector2 centroid => point;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static bool queriesStartInColliders = true;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetState() => touching.Clear();

        internal static IEnumerable<Collider2D> Colliders() =>
            Host.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.Live);

        /// <summary>The nearest live collider on a layer in the mask that the ray meets within the distance.
        /// A ray starting inside a collider hits it at distance 0.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = default;
            float bestDistance = float.MaxValue;
            Vector2 dir = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!RayBox(origin, dir, c.bounds, out float d, out Vector2 normal) || d > distance || d >= bestDistance) continue;
                if (d == 0 && !queriesStartInColliders) continue;
                bestDistance = d;
                best = new RaycastHit2D
                {
                    collider = c, distance = d, point = origin + dir * d, normal = normal,
                    fraction = float.IsInfinity(distance) ? 0 : d / distance
                };
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, (end - start).magnitude, layerMask);

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point));

        /// <summary>
        /// The circle is tested against each collider's box, so a circle collider counts as a
        /// square here.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers) =>
            Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && (ClosestPoint(c.bounds, point) - point).sqrMagnitude <= radius * radius);

        /// <summary>
        /// The angle argument is ignored: the query box is always axis-aligned.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            var box = new Bounds(point, size);
            return Colliders().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(c.bounds, box));
        }

        static Vector2 ClosestPoint(Bounds b, Vector2 p) =>
            new Vector2(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y));

        static bool RayBox(Vector2 o, Vector2 d, Bounds b, out float dist, out Vector2 normal)
        {
            dist = 0; normal = -d;
            Vector2 min = b.min, max = b.max;
            if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y) return true;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector2 nmin = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = o[axis], da = d[axis], lo = min[axis], hi = max[axis];
                if (Mathf.Abs(da) < 1e-9f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                Vector2 n = Vector2.zero; n[axis] = -Mathf.Sign(da);
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > tmin) { tmin = t1; nmin = n; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmax < 0 || tmin < 0) return false;
            dist = tmin; normal = nmin;
            return true;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;

        /// <summary>The frame's physics step: trigger messages for pairs of live colliders whose boxes
        /// overlap and of which one at least is a trigger.</summary>
        internal static void Simulate()
        {
            // Unity sends trigger messages only when at least one of the pair has a Rigidbody2D.
            // Here any overlapping pair with a trigger qualifies, even two static colliders. Two
            // colliders on the same object never pair.
            var live = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var a = live[i]; var b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (!Overlap(a.bounds, b.bounds)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(key);
                }
            foreach (var pair in touching.ToList())
                if (!now.Contains(pair)) Send(pair, "OnTriggerExit2D");
            foreach (var pair in now)
                Send(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            touching = now;
        }

        static void Send((Collider2D a, Collider2D b) pair, string message)
        {
            Deliver(pair.a, pair.b, message);
            Deliver(pair.b, pair.a, message);
        }

        static void Deliver(Collider2D to, Collider2D other, string message)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            if (message != "OnTriggerExit2D" && (other.destroyed || !other.gameObject.activeInHierarchy)) return;
            foreach (var c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Host.Call(mb, message, other, true);
        }
    }
}
