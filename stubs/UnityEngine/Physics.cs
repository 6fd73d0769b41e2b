// Stand-in for the Unity engine's 2D physics: Physics2D's queries and contact messages, RaycastHit2D, the box and circle
// colliders, Collision2D and Rigidbody2D. A collider has the shape a scene gives it, upright and scaled by its transform;
// there is no collision response: MovePosition moves the transform at once.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -5) { return Cast(start, end - start, (end - start).magnitude, 0f, layerMask); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -5) { return Cast(origin, direction, distance, 0f, layerMask); }
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask = -5) { return Cast(origin, direction, distance, radius, layerMask); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -5) { return OverlapCircle(point, 0f, layerMask); }
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -5) { return Colliders(layerMask).FirstOrDefault(c => c.Distance(point) <= radius); }

        /// <summary>The enabled colliders of active objects whose layer is in the mask.</summary>
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Engine.Find(typeof(Collider2D), false).Cast<Collider2D>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        /// <summary>A circle of the radius (0: a point) moved from origin along direction: the nearest collider it meets within
        /// distance. One it starts in is met at distance 0, as the engine's queries start in colliders by default.</summary>
        static RaycastHit2D Cast(Vector2 origin, Vector2 direction, float distance, float radius, int layerMask)
        {
            var best = default(RaycastHit2D);
            direction = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                float t = c.Cast(origin, direction, radius, out var normal);
                if (t <= distance && (!best || t < best.distance)) best = new RaycastHit2D(c, t, normal);
            }
            return best;
        }

        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>The physics step: two colliders of different objects that begin to overlap, one of them on a body, both get
        /// OnTriggerEnter2D if either is a trigger, else OnCollisionEnter2D.</summary>
        internal static void Step()
        {
            var live = Colliders(-1).ToArray();
            var onBody = live.Select(c => (bool)c.GetComponent<Rigidbody2D>()).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || (!onBody[i] && !onBody[j]) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)) || touching.Contains((b, a))) continue;
                    if (a.isTrigger || b.isTrigger) { Engine.Contact(a.gameObject, "OnTriggerEnter2D", b); Engine.Contact(b.gameObject, "OnTriggerEnter2D", a); }
                    else { Engine.Contact(a.gameObject, "OnCollisionEnter2D", new Collision2D(b)); Engine.Contact(b.gameObject, "OnCollisionEnter2D", new Collision2D(a)); }
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, float distance, Vector2 normal) { this.collider = collider; this.distance = distance; this.normal = normal; }
        public Collider2D collider { get; }
        public float distance { get; }
        public Vector2 normal { get; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        /// <summary>How far the point lies outside the shape (0 on or in it).</summary>
        internal abstract float Distance(Vector2 point);
        /// <summary>How far a circle of the radius moves from origin along the unit direction before it meets the shape
        /// (0 when it starts in it, infinity when it never does), and the normal of the side it meets.</summary>
        internal abstract float Cast(Vector2 origin, Vector2 direction, float radius, out Vector2 normal);

        internal bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D circle) return Distance(circle.Center) < circle.WorldRadius;
            if (this is CircleCollider2D) return other.Overlaps(this);
            Vector2 a = ((BoxCollider2D)this).Half, b = ((BoxCollider2D)other).Half, d = Center - other.Center;
            return Mathf.Abs(d.x) < a.x + b.x && Mathf.Abs(d.y) < a.y + b.y;
        }

        protected static float Circle(Vector2 origin, Vector2 direction, Vector2 center, float radius, out Vector2 normal)
        {
            Vector2 m = origin - center;
            normal = -direction;
            float k = m.sqrMagnitude - radius * radius, b = Vector2.Dot(m, direction);
            if (k <= 0f) return 0f;
            if (b > 0f || b * b - k < 0f) return float.PositiveInfinity;
            float t = -b - System.MathF.Sqrt(b * b - k);
            normal = (m + direction * t).normalized;
            return t;
        }

        protected static float Box(Vector2 origin, Vector2 direction, Vector2 center, Vector2 half, out Vector2 normal)
        {
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            normal = -direction;
            float[] p = { origin.x - center.x, origin.y - center.y }, v = { direction.x, direction.y }, e = { half.x, half.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Mathf.Abs(v[axis]) < 1e-7f) { if (Mathf.Abs(p[axis]) > e[axis]) return float.PositiveInfinity; continue; }
                float t1 = (-e[axis] * System.MathF.Sign(v[axis]) - p[axis]) / v[axis], t2 = (e[axis] * System.MathF.Sign(v[axis]) - p[axis]) / v[axis];
                if (t1 > enter) { enter = t1; normal = axis == 0 ? new Vector2(-System.MathF.Sign(v[0]), 0f) : new Vector2(0f, -System.MathF.Sign(v[1])); }
                exit = Mathf.Min(exit, t2);
            }
            if (exit < enter || exit < 0f) return float.PositiveInfinity;
            if (enter > 0f) return enter;
            normal = -direction;
            return 0f;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius { get { return radius * Mathf.Max(Scale.x, Scale.y); } }
        internal override float Distance(Vector2 point) { return Mathf.Max((point - Center).magnitude - WorldRadius, 0f); }
        internal override float Cast(Vector2 origin, Vector2 direction, float radius, out Vector2 normal) { return Circle(origin, direction, Center, WorldRadius + radius, out normal); }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal Vector2 Half { get { return Vector2.Scale(size, Scale) / 2f; } }
        internal override float Distance(Vector2 point)
        {
            Vector2 d = point - Center, h = Half;
            return new Vector2(Mathf.Max(Mathf.Abs(d.x) - h.x, 0f), Mathf.Max(Mathf.Abs(d.y) - h.y, 0f)).magnitude;
        }

        /// <summary>The box grown by the radius: two crossed boxes and a circle on each corner.</summary>
        internal override float Cast(Vector2 origin, Vector2 direction, float radius, out Vector2 normal)
        {
            Vector2 c = Center, h = Half;
            float best = Box(origin, direction, c, h + new Vector2(radius, 0f), out normal);
            float t = Box(origin, direction, c, h + new Vector2(0f, radius), out var n);
            if (t < best) { best = t; normal = n; }
            if (radius > 0f)
                foreach (var corner in new[] { new Vector2(h.x, h.y), new Vector2(-h.x, h.y), new Vector2(h.x, -h.y), new Vector2(-h.x, -h.y) })
                    if ((t = Circle(origin, direction, c + corner, radius, out n)) < best) { best = t; normal = n; }
            return best;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public void MovePosition(Vector2 position) { transform.position = new Vector3(position.x, position.y, transform.position.z); }
    }
}
