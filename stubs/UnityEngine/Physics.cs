// Stand-in for Unity's physics, on the ground plane (x, z): sphere and capsule colliders are circles,
// box colliders turned rectangles, all with their object's scale. Each fixed step moves rigidbodies
// by their velocity, pushes solid bodies apart, and for pairs where one side has a Rigidbody sends
// OnTriggerEnter/Stay/Exit (when either is a trigger) or OnCollisionEnter/Stay/Exit with a Collision.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, nothing falls under gravity and no mass or friction is simulated; collisions
    /// change positions but never velocities, and every contact message is sent only after all
    /// pairs in the step are resolved, and only to the two colliders' own objects.
    /// </summary>
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal override void OnAttached() => Physics.colliders.Add(this);
        internal override void OnDetached() => Physics.colliders.Remove(this);

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        internal bool Live => enabled && !destroyed && gameObject.InScene && gameObject.activeInHierarchy;
        internal Vector3 Center => transform.TransformPoint(center);

        /// <summary>Radius on the ground plane, or -1 for a box.</summary>
        internal virtual float Radius => -1f;

        /// <summary>Half size of a box on the ground plane, along its own x and z.</summary>
        internal virtual Vector2 HalfSize => Vector2.zero;

        internal float ScaleXZ
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            }
        }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius => radius * ScaleXZ;
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>
        /// Height is ignored, so a capsule lying on its side collides as a circle, unlike Unity's
        /// capsule, which reaches along its height.
        /// </summary>
        internal override float Radius => radius * ScaleXZ;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.z * s.z) / 2f);
            }
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        internal bool Movable => !isKinematic && (constraints & RigidbodyConstraints.FreezePosition) != RigidbodyConstraints.FreezePosition;

        /// <summary>Moves the body whatever its constraints: they bind only the simulation.</summary>
        public void MovePosition(Vector3 position) => transform.position = position;

        /// <summary>The simulation's own move, which the freeze constraints bind.</summary>
        internal void Simulate(Vector3 position)
        {
            Vector3 p = transform.position;
            if ((constraints & RigidbodyConstraints.FreezePositionX) == 0) p.x = position.x;
            if ((constraints & RigidbodyConstraints.FreezePositionY) == 0) p.y = position.y;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) == 0) p.z = position.z;
            transform.position = p;
        }

        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Collision
    {
        /// <summary>
        /// Only the other collider is kept; Unity's Collision also carries contact points, impulse
        /// and relative velocity.
        /// </summary>
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Bodies this close count as touching, so a pushed-apart pair stays in contact.</summary>
        const float ContactOffset = 0.05f;

        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly List<Shape> statics = new List<Shape>();

        /// <summary>A collider's shape on the ground plane, read once per step.</summary>
        struct Shape
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 centre;
            public float radius;
            public Vector2 half;
            public Quaternion rotation;
            public float Bound => radius >= 0f ? radius : half.magnitude;

            public static Shape Of(Collider c) => new Shape
            {
                collider = c, body = c.attachedRigidbody, centre = Flat(c.Center), radius = c.Radius,
                half = c.HalfSize, rotation = c.transform.rotation,
            };
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore)
            {
                ignored.Add((collider1, collider2));
                ignored.Add((collider2, collider1));
            }
            else
            {
                ignored.Remove((collider1, collider2));
                ignored.Remove((collider2, collider1));
            }
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Collider c in colliders)
                if (c.Live && Penetration(Shape.Of(c), Flat(position), radius, out _) > 0f) found.Add(c);
            return found.ToArray();
        }

        /// <summary>The nearest collider along the ray's direction on the ground plane.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            Vector3 dir = Flat(ray.direction).normalized;
            if (dir == Vector3.zero) dir = Vector3.forward;
            var shapes = new List<Shape>();
            foreach (Collider c in colliders)
                if (c.Live) shapes.Add(Shape.Of(c));
            // The distance comes in steps of 0.25 up to 200 and the ray's height is dropped; a
            // collider that contains the origin is hit at distance 0, which Unity's Raycast does
            // not report.
            for (float d = 0f; d < 200f; d += 0.25f)
                foreach (Shape s in shapes)
                    if (Penetration(s, Flat(ray.origin + dir * d), 0f, out _) > 0f)
                    {
                        hitInfo = new RaycastHit { collider = s.collider, distance = d };
                        return true;
                    }
            return false;
        }

        /// <summary>Whether a point lies inside a solid collider that has no rigidbody (as of the last step), which nothing moves.</summary>
        internal static bool InsideStatic(Vector3 point)
        {
            foreach (Shape s in statics)
                if (Penetration(s, Flat(point), 0f, out _) > 0f) return true;
            return false;
        }

        internal static void Reset()
        {
            colliders.Clear();
            ignored.Clear();
            contacts.Clear();
            statics.Clear();
        }

        /// <summary>One fixed step: move, push apart, send the contact messages.</summary>
        internal static void Step()
        {
            var shapes = new List<Shape>();
            foreach (Collider c in colliders)
                if (c.Live) shapes.Add(Shape.Of(c));
            statics.Clear();
            statics.AddRange(shapes.FindAll(s => s.body == null && !s.collider.isTrigger));

            foreach (Shape s in shapes)
            {
                Rigidbody rb = s.body;
                // A body moves only through a collider on its own object, while Unity moves a
                // Rigidbody with or without colliders, and the velocity here never gains gravity.
                if (rb != null && rb.Movable && rb.velocity != Vector3.zero && rb.gameObject == s.collider.gameObject)
                    rb.Simulate(rb.transform.position + rb.velocity * Time.fixedDeltaTime);
            }

            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(string, Collider, Collider)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape b = shapes[j];
                    if (a.body == null && b.body == null || a.body == b.body) continue;
                    Vector3 d = b.centre - a.centre;
                    float reach = a.Bound + b.Bound + ContactOffset;
                    if (d.x > reach || d.x < -reach || d.z > reach || d.z < -reach) continue;
                    float depth = Overlap(a, b, out Vector3 normal);
                    if (depth <= -ContactOffset || ignored.Contains((a.collider, b.collider))) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    if (!trigger && depth > 0f) PushApart(a.body, b.body, depth, normal);
                    var pair = (a.collider, b.collider);
                    now.Add(pair);
                    // Kinematic-against-static and kinematic-against-kinematic pairs also get
                    // OnCollision messages here; Unity sends such pairs only trigger messages.
                    events.Add(((trigger ? "OnTrigger" : "OnCollision") + (contacts.Contains(pair) ? "Stay" : "Enter"), a.collider, b.collider));
                }
            }
            foreach ((Collider a, Collider b) in contacts)
                if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed)
                    events.Add(((a.isTrigger || b.isTrigger ? "OnTrigger" : "OnCollision") + "Exit", a, b));
            contacts = now;

            foreach ((string message, Collider a, Collider b) in events)
            {
                Notify(message, a, b);
                Notify(message, b, a);
            }
        }

        static void Notify(string message, Collider self, Collider other)
        {
            if (self.destroyed || self.gameObject.destroyed) return;
            object arg = message.StartsWith("OnTrigger") ? other : (object)new Collision { collider = other };
            foreach (Component c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Engine.Send(mb, message, arg);
        }

        /// <summary>
        /// Only positions are corrected and velocities are kept, unlike Unity's solver, so a body
        /// driven into a wall is pushed into it again on each step.
        /// </summary>
        static void PushApart(Rigidbody ra, Rigidbody rb, float depth, Vector3 normal)
        {
            bool ma = ra != null && ra.Movable, mb = rb != null && rb.Movable;
            if (!ma && !mb) return;
            float share = ma && mb ? 0.5f : 1f;
            if (ma) ra.transform.position = ra.transform.position - normal * depth * share;
            if (mb) rb.transform.position = rb.transform.position + normal * depth * share;
        }

        /// <summary>Penetration depth of two shapes (negative: the gap) and the normal from a to b.</summary>
        static float Overlap(Shape a, Shape b, out Vector3 normal)
        {
            if (a.radius >= 0f || b.radius < 0f)
            {
                // A box against a box is taken as the first box's inner circle.
                float ra = a.radius >= 0f ? a.radius : Math.Min(a.half.x, a.half.y);
                float depth = Penetration(b, a.centre, ra, out Vector3 n);
                normal = -n;
                return depth;
            }
            return Penetration(a, b.centre, b.radius, out normal);
        }

        /// <summary>How deep a circle reaches into a shape; the normal points from the shape to the circle.</summary>
        static float Penetration(Shape s, Vector3 point, float radius, out Vector3 normal)
        {
            if (s.radius >= 0f)
            {
                Vector3 d = point - s.centre;
                float dist = d.magnitude;
                normal = dist > 1e-5f ? d / dist : Vector3.forward;
                return s.radius + radius - dist;
            }
            Vector3 local = Quaternion.Inverse(s.rotation) * (point - s.centre);
            float cx = Mathf.Clamp(local.x, -s.half.x, s.half.x), cz = Mathf.Clamp(local.z, -s.half.y, s.half.y);
            Vector3 localNormal;
            float depth;
            if (cx == local.x && cz == local.z)
            {
                float dx = s.half.x - Math.Abs(local.x), dz = s.half.y - Math.Abs(local.z);
                localNormal = dx < dz ? new Vector3(local.x < 0 ? -1 : 1, 0, 0) : new Vector3(0, 0, local.z < 0 ? -1 : 1);
                depth = Math.Min(dx, dz) + radius;
            }
            else
            {
                Vector3 off = new Vector3(local.x - cx, 0f, local.z - cz);
                float dist = off.magnitude;
                localNormal = off / dist;
                depth = radius - dist;
            }
            normal = Flat(s.rotation * localNormal).normalized;
            return depth;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);
    }
}
