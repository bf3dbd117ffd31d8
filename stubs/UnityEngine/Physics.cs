// Stand-in for the Unity engine (UnityEngine): physics reduced to what the game reads. Box
// colliders (oriented boxes), Physics.Raycast against them, OnCollisionEnter/Stay and
// OnTriggerEnter/Stay sent while boxes overlap, Rigidbody velocity integrated, and a moving body
// kept out of the solid boxes that do not move. No other response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every collider is handled as an oriented box, and bodies move by velocity alone. Unlike
    /// Unity, bodies here never rotate, and a contact never changes a velocity. Two moving bodies
    /// also pass through each other.
    /// </summary>
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public struct LayerMask
    {
        /// <summary>Layer names: the engine's own, and the project's from 8, set by the host.</summary>
        public static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water";
        }
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public class PhysicMaterial : Object { }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        /// <summary>
        /// The material is never read here, so friction and bounciness have no effect, unlike
        /// Unity.
        /// </summary>
        public PhysicMaterial material;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (r != null) return r;
                }
                return null;
            }
        }
        internal virtual bool Box(out Vector3 center, out Vector3[] axes, out Vector3 half)
        {
            center = transform.position;
            axes = new[] { transform.right, transform.up, transform.forward };
            half = Vector3.zero;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The box in world space: centre, unit axes and half extents.</summary>
        internal override bool Box(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            c = t.TransformPoint(center);
            axes = new[] { t.right, t.up, t.forward };
            half = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is handled as the cube around it, each half side being the radius times the
        /// largest scale axis. Rays and overlaps therefore meet its corners, which Unity's true
        /// sphere does not.
        /// </summary>
        internal override bool Box(out Vector3 c, out Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            c = t.TransformPoint(center);
            axes = new[] { t.right, t.up, t.forward };
            float r = radius * Mathf.Max(Mathf.Abs(t.lossyScale.x), Mathf.Max(Mathf.Abs(t.lossyScale.y), Mathf.Abs(t.lossyScale.z)));
            half = new Vector3(r, r, r);
            return true;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Only velocity, mass, drag, useGravity and isKinematic are ever read. The rotation fields
        /// and centerOfMass do nothing. Setting detectCollisions to false still lets the body
        /// collide, where Unity leaves it out of collisions.
        /// </summary>
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, freezeRotation, detectCollisions = true;
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        /// <summary>
        /// The change lands on velocity at once, where Unity applies added forces during the next
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int DefaultRaycastLayers = ~4;
        const float ContactOffset = 0.02f;
        static readonly HashSet<long> ignored = new HashSet<long>();
        static HashSet<long> touching = new HashSet<long>();

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }
        public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore)
        {
            if (a == null || b == null) return;
            if (ignore) ignored.Add(Key(a, b)); else ignored.Remove(Key(a, b));
        }

        static int collidersAt = -1;
        static List<Collider> colliders = new List<Collider>();

        /// <summary>The colliders of the active objects, kept until the scene changes; each use
        /// skips the disabled ones.</summary>
        static List<Collider> Colliders()
        {
            if (collidersAt != Engine.changed)
            {
                colliders = new List<Collider>();
                foreach (GameObject go in Engine.Live())
                    foreach (Component c in go.components)
                        if (c is Collider && !c.destroyed) colliders.Add((Collider)c);
                collidersAt = Engine.changed;
            }
            return colliders;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) { return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance, DefaultRaycastLayers); }

        /// <summary>The nearest box the ray enters within distance, on a layer of the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = distance;
            bool found = false;
            foreach (Collider col in Colliders())
            {
                if (!col.enabled || col.destroyed || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
                Vector3 c, h;
                Vector3[] axes;
                if (!col.Box(out c, out axes, out h)) continue;
                // A box whose bounding sphere the ray misses is passed over.
                Vector3 toC = c - origin;
                float along = Vector3.Dot(toC, dir), r = h.magnitude;
                if (along < -r || along > best + r || (toC - dir * along).sqrMagnitude > r * r) continue;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                Vector3 normal = Vector3.zero;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float e = Vector3.Dot(axes[i], c - origin), f = Vector3.Dot(axes[i], dir);
                    if (Mathf.Abs(f) < 1e-7f)
                    {
                        if (-e - h[i] > 0 || -e + h[i] < 0) miss = true;
                        continue;
                    }
                    float t1 = (e + h[i]) / f, t2 = (e - h[i]) / f;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; normal = f > 0 ? -axes[i] : axes[i]; }
                    tmax = Mathf.Min(tmax, t2);
                    if (tmin > tmax || tmax < 0) miss = true;
                }
                // A ray starting inside a box does not hit it.
                if (miss || tmin < 0 || tmin > best) continue;
                best = tmin;
                found = true;
                hit = new RaycastHit { point = origin + dir * tmin, normal = normal, distance = tmin, collider = col };
            }
            return found;
        }

        /// <summary>Separating-axis test of two boxes; on overlap gives the axis of least
        /// penetration, pointing from b to a.</summary>
        static bool Overlap(Vector3 ca, Vector3[] aa, Vector3 ha, Vector3 cb, Vector3[] ab, Vector3 hb, out Vector3 normal, out float least)
        {
            normal = Vector3.up;
            least = float.MaxValue;
            float reach = ha.magnitude + hb.magnitude;
            if ((ca - cb).sqrMagnitude > reach * reach) return false;
            List<Vector3> tests = new List<Vector3>(aa);
            tests.AddRange(ab);
            foreach (Vector3 x in aa) foreach (Vector3 y in ab) tests.Add(Vector3.Cross(x, y));
            Vector3 d = ca - cb;
            foreach (Vector3 raw in tests)
            {
                if (raw.sqrMagnitude < 1e-8f) continue;
                Vector3 axis = raw.normalized;
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += ha[i] * Mathf.Abs(Vector3.Dot(aa[i], axis));
                    rb += hb[i] * Mathf.Abs(Vector3.Dot(ab[i], axis));
                }
                float dist = Vector3.Dot(d, axis), pen = ra + rb - Mathf.Abs(dist);
                if (pen < 0) return false;
                if (pen < least) { least = pen; normal = dist >= 0 ? axis : -axis; }
            }
            return true;
        }

        /// <summary>Where a box meets the other: from its centre, as far along the way towards the
        /// other (the axis of least overlap) as the box reaches.</summary>
        static Vector3 Contact(Vector3 c, Vector3[] axes, Vector3 h, Vector3 towards)
        {
            float reach = 0;
            for (int i = 0; i < 3; i++) reach += h[i] * Mathf.Abs(Vector3.Dot(axes[i], towards));
            return c + towards * reach;
        }

        /// <summary>One physics step: moves the rigidbodies, then sends the contact messages for the
        /// pairs of boxes that overlap and have a rigidbody between them.</summary>
        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.Live())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.velocity *= Mathf.Max(0f, 1f - rb.drag * dt);
                go.transform.position += rb.velocity * dt;
            }
            List<Collider> all = Colliders().FindAll(c => c.enabled && !c.destroyed);
            int n = all.Count;
            Vector3[] centers = new Vector3[n], halves = new Vector3[n];
            Vector3[][] axes = new Vector3[n][];
            Rigidbody[] bodies = new Rigidbody[n];
            bool[] boxed = new bool[n];
            for (int i = 0; i < n; i++)
            {
                boxed[i] = all[i].Box(out centers[i], out axes[i], out halves[i]);
                bodies[i] = all[i].attachedRigidbody;
            }
            HashSet<long> now = new HashSet<long>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < n; i++)
            {
                // Kinematic bodies still get collision messages here against boxes without a
                // rigidbody and against each other; Unity sends none for those pairs.
                if (bodies[i] == null || !boxed[i]) continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || !boxed[j] || bodies[j] == bodies[i] || (bodies[j] != null && j < i)) continue;
                    Collider a = all[i], b = all[j];
                    long key = Key(a, b);
                    Vector3 nrm;
                    float depth;
                    if (ignored.Contains(key) || !Overlap(centers[i], axes[i], halves[i], centers[j], axes[j], halves[j], out nrm, out depth)) continue;
                    // A moving body is pushed out of a solid box that does not move, to just inside
                    // it, so that they stay in contact.
                    if (bodies[j] == null && !a.isTrigger && !b.isTrigger && !bodies[i].isKinematic && depth > ContactOffset)
                        bodies[i].transform.position += nrm * (depth - ContactOffset);
                    // The push-out just above is the only response. Velocities are kept, and boxes
                    // that both have rigidbodies are left overlapping, unlike Unity.
                    now.Add(key);
                    bool enter = !touching.Contains(key);
                    if (a.isTrigger || b.isTrigger)
                    {
                        string m = enter ? "OnTriggerEnter" : "OnTriggerStay";
                        messages.Add(() => { Tell(a, m, b); Tell(b, m, a); });
                        continue;
                    }
                    Vector3 va = bodies[i].velocity, vb = bodies[j] != null ? bodies[j].velocity : Vector3.zero;
                    Collision toA = new Collision { collider = b, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = Contact(centers[i], axes[i], halves[i], -nrm), normal = nrm, thisCollider = a, otherCollider = b } } };
                    Collision toB = new Collision { collider = a, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = Contact(centers[j], axes[j], halves[j], nrm), normal = -nrm, thisCollider = b, otherCollider = a } } };
                    string msg = enter ? "OnCollisionEnter" : "OnCollisionStay";
                    messages.Add(() => { Tell(a, msg, toA); Tell(b, msg, toB); });
                }
            }
            // Pairs that stop overlapping simply drop out of the set, so OnCollisionExit and
            // OnTriggerExit are never sent, unlike Unity.
            touching = now;
            foreach (Action m in messages) m();
        }

        /// <summary>Sends a contact message to the collider's object and to its rigidbody's.</summary>
        static void Tell(Collider c, string message, object info)
        {
            if (c.destroyed) return;
            c.gameObject.SendMessage(message, info, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) rb.gameObject.SendMessage(message, info, SendMessageOptions.DontRequireReceiver);
        }
    }
}
