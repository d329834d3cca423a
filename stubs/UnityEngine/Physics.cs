// Stand-in for Unity's physics: Rigidbody, the colliders, Collision, Physics.Raycast, LayerMask and
// Physics2D. Each fixed step moves bodies by their velocity and tests every pair of enabled
// colliders as simple shapes (spheres and boxes, unrotated), sending OnCollisionEnter/Stay/Exit
// when neither is a trigger and one has a Rigidbody, and OnTriggerEnter/Stay/Exit when one is.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints constraints;

        /// <summary>A force over one fixed step, on a body of unit mass.</summary>
        public void AddForce(Vector3 force) => velocity += force * Host.FixedStep;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal Vector3 WorldCenter => transform.position;
        internal virtual float Radius => 0f;
        internal virtual Vector3 HalfSize => new Vector3(Radius, Radius, Radius);
        internal virtual bool IsBox => false;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// The capsule is tested as a sphere of this radius; Unity's CapsuleCollider also has a
        /// height along its axis.
        /// </summary>
        internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override bool IsBox => true;
        internal override Vector3 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2f; } }
    }

    public class Collider2D : Component { }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };

        /// <summary>Unity's built-in layers, then each new name gets the next free layer.</summary>
        public static int NameToLayer(string layerName)
        {
            int i = names.IndexOf(layerName);
            if (i >= 0) return i;
            if (names.Count >= 32) return -1;
            // An unknown name gets the next free layer here; Unity's NameToLayer returns -1 for
            // any name not defined in the project.
            names.Add(layerName);
            return names.Count - 1;
        }

    }

    public static class Physics
    {
        const int AllLayers = ~0;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        internal static IEnumerable<Collider> Colliders() =>
            Host.SceneObjects().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();

        internal static void Forget(Component c) => touching.RemoveWhere(p => p.Item1 == (object)c || p.Item2 == (object)c);

        internal static void Step(float dt)
        {
            foreach (var rb in Host.SceneObjects().SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                // No gravity is added and no contact is resolved, so overlapping bodies pass
                // through each other; Unity applies gravity to a Rigidbody by default and pushes
                // colliding bodies apart.
                rb.transform.position += rb.velocity * dt;
                if (rb.drag > 0) rb.velocity *= Math.Max(0f, 1f - rb.drag * dt);
            }

            var list = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    Collider a = list[i], b = list[j];
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Trigger pairs are tested even when neither collider has a Rigidbody; Unity
                    // sends trigger messages only when at least one of the two has one.
                    if (!trigger && ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    if (Overlap(a, b)) now.Add((a, b));
                }

            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Contact(pair, "Enter");
            foreach (var pair in now.Where(p => touching.Contains(p)).ToList()) Contact(pair, "Stay");
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Contact(pair, "Exit");
            touching.Clear();
            touching.UnionWith(now.Where(p => !p.Item1.destroyed && !p.Item2.destroyed));
        }

        static void Contact((Collider a, Collider b) pair, string phase)
        {
            var (a, b) = pair;
            if (a.destroyed || b.destroyed || a.gameObject.destroyed || b.gameObject.destroyed) return;
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
                return;
            }
            Vector3 va = a.attachedRigidbody?.velocity ?? Vector3.zero, vb = b.attachedRigidbody?.velocity ?? Vector3.zero;
            Send(a, "OnCollision" + phase, new Collision { gameObject = b.gameObject, collider = b, relativeVelocity = vb - va });
            Send(b, "OnCollision" + phase, new Collision { gameObject = a.gameObject, collider = a, relativeVelocity = va - vb });
        }

        static void Send(Collider to, string message, object arg)
        {
            Host.SendToObject(to.gameObject, message, arg);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) Host.SendToObject(rb.gameObject, message, arg);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
            if (!a.IsBox && !b.IsBox) return (ca - cb).magnitude <= a.Radius + b.Radius;
            if (a.IsBox && b.IsBox)
            {
                Vector3 ha = a.HalfSize, hb = b.HalfSize;
                return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
            }
            Collider box = a.IsBox ? a : b, sphere = a.IsBox ? b : a;
            return DistanceToBox(sphere.WorldCenter, box) <= sphere.Radius;
        }

        static float DistanceToBox(Vector3 p, Collider box)
        {
            Vector3 c = box.WorldCenter, h = box.HalfSize;
            float dx = Math.Max(Math.Abs(p.x - c.x) - h.x, 0), dy = Math.Max(Math.Abs(p.y - c.y) - h.y, 0), dz = Math.Max(Math.Abs(p.z - c.z) - h.z, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>Whether a point lies in the collider or within radius of it (x and y only).</summary>
        internal static bool Contains(Collider c, Vector3 p, float radius)
        {
            p.z = c.WorldCenter.z;
            return (c.IsBox ? DistanceToBox(p, c) : (p - c.WorldCenter).magnitude - c.Radius) <= radius;
        }

        /// <summary>
        /// Tests every layer, including Ignore Raycast; Unity's Raycast without a mask uses
        /// Physics.DefaultRaycastLayers, which excludes it.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Cast(origin, direction, maxDistance, AllLayers, out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, direction, maxDistance, layerMask, out _);

        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                // Triggers are always skipped here; Unity's raycasts hit triggers by default, as
                // Physics.queriesHitTriggers starts true.
                if (c.isTrigger || (layerMask & 1 << c.gameObject.layer) == 0) continue;
                float t = c.IsBox ? RayBox(origin, d, c) : RaySphere(origin, d, c.WorldCenter, c.Radius);
                if (t >= 0 && t <= maxDistance && t < best)
                {
                    best = t;
                    hit = new RaycastHit { collider = c };
                }
            }
            return best != float.MaxValue;
        }

        static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 oc = o - c;
            float b = Vector3.Dot(oc, d), q = oc.sqrMagnitude - r * r;
            if (q <= 0) return -1; // as in Unity, a ray does not hit a collider it starts inside
            float disc = b * b - q;
            if (disc < 0) return -1;
            float t = -b - (float)Math.Sqrt(disc);
            return t >= 0 ? t : -1;
        }

        static float RayBox(Vector3 o, Vector3 d, Collider box)
        {
            Vector3 c = box.WorldCenter, h = box.HalfSize;
            if (Math.Abs(o.x - c.x) <= h.x && Math.Abs(o.y - c.y) <= h.y && Math.Abs(o.z - c.z) <= h.z) return -1;
            float tmin = 0, tmax = float.MaxValue;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { c.x - h.x, c.y - h.y, c.z - h.z }, maxs = { c.x + h.x, c.y + h.y, c.z + h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-8f) { if (os[i] < mins[i] || os[i] > maxs[i]) return -1; continue; }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return -1;
            }
            return tmin;
        }
    }

    public static class Physics2D
    {
        /// <summary>The game has no 2D colliders, so nothing is ever found.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => null;
    }
}
