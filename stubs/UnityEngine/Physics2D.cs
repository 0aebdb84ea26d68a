// Stand-in for the Unity engine (UnityEngine): plain 2D physics. Bodies move by velocity, gravity and forces; circle and
// box colliders (a polygon by its bounds) report OnCollisionEnter2D/Exit2D and OnTriggerEnter2D once when they begin or
// stop overlapping. There is no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        internal Vector2 force;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public float rotation
        {
            get => transform.eulerAngles.z;
            set { var e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }
        /// <summary>
        /// AddForce takes no ForceMode2D here. The summed force is applied over the next step, as
        /// with Unity's default ForceMode2D.Force. The impulse mode is not available.
        /// </summary>
        public void AddForce(Vector2 f) => force += f;
    }

    /// <summary>
    /// This stub's PhysicsMaterial2D has no friction or bounciness, unlike Unity's. With no
    /// collision response, sharedMaterial has no effect.
    /// </summary>
    public class PhysicsMaterial2D : Object { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;
        public Rigidbody2D attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }
        internal Vector2 Center => transform.TransformPoint(offset);
        internal virtual float BoundRadius => 0;
        internal virtual bool Contains(Vector2 p, float margin) => false;
        internal virtual bool Overlaps(Collider2D other) => false;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override float BoundRadius => WorldRadius;
        internal override bool Contains(Vector2 p, float margin) => Vector2.Distance(p, Center) <= WorldRadius + margin;
        internal override bool Overlaps(Collider2D other) => other.Contains(Center, WorldRadius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal Vector2 HalfSize { get { var s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; } }
        internal override float BoundRadius => HalfSize.magnitude;
        Vector2 Local(Vector2 p) => Quaternion.Inverse(transform.rotation) * (Vector3)(p - Center);

        // A circle of radius margin around p touches the box.
        internal override bool Contains(Vector2 p, float margin)
        {
            var l = Local(p); var h = HalfSize;
            var d = new Vector2(Math.Max(Math.Abs(l.x) - h.x, 0), Math.Max(Math.Abs(l.y) - h.y, 0));
            return d.magnitude <= margin;
        }

        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D b)) return other.Overlaps(this);
            var axes = new Vector2[] { transform.right, transform.up, b.transform.right, b.transform.up };
            foreach (var axis in axes)
                if (Math.Abs(Vector2.Dot(b.Center - Center, axis)) > Extent(axis) + b.Extent(axis)) return false;
            return true;
        }

        float Extent(Vector2 axis) => HalfSize.x * Math.Abs(Vector2.Dot(transform.right, axis)) + HalfSize.y * Math.Abs(Vector2.Dot(transform.up, axis));
    }

    public class PolygonCollider2D : BoxCollider2D { }

    public class Collision2D
    {
        /// <summary>
        /// This Collision2D carries only the other collider. Unity's also gives contact points,
        /// relative velocity and the rigidbodies involved.
        /// </summary>
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    /// <summary>
    /// A hit here holds only the collider. Unity's RaycastHit2D also holds the point, normal,
    /// distance and fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    sealed class SamePair : IEqualityComparer<(Collider2D, Collider2D)>
    {
        public static readonly SamePair Instance = new SamePair();
        public bool Equals((Collider2D, Collider2D) x, (Collider2D, Collider2D) y) => ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
        public int GetHashCode((Collider2D, Collider2D) p) => HashCode.Combine(System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item1), System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(p.Item2));
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(SamePair.Instance);

        internal static void Reset() { queryColliders = null; contacts.Clear(); gravity = new Vector2(0, -9.81f); }

        static List<Collider2D> Colliders() => EngineHost.SceneObjects().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.enabled).ToList();

        // Queries within one frame share one list of colliders (the cannon's aimer casts dozens of times a frame).
        static List<Collider2D> queryColliders;
        static int queryFrame = -1;
        static IEnumerable<Collider2D> QueryColliders()
        {
            if (queryFrame != Time.frameCount || queryColliders == null) { queryColliders = Colliders(); queryFrame = Time.frameCount; }
            return queryColliders.Where(c => c != null);
        }

        internal static void Step(float dt)
        {
            foreach (var rb in EngineHost.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
            {
                if (rb.bodyType == RigidbodyType2D.Static) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                    rb.velocity += (gravity * rb.gravityScale + rb.force / Math.Max(rb.mass, 1e-4f)) * dt;
                rb.force = Vector2.zero;
                rb.position += rb.velocity * dt;
            }

            var cols = Colliders().Select(c => (c, body: c.attachedRigidbody, center: c.Center, bound: c.BoundRadius)).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>(SamePair.Instance);
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, ra, ca, ba) = cols[i];
                    var (b, rb, cb, bb) = cols[j];
                    if (ra == null && rb == null || ra == rb) continue;
                    if (Vector2.Distance(ca, cb) > ba + bb + 1e-3f) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool dynamic = (ra != null && ra.bodyType == RigidbodyType2D.Dynamic) || (rb != null && rb.bodyType == RigidbodyType2D.Dynamic);
                    if (!trigger && !dynamic) continue;
                    if (!a.Overlaps(b)) continue;
                    now.Add((a, b));
                }

            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger) { Notify(a, "OnTriggerEnter2D", b); Notify(b, "OnTriggerEnter2D", a); }
                else
                {
                    Notify(a, "OnCollisionEnter2D", new Collision2D { collider = b });
                    Notify(b, "OnCollisionEnter2D", new Collision2D { collider = a });
                }
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
            {
                if (a == null || b == null) continue;
                string msg = a.isTrigger || b.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D";
                Notify(a, msg, msg == "OnTriggerExit2D" ? (object)b : new Collision2D { collider = b });
                Notify(b, msg, msg == "OnTriggerExit2D" ? (object)a : new Collision2D { collider = a });
            }
            contacts = now;
        }

        static void Notify(Collider2D c, string message, object arg)
        {
            if (c == null || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
            EngineHost.SendMessage(c.gameObject, message, arg);
        }

        public static Collider2D OverlapPoint(Vector2 p) => QueryColliders().LastOrDefault(c => c.Contains(p, 0));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            QueryColliders().Where(c => c.Contains(point, radius)).ToArray();

        // The game casts with no direction (cannonAimer): a test at the origin, the last collider touched.
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction) =>
            new RaycastHit2D { collider = QueryColliders().LastOrDefault(c => c.Contains(origin, radius)) };
    }
}
