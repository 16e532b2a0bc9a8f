// Stand-in for Unity's physics (colliders, Rigidbody, CharacterController, Physics queries): a plain engine of axis-aligned boxes, with trigger and collision messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal struct Box
    {
        public Vector3 min, max;

        public Box(Vector3 center, Vector3 half) { min = center - half; max = center + half; }

        public Vector3 center => (min + max) * 0.5f;
        public Box Expand(Vector3 half) => new Box { min = min - half, max = max + half };
        public bool Overlaps(Box o, float eps) =>
            min.x < o.max.x + eps && max.x > o.min.x - eps &&
            min.y < o.max.y + eps && max.y > o.min.y - eps &&
            min.z < o.max.z + eps && max.z > o.min.z - eps;
        public Vector3 Closest(Vector3 p) => new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));

        // The shortest way out of an overlapped box: its axis and the signed distance along it.
        public (int axis, float depth) Out(Box o)
        {
            int axis = 0;
            float best = float.MaxValue, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float up = o.max[i] - min[i], down = max[i] - o.min[i];
                if (up < best) { best = up; axis = i; sign = 1; }
                if (down < best) { best = down; axis = i; sign = -1; }
            }
            return (axis, best * sign);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live => enabled && !m_Destroyed && gameObject.activeInHierarchy;

        internal virtual Box WorldBox() => new Box(transform.position, Rotated(Abs(transform.lossyScale) * 0.5f));

        internal Box BoxOf(Vector3 center, Vector3 size) =>
            new Box(transform.TransformPoint(center), Rotated(Vector3.Scale(Abs(transform.lossyScale), size) * 0.5f));

        // Extents of the rotated box, as an axis-aligned box that holds it.
        internal Vector3 Rotated(Vector3 h)
        {
            var r = transform.rotation;
            return Abs(r * Vector3.right) * h.x + Abs(r * Vector3.up) * h.y + Abs(r * Vector3.forward) * h.z;
        }

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        internal bool IsPartOf(Transform root)
        {
            for (var t = transform; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }
    }

    /// <summary>
    /// Holds no friction or bounce values: every solid contact uses the fixed friction in PushApart
    /// whatever material is set, unlike Unity's PhysicMaterial.
    /// </summary>
    public class PhysicMaterial : Object
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Box WorldBox() => BoxOf(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Treated as the cube around the sphere, so its corners touch things a Unity sphere would
        /// miss.
        /// </summary>
        internal override Box WorldBox()
        {
            var s = Abs(transform.lossyScale);
            float r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
            return new Box(transform.TransformPoint(center), new Vector3(r, r, r));
        }
    }

    // No mesh data is held: the collider is the unit cube of its transform.
    public class MeshCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        // An upright capsule, held as the box around it.
        internal override Box WorldBox() => BoxOf(center, new Vector3(radius * 2f, Math.Max(height, radius * 2f), radius * 2f));
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool isGrounded { get; private set; }

        // The controller stays upright: its box ignores the rotation.
        internal override Box WorldBox()
        {
            var s = Abs(transform.lossyScale);
            return new Box(transform.position + Vector3.Scale(s, center),
                new Vector3(radius * s.x, Math.Max(height * 0.5f, radius) * s.y, radius * s.z));
        }

        // Steps out of the solid colliders it overlaps, the shortest way, as Unity's controller does;
        // then moves along y, then x, then z, stopping each at the first solid collider in the way.
        public void Move(Vector3 motion)
        {
            // Has no step offset, slope limit or skin width, so a ledge of any height stops it,
            // and it sends no OnControllerColliderHit, unlike Unity's controller.
            var box = WorldBox();
            var solids = new List<Box>();
            foreach (var c in Physics.Colliders())
                if (!c.isTrigger && !c.IsPartOf(transform) && Physics.Collide(this, c)) solids.Add(c.WorldBox());
            bool below = false;
            var moved = Vector3.zero;
            foreach (var o in solids)
            {
                if (!box.Overlaps(o, 0f)) continue;
                var (axis, depth) = box.Out(o);
                box.min[axis] += depth;
                box.max[axis] += depth;
                moved[axis] += depth;
            }
            foreach (int a in new[] { 1, 0, 2 })
            {
                float d = motion[a], allowed = d;
                if (d == 0f) continue;
                foreach (var o in solids)
                {
                    if (!Across(box, o, a)) continue;
                    if (d > 0 && o.min[a] >= box.max[a] - 1e-4f) allowed = Math.Min(allowed, o.min[a] - box.max[a]);
                    if (d < 0 && o.max[a] <= box.min[a] + 1e-4f) allowed = Math.Max(allowed, o.max[a] - box.min[a]);
                }
                allowed = d > 0 ? Math.Max(allowed, 0f) : Math.Min(allowed, 0f);
                if (a == 1 && d < 0 && allowed > d) below = true;
                box.min[a] += allowed;
                box.max[a] += allowed;
                moved[a] += allowed;
            }
            transform.position += moved;
            isGrounded = below;
        }

        static bool Across(Box b, Box o, int axis)
        {
            for (int i = 0; i < 3; i++)
                if (i != axis && !(b.min[i] < o.max[i] - 1e-4f && b.max[i] > o.min[i] + 1e-4f)) return false;
            return true;
        }
    }

    // Holds its body in place until a break force of zero or less lets it go; the joint is then removed, as a broken joint is.
    public class FixedJoint : Component
    {
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126,
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        internal Vector3 m_PendingForce, m_PendingImpulse;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        // Forces reach the velocity at the next physics step.
        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        /// <summary>
        /// Changes angularVelocity at once and divides by mass rather than an inertia tensor,
        /// unlike Unity, which applies torque at the next physics step.
        /// </summary>
        public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: m_PendingForce += force; break;
                case ForceMode.Acceleration: m_PendingForce += force * mass; break;
                case ForceMode.Impulse: m_PendingImpulse += force; break;
                default: m_PendingImpulse += force * mass; break;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (dist > explosionRadius) return;
            var dir = dist > 1e-5f ? d / dist : Vector3.up;
            m_PendingForce += dir * explosionForce * (1f - dist / explosionRadius);
        }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
    }

    /// <summary>
    /// Carries only the other collider, with none of the contacts, impulse or relative velocity
    /// that Unity's Collision has.
    /// </summary>
    public class Collision
    {
        readonly Collider m_Other;

        internal Collision(Collider other) { m_Other = other; }

        public GameObject gameObject => m_Other.gameObject;
        public Collider collider => m_Other;
        public Transform transform => m_Other.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static readonly HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();

        // The project's layer collision matrix.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) s_IgnoredLayers.Add(key); else s_IgnoredLayers.Remove(key);
        }

        internal static bool Collide(Collider a, Collider b)
        {
            int la = a.gameObject.layer, lb = b.gameObject.layer;
            return !s_IgnoredLayers.Contains((Math.Min(la, lb), Math.Max(la, lb)));
        }

        static HashSet<(Collider, Collider, bool)> s_Contacts = new HashSet<(Collider, Collider, bool)>();

        internal static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var go in World.GameObjects())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_Components)
                    if (c is Collider col && col.Live) list.Add(col);
            }
            return list;
        }

        // ---- queries: rays and swept boxes against the colliders' boxes ----

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, float half, int layerMask, bool all) =>
            Cast(origin, direction, maxDistance, new Vector3(half, half, half), layerMask, all);

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, Vector3 h, int layerMask, bool all, bool triggers = true)
        {
            var hits = new List<RaycastHit>();
            var dir = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
                var box = c.WorldBox();
                var ex = box.Expand(h);
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                var normal = -dir;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-9f)
                    {
                        if (origin[i] < ex.min[i] || origin[i] > ex.max[i]) miss = true;
                        continue;
                    }
                    float t1 = (ex.min[i] - origin[i]) / dir[i], t2 = (ex.max[i] - origin[i]) / dir[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin)
                    {
                        tmin = t1;
                        normal = Vector3.zero;
                        normal[i] = dir[i] > 0 ? -1f : 1f;
                    }
                    tmax = Math.Min(tmax, t2);
                }
                if (miss || tmax < Math.Max(tmin, 0f) || tmin > maxDistance) continue;
                if (tmin < -1e-5f)
                {
                    // Colliders the cast starts inside: only the All forms report them, at distance 0.
                    if (all) hits.Add(new RaycastHit { m_Collider = c, point = Vector3.zero, normal = -dir, distance = 0f });
                    continue;
                }
                float t = Math.Max(tmin, 0f);
                hits.Add(new RaycastHit { m_Collider = c, point = box.Closest(origin + dir * t), normal = normal, distance = t });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        static bool First(List<RaycastHit> hits, out RaycastHit hit)
        {
            hit = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            First(Cast(origin, direction, maxDistance, 0f, layerMask, false), out hitInfo);

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            SphereCast(origin, radius, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        /// <summary>
        /// The sphere is swept as a cube of half-size radius, so it reaches corners sooner than
        /// Unity's sphere would.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            First(Cast(origin, direction, maxDistance, radius, layerMask, false), out hitInfo);

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance) =>
            SphereCastAll(origin, radius, direction, maxDistance, DefaultRaycastLayers);
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, direction, maxDistance, radius, layerMask, true).ToArray();
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance, int layerMask) =>
            Cast(ray.origin, ray.direction, maxDistance, radius, layerMask, true).ToArray();

        /// <summary>
        /// The orientation is ignored here as well: the box keeps its axes.
        /// </summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance, int layerMask) =>
            First(Cast(center, direction, maxDistance, Collider.Abs(halfExtents), layerMask, false), out hitInfo);
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance) =>
            BoxCastAll(center, halfExtents, direction, orientation, maxDistance, DefaultRaycastLayers);
        // The box keeps its axes: the orientation is not turned.
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction, Quaternion orientation, float maxDistance, int layerMask) =>
            Cast(center, direction, maxDistance, Collider.Abs(halfExtents), layerMask, true).ToArray();

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            First(Cast(start, end - start, (end - start).magnitude, 0f, layerMask, false), out hitInfo);

        // The highest solid surface within range above or below the point (the navigation mesh's stand-in);
        // with none, the infinite point of an invalid navigation result.
        internal static Vector3 Surface(Vector3 point, float range)
        {
            var hits = Cast(point + Vector3.up * range, Vector3.down, range * 2f, Vector3.zero, DefaultRaycastLayers, false, false);
            return hits.Count > 0 ? hits[0].point : new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            // The sphere is tested as the cube around it, so points near the cube's corners count,
            // unlike Unity.
            var probe = new Box(position, new Vector3(radius, radius, radius));
            foreach (var c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && probe.Overlaps(c.WorldBox(), 0f)) return true;
            return false;
        }

        // ---- the step: rigidbodies, push-apart, trigger and collision messages ----

        internal static void Reset() => s_Contacts.Clear();

        internal static void Simulate(float dt)
        {
            var colliders = Colliders();
            foreach (var go in World.GameObjects())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                var rb = go.GetComponent<Rigidbody>();
                if (rb == null) continue;
                var force = rb.m_PendingForce;
                var impulse = rb.m_PendingImpulse;
                rb.m_PendingForce = rb.m_PendingImpulse = Vector3.zero;
                var joint = go.GetComponent<FixedJoint>();
                if (joint != null && joint.breakForce <= 0f) World.DestroyNow(joint);
                else if (joint != null) continue;
                if (rb.isKinematic) continue;
                var v = rb.velocity;
                if (rb.useGravity) v += gravity * dt;
                v += force / rb.mass * dt + impulse / rb.mass;
                var c = rb.constraints;
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                rb.transform.position += v * dt;
                var w = rb.angularVelocity;
                // Rotation is stopped only when all three rotation flags are set; one or two alone
                // are ignored, unlike Unity, which freezes each axis on its own.
                if ((c & RigidbodyConstraints.FreezeRotation) != RigidbodyConstraints.FreezeRotation && w.sqrMagnitude > 1e-8f)
                    rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * Mathf.Rad2Deg * dt, w) * rb.transform.rotation;
                rb.velocity = PushApart(rb, colliders, v);
            }
            SendContacts(colliders);
        }

        // Pushes the body out of each solid collider along the shortest axis and stops the velocity into it;
        // friction (Unity's default 0.6) takes up to 0.6 of that stopped speed off the sliding speed.
        static Vector3 PushApart(Rigidbody rb, List<Collider> colliders, Vector3 v)
        {
            foreach (var own in colliders)
            {
                if (own.isTrigger || own.attachedRigidbody != rb) continue;
                foreach (var other in colliders)
                {
                    if (other.isTrigger || other.attachedRigidbody == rb || !Collide(own, other)) continue;
                    var a = own.WorldBox();
                    var b = other.WorldBox();
                    if (!a.Overlaps(b, 0f)) continue;
                    var (axis, depth) = a.Out(b);
                    float sign = Math.Sign(depth);
                    var push = Vector3.zero;
                    push[axis] = depth;
                    // Two dynamic bodies share the way out by their masses, so a body moved by its transform pushes the other;
                    // a body its joint holds stays.
                    var body = other.attachedRigidbody;
                    bool dynamic = body != null && !body.isKinematic;
                    float share = dynamic && body.GetComponent<FixedJoint>() == null ? body.mass / (rb.mass + body.mass) : 1f;
                    rb.transform.position += push * share;
                    if (dynamic) body.transform.position -= push * (1f - share);
                    if (v[axis] * sign >= 0) continue;
                    // Against another dynamic body the two share their momentum along the contact; anything else stops it.
                    float after = dynamic ? (rb.mass * v[axis] + body.mass * body.velocity[axis]) / (rb.mass + body.mass) : 0f;
                    if (dynamic) { var bv = body.velocity; bv[axis] = after; body.velocity = bv; }
                    if (after * sign >= 0) after = 0f;
                    float stopped = Math.Abs(v[axis] - after);
                    v[axis] = after;
                    float slide = v.magnitude;
                    if (slide > 0) v *= Math.Max(0f, slide - 0.6f * stopped) / slide;
                }
            }
            return v;
        }

        static void SendContacts(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider, bool)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    if (a.gameObject == b.gameObject || !Collide(a, b)) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ra == rb) continue;
                    bool aBody = ra != null || a is CharacterController, bBody = rb != null || b is CharacterController;
                    if (!aBody && !bBody) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger)
                    {
                        // A CharacterController counts as a moving body, so its contacts bring
                        // OnCollision messages here, while Unity reports a controller's hits
                        // through OnControllerColliderHit.
                        bool dynamic = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic) || a is CharacterController || b is CharacterController;
                        if (!dynamic) continue;
                    }
                    if (!a.WorldBox().Overlaps(b.WorldBox(), trigger ? 0f : 0.01f)) continue;
                    now.Add(a.m_Id < b.m_Id ? (a, b, trigger) : (b, a, trigger));
                }
            foreach (var p in now) Send(p, s_Contacts.Contains(p) ? "Stay" : "Enter");
            foreach (var p in s_Contacts)
                if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Send(p, "Exit");
            s_Contacts = now;
        }

        static void Send((Collider a, Collider b, bool trigger) p, string phase)
        {
            string msg = (p.trigger ? "OnTrigger" : "OnCollision") + phase;
            Deliver(p.a, msg, p.trigger ? (object)p.b : new Collision(p.b));
            Deliver(p.b, msg, p.trigger ? (object)p.a : new Collision(p.a));
        }

        // Messages reach the collider's object and the object of its Rigidbody, disabled scripts too.
        static void Deliver(Collider self, string msg, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) World.Call(mb, msg, arg);
        }
    }
}
