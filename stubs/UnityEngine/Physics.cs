// Stand-in for the Unity engine: 3D and 2D physics. Colliders are world axis-aligned boxes; bodies
// move by their velocity (and gravity) with no collision response; new overlaps send the trigger and
// collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    internal struct Box
    {
        public Vector3 min, max;

        public static Box Around(Transform t, Vector3 center, Vector3 half)
        {
            Vector3 pos = t.position, scale = t.lossyScale;
            Quaternion rot = t.rotation;
            var box = new Box { min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue) };
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(center.x + ((i & 1) == 0 ? -half.x : half.x),
                    center.y + ((i & 2) == 0 ? -half.y : half.y), center.z + ((i & 4) == 0 ? -half.z : half.z));
                Vector3 p = pos + rot * Vector3.Scale(scale, corner);
                box.min = new Vector3(Math.Min(box.min.x, p.x), Math.Min(box.min.y, p.y), Math.Min(box.min.z, p.z));
                box.max = new Vector3(Math.Max(box.max.x, p.x), Math.Max(box.max.y, p.y), Math.Max(box.max.z, p.z));
            }
            return box;
        }

        public bool Overlaps(Box o, bool flat) =>
            min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y &&
            (flat || (min.z <= o.max.z && max.z >= o.min.z));

        /// <summary>Squared distance from a point to the box (in x and y only when flat).</summary>
        public float SqrDistance(Vector3 p, bool flat)
        {
            float dx = Math.Max(0, Math.Max(min.x - p.x, p.x - max.x));
            float dy = Math.Max(0, Math.Max(min.y - p.y, p.y - max.y));
            float dz = flat ? 0 : Math.Max(0, Math.Max(min.z - p.z, p.z - max.z));
            return dx * dx + dy * dy + dz * dz;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual Box Bounds => Box.Around(transform, Vector3.zero, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Box Bounds => Box.Around(transform, center, size * 0.5f);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Box Bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                Vector3 c = transform.TransformPoint(center), e = new Vector3(r, r, r);
                return new Box { min = c - e, max = c + e };
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>The axis of the capsule: 0 x, 1 y, 2 z.</summary>
        public int direction = 1;

        internal override Box Bounds
        {
            get
            {
                float h = Math.Max(height * 0.5f, radius);
                var half = new Vector3(direction == 0 ? h : radius, direction == 1 ? h : radius, direction == 2 ? h : radius);
                return Box.Around(transform, center, half);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;

        /// <summary>Pushes away from the point as an impulse (the one caller passes ForceMode.Impulse),
        /// falling off linearly to nothing at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius,
            float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 pos = transform.position;
            float dist = Vector3.Distance(pos, explosionPosition);
            if (explosionRadius > 0 && dist > explosionRadius)
                return;
            float magnitude = explosionRadius > 0 ? explosionForce * (1f - dist / explosionRadius) : explosionForce;
            Vector3 dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            velocity += dir * magnitude / mass;
        }
    }

    public class Collision
    {
        public Collider collider { get; }
        internal Collision(Collider other) { collider = other; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// This always gives the hit collider's transform, where Unity gives the transform of the
        /// attached Rigidbody when there is one and the collider's otherwise.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        static HashSet<(Object, Object)> contacts = new HashSet<(Object, Object)>();
        static HashSet<(Object, Object)> contacts2D = new HashSet<(Object, Object)>();

        internal static void Reset()
        {
            contacts.Clear();
            contacts2D.Clear();
        }

        internal static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

        /// <summary>Moves the bodies, then sends the messages of the pairs that start to overlap.</summary>
        internal static void Step(float dt)
        {
            var colliders = new List<(Collider c, Box box, bool body)>();
            var colliders2D = new List<(Collider2D c, Box box, bool body)>();
            foreach (Component c in Engine.Components)
            {
                if (!Live(c))
                    continue;
                if (c is Rigidbody rb && !rb.isKinematic)
                {
                    if (rb.useGravity)
                        rb.velocity += gravity * dt;
                    rb.transform.position += rb.velocity * dt;
                }
                else if (c is Rigidbody2D rb2 && !rb2.isKinematic)
                {
                    rb2.velocity += new Vector2(0, -9.81f * rb2.gravityScale * dt);
                    rb2.position += rb2.velocity * dt;
                    rb2.transform.Rotate(0, 0, rb2.angularVelocity * dt);
                }
            }
            foreach (Component c in Engine.Components)
            {
                if (c is Collider col && col.enabled && Live(col))
                    colliders.Add((col, col.Bounds, col.GetComponentInParent<Rigidbody>() != null));
                else if (c is Collider2D col2 && col2.enabled && Live(col2))
                    colliders2D.Add((col2, col2.Bounds, col2.GetComponentInParent<Rigidbody2D>() != null));
            }
            contacts = Contacts(colliders, contacts, "", c => c.enabled, c => c.isTrigger, c => new Collision(c));
            contacts2D = Contacts(colliders2D, contacts2D, "2D", c => c.enabled, c => c.isTrigger, c => new Collision2D(c));
        }

        /// <summary>Pairs that overlap, at least one side with a body on it or above it; new ones are sent.</summary>
        static HashSet<(Object, Object)> Contacts<T>(List<(T c, Box box, bool body)> colliders, HashSet<(Object, Object)> previous,
            string suffix, Func<T, bool> enabled, Func<T, bool> trigger, Func<T, object> collision) where T : Component
        {
            var current = new HashSet<(Object, Object)>();
            var started = new List<(T, T)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    // A kinematic Rigidbody counts as a body here, so a kinematic body meeting a
                    // collider with no body, neither being a trigger, still sends
                    // OnCollisionEnter, where Unity sends collision messages only when one side
                    // has a non-kinematic Rigidbody.
                    if (!colliders[i].body && !colliders[j].body)
                        continue;
                    if (!colliders[i].box.Overlaps(colliders[j].box, suffix == "2D"))
                        continue;
                    var key = ((Object)colliders[i].c, (Object)colliders[j].c);
                    current.Add(key);
                    if (!previous.Contains(key))
                        started.Add((colliders[i].c, colliders[j].c));
                }
            }
            // Only Enter messages come out of this stub; Unity also sends the Stay and Exit
            // messages of triggers and collisions.
            foreach (var (a, b) in started)
            {
                if (!enabled(a) || !enabled(b) || !Live(a) || !Live(b))
                    continue;
                // Both sides get OnTriggerEnter(other) when either is a trigger, else OnCollisionEnter.
                bool isTrigger = trigger(a) || trigger(b);
                string message = (isTrigger ? "OnTriggerEnter" : "OnCollisionEnter") + suffix;
                Engine.SendToObject(a.gameObject, message, isTrigger ? b : collision(b));
                Engine.SendToObject(b.gameObject, message, isTrigger ? a : collision(a));
            }
            return current;
        }

        /// <summary>The nearest collider box that the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            bool found = false;
            foreach (Component c in Engine.Components)
            {
                if (!(c is Collider col) || !col.enabled || !Live(col))
                    continue;
                if (Slab(ray, col.Bounds, out float t) && t <= best)
                {
                    best = t;
                    found = true;
                    hitInfo = new RaycastHit { collider = col };
                }
            }
            return found;
        }

        static bool Slab(Ray ray, Box box, out float t)
        {
            float near = 0f, far = float.PositiveInfinity;
            t = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
                float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
                float lo = axis == 0 ? box.min.x : axis == 1 ? box.min.y : box.min.z;
                float hi = axis == 0 ? box.max.x : axis == 1 ? box.max.y : box.max.z;
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                        return false;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            // A ray that starts inside a box gives a hit at distance 0 here, where Unity's Raycast
            // does not detect a collider that contains the ray's origin.
            t = near;
            return true;
        }

        /// <summary>The colliders whose box meets the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var found = new List<Collider>();
            foreach (Component c in Engine.Components)
                if (c is Collider col && col.enabled && Live(col) && col.Bounds.SqrDistance(position, false) <= radius * radius)
                    found.Add(col);
            return found.ToArray();
        }
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Box Bounds => Box.Around(transform, offset, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Box Bounds => Box.Around(transform, offset, (Vector3)(size * 0.5f));
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Box Bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                Vector3 c = transform.TransformPoint(offset), e = new Vector3(r, r, 0);
                return new Box { min = c - e, max = c + e };
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public float gravityScale = 1f;
        public RigidbodyInterpolation2D interpolation;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        internal Collision2D(Collider2D other) { collider = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>The colliders that the circle at origin overlaps; both callers cast distance 0, so
        /// the circle is not swept.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            var found = new List<RaycastHit2D>();
            foreach (Component c in Engine.Components)
                if (c is Collider2D col && col.enabled && Physics.Live(col) && col.Bounds.SqrDistance(origin, true) <= radius * radius)
                    found.Add(new RaycastHit2D { collider = col });
            return found.ToArray();
        }
    }
}
