// Stand-in for the Unity engine (UnityEngine): plain 2D physics (integration, overlap messages, raycasts), no collision response. Not the real engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force, Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float drag;
        public float gravityScale = 1f;
        public bool simulated = true;
        internal Vector2 force;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    /// <summary>
    /// A rope: while enabled it keeps the connected body within distance of this object, taken
    /// at the moment it was switched on.
    /// </summary>
    public class DistanceJoint2D : Joint2D
    {
        public float distance = 1f;
        bool configured;

        /// <summary>
        /// Only a connected body farther away than distance is pulled back, and only that body
        /// moves while this object stays put; Unity's DistanceJoint2D by default also holds a
        /// closer body out at the distance (unless maxDistanceOnly is set) and acts on both bodies.
        /// </summary>
        internal void Constrain()
        {
            if (!enabled || !connectedBody || !connectedBody.simulated)
            {
                configured = false;
                return;
            }
            Vector2 offset = connectedBody.position - (Vector2)transform.position;
            float length = offset.magnitude;
            if (!configured)
            {
                distance = length;
            }
            configured = true;
            if (length > distance)
            {
                Vector2 normal = offset / length;
                connectedBody.position = (Vector2)transform.position + normal * distance;
                connectedBody.velocity -= normal * Mathf.Max(0, Vector2.Dot(connectedBody.velocity, normal));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts = new ContactPoint2D[0];
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public struct LayerMask
    {
        [SerializeField]
        int m_Mask;

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };
    }

    public static class Physics2D
    {
        sealed class Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public bool circle;
            public Vector2 center;
            public Vector2 half;
            public float radius;
        }

        public static Vector2 gravity = new Vector2(0f, -9.81f);
        static Dictionary<(Collider2D a, Collider2D b), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();
        static readonly bool[,] ignoredLayers = new bool[32, 32];

        internal static void Reset() => contacts.Clear();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) => ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;

        internal static Rigidbody2D BodyOf(Collider2D c) => c.destroyed ? null : c.go.transformRef.Ancestors().SelectMany(t => t.go.components.OfType<Rigidbody2D>()).FirstOrDefault();

        static List<Shape> Shapes()
        {
            var list = new List<Shape>();
            foreach (Collider2D c in EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()))
            {
                Rigidbody2D rb = BodyOf(c);
                if (!c.enabled || !(c is CircleCollider2D || c is BoxCollider2D) || (rb != null && !rb.simulated))
                {
                    continue;
                }
                Transform t = c.go.transformRef;
                Vector3 s = t.lossyScale;
                var shape = new Shape { collider = c, body = rb, center = t.position, circle = c is CircleCollider2D };
                if (c is CircleCollider2D circle)
                {
                    shape.radius = circle.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                }
                else
                {
                    Vector2 size = ((BoxCollider2D)c).size;
                    // Boxes ignore the transform's rotation and have no offset, unlike Unity,
                    // whose BoxCollider2D turns with its object and has an offset.
                    shape.half = new Vector2(Math.Abs(size.x * s.x) / 2f, Math.Abs(size.y * s.y) / 2f);
                }
                list.Add(shape);
            }
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody2D>()).ToArray())
            {
                if (rb.simulated)
                {
                    rb.velocity += gravity * rb.gravityScale * dt + rb.force / rb.mass * dt;
                    rb.velocity *= 1f / (1f + rb.drag * dt);
                    Vector3 p = rb.go.transformRef.position;
                    rb.go.transformRef.position = new Vector3(p.x + rb.velocity.x * dt, p.y + rb.velocity.y * dt, p.z);
                }
                rb.force = Vector2.zero;
            }
            foreach (DistanceJoint2D joint in EngineLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<DistanceJoint2D>()).ToArray())
            {
                joint.Constrain();
            }
            List<Shape> shapes = Shapes();
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var enters = new List<(Shape a, Shape b, bool trigger)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Shape a = shapes[i], b = shapes[j];
                    if ((a.body == null && b.body == null) || ReferenceEquals(a.body, b.body) || ignoredLayers[a.collider.go.layer, b.collider.go.layer] || !Overlap(a, b))
                    {
                        continue;
                    }
                    var key = a.collider.instanceId < b.collider.instanceId ? (a.collider, b.collider) : (b.collider, a.collider);
                    if (contacts.TryGetValue(key, out bool trigger))
                    {
                        now[key] = trigger;
                    }
                    else
                    {
                        now[key] = a.collider.isTrigger || b.collider.isTrigger;
                        enters.Add((a, b, now[key]));
                    }
                }
            }
            Forget(null, now);
            contacts = now;
            foreach (var (a, b, trigger) in enters)
            {
                Send(a.collider, b.collider, trigger, a, b);
                Send(b.collider, a.collider, trigger, b, a);
            }
        }

        internal static void Forget(Predicate<Collider2D> gone, Dictionary<(Collider2D, Collider2D), bool> keep = null)
        {
            var exits = contacts.Where(p => keep != null ? !keep.ContainsKey(p.Key) : gone(p.Key.a) || gone(p.Key.b)).ToList();
            foreach (var exit in exits)
            {
                contacts.Remove(exit.Key);
                Send(exit.Key.a, exit.Key.b, exit.Value, null, null);
                Send(exit.Key.b, exit.Key.a, exit.Value, null, null);
            }
        }

        static void Send(Collider2D own, Collider2D other, bool trigger, Shape ownShape, Shape otherShape)
        {
            if (own.destroyed)
            {
                return;
            }
            Rigidbody2D ownBody = BodyOf(own);
            object arg = other;
            if (!trigger)
            {
                var collision = new Collision2D { collider = other };
                if (ownShape != null)
                {
                    Vector2 point = Closest(otherShape, ownShape.center);
                    point = point == ownShape.center ? (ownShape.center + otherShape.center) / 2f : point;
                    collision.contacts = new[] { new ContactPoint2D { point = point } };
                }
                arg = collision;
            }
            // Only Enter2D and Exit2D messages are sent here; Unity also sends OnCollisionStay2D
            // and OnTriggerStay2D on each step while a contact lasts.
            string message = (trigger ? "OnTrigger" : "OnCollision") + (ownShape != null ? "Enter2D" : "Exit2D");
            var targets = ownBody != null && !ReferenceEquals(ownBody.go, own.go) ? new[] { own.go, ownBody.go } : new[] { own.go };
            foreach (MonoBehaviour mb in targets.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!mb.destroyed)
                {
                    EngineLoop.Call(mb, message, arg, trigger ? typeof(Collider2D) : typeof(Collision2D));
                }
            }
        }

        static Vector2 Closest(Shape s, Vector2 p)
        {
            if (s.circle)
            {
                Vector2 d = p - s.center;
                return d.magnitude <= s.radius ? p : s.center + d.normalized * s.radius;
            }
            return new Vector2(Mathf.Clamp(p.x, s.center.x - s.half.x, s.center.x + s.half.x), Mathf.Clamp(p.y, s.center.y - s.half.y, s.center.y + s.half.y));
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.circle || b.circle)
            {
                Shape c = a.circle ? a : b, other = a.circle ? b : a;
                float r = c.radius + (other.circle ? other.radius : 0f);
                return ((other.circle ? other.center : Closest(other, c.center)) - c.center).sqrMagnitude < r * r;
            }
            return Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y;
        }

        /// <summary>
        /// The default layerMask of -1 takes every layer, while Unity's Raycast defaults to
        /// Physics2D.DefaultRaycastLayers, which leaves out the Ignore Raycast layer; the hit
        /// returned here also has no normal or fraction.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            var best = new RaycastHit2D();
            Vector2 d = direction.normalized;
            foreach (Shape s in d == Vector2.zero ? new List<Shape>() : Shapes())
            {
                if ((layerMask & (1 << s.collider.go.layer)) != 0 && Cast(s, origin, d, out float t) && t <= distance && (best.collider is null || t < best.distance))
                {
                    best = new RaycastHit2D { collider = s.collider, point = origin + d * t, distance = t };
                }
            }
            return best;
        }

        static bool Cast(Shape s, Vector2 o, Vector2 d, out float t)
        {
            t = 0f;
            if (s.circle)
            {
                Vector2 m = o - s.center;
                float b = Vector2.Dot(m, d), c = m.sqrMagnitude - s.radius * s.radius, disc = b * b - c;
                t = c <= 0f ? 0f : -b - (float)Math.Sqrt(Math.Max(disc, 0f));
                return c <= 0f || (disc >= 0f && t >= 0f);
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, ca = axis == 0 ? s.center.x : s.center.y, ha = axis == 0 ? s.half.x : s.half.y;
                if (Math.Abs(da) < 1e-8f)
                {
                    if (Math.Abs(oa - ca) > ha)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (ca - ha - oa) / da, t2 = (ca + ha - oa) / da;
                if (Math.Min(t1, t2) > tMin)
                {
                    tMin = Math.Min(t1, t2);
                }
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMin <= 0f && tMax >= 0f)
            {
                t = 0f;
                return true;
            }
            t = tMin;
            return tMax >= tMin && tMin >= 0f;
        }
    }
}
