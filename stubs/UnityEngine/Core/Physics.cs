// Stand-in for Unity's physics: colliders with world bounds from their transform, Rigidbody (position,
// velocity with gravity once woken, SweepTest), Physics.RaycastAll against collider bounds, Ray,
// RaycastHit, and OnTriggerEnter/Stay/Exit between overlapping colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledValue = true;

        public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parentValue)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (!(rb is null)) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                WorldBox(out Vector3 center, out Vector3 extents);
                return new Bounds(center, extents * 2f);
            }
        }

        internal virtual void WorldBox(out Vector3 center, out Vector3 extents)
        {
            center = transform.position;
            extents = Vector3.zero;
        }

        internal bool Live
        {
            get { return !destroyed && enabledValue && !gameObject.IsPrefab && gameObject.activeInHierarchy; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>
        /// Unity tests the oriented box itself, but here a rotated box is widened to the
        /// axis-aligned world box around it, so raycasts, sweeps and trigger overlaps can hit its
        /// empty corners. For example, a unit cube turned 45° about y spans about 1.41 in x and z
        /// here.
        /// </summary>
        internal override void WorldBox(out Vector3 worldCenter, out Vector3 extents)
        {
            Transform t = transform;
            worldCenter = t.TransformPoint(center);
            Vector3 h = CoreMath.Abs(Vector3.Scale(size * 0.5f, t.lossyScale));
            Quaternion q = t.rotation;
            extents = CoreMath.Abs(q * new Vector3(h.x, 0f, 0f)) + CoreMath.Abs(q * new Vector3(0f, h.y, 0f)) + CoreMath.Abs(q * new Vector3(0f, 0f, h.z));
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// Unity tests the true sphere, but here the sphere is treated as an axis-aligned cube of
        /// half-size radius times the largest lossy scale axis, so a ray passing beside the sphere
        /// near that cube's corner still hits.
        /// </summary>
        internal override void WorldBox(out Vector3 worldCenter, out Vector3 extents)
        {
            worldCenter = transform.TransformPoint(center);
            Vector3 s = CoreMath.Abs(transform.lossyScale);
            float r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
            extents = new Vector3(r, r, r);
        }
    }

    public class Rigidbody : Component
    {
        internal bool awake;
        Vector3 velocityValue;

        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;

        public Vector3 velocity
        {
            get { return velocityValue; }
            set { velocityValue = value; awake = true; }
        }

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        /// <summary>
        /// Sets the position at once, whereas Unity moves the body there during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        public bool SweepTest(Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            List<Collider> own = Engine.colliders.Where(c => c.Live && ReferenceEquals(c.attachedRigidbody, this)).ToList();
            bool found = false;
            foreach (Collider mine in own)
            {
                mine.WorldBox(out Vector3 mc, out Vector3 me);
                foreach (Collider other in Engine.colliders)
                {
                    if (!other.Live || own.Contains(other)) continue;
                    other.WorldBox(out Vector3 oc, out Vector3 oe);
                    if (Physics.Overlap(mc, me, oc, oe)) continue;
                    if (!Physics.Slab(mc, dir, oc, oe + me, out float dist, out Vector3 normal)) continue;
                    if (dist > maxDistance || (found && dist >= hitInfo.distance)) continue;
                    found = true;
                    hitInfo = new RaycastHit(other, mc + dir * dist, normal, dist);
                }
            }
            return found;
        }

        internal void Integrate(float dt)
        {
            // A body here does not fall until its velocity has been assigned, while in Unity a
            // non-kinematic body with gravity falls from the first step. Nothing stops a body at
            // other colliders either, since no collision response is computed.
            if (isKinematic || !awake) return;
            if (useGravity) velocityValue += Physics.gravity * dt;
            transform.position += velocityValue * dt;
        }
    }

    public struct Ray
    {
        Vector3 originValue, directionValue;

        public Ray(Vector3 origin, Vector3 direction)
        {
            originValue = origin;
            directionValue = direction.normalized;
        }

        public Vector3 origin { get { return originValue; } set { originValue = value; } }
        public Vector3 direction { get { return directionValue; } set { directionValue = value.normalized; } }

        public Vector3 GetPoint(float distance) { return originValue + directionValue * distance; }

        public override string ToString() { return "Origin: " + originValue + ", Dir: " + directionValue; }
    }

    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider collider { get; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider?.transform; } }
        public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static readonly Dictionary<(int, int), (Collider a, Collider b)> touching = new Dictionary<(int, int), (Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Engine.colliders.ToArray())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.WorldBox(out Vector3 center, out Vector3 extents);
                if (Slab(ray.origin, ray.direction, center, extents, out float dist, out Vector3 normal) && dist <= maxDistance)
                    hits.Add(new RaycastHit(c, ray.GetPoint(dist), normal, dist));
            }
            return hits.ToArray();
        }

        internal static bool Overlap(Vector3 ac, Vector3 ae, Vector3 bc, Vector3 be)
        {
            return Math.Abs(ac.x - bc.x) <= ae.x + be.x && Math.Abs(ac.y - bc.y) <= ae.y + be.y && Math.Abs(ac.z - bc.z) <= ae.z + be.z;
        }

        // Ray against an axis-aligned box; a ray starting inside the box does not hit it, as in Unity.
        internal static bool Slab(Vector3 origin, Vector3 dir, Vector3 center, Vector3 extents, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            float[] o = { origin.x - center.x, origin.y - center.y, origin.z - center.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] e = { extents.x, extents.y, extents.z };
            if (Math.Abs(o[0]) < e[0] && Math.Abs(o[1]) < e[1] && Math.Abs(o[2]) < e[2]) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (Math.Abs(o[i]) > e[i]) return false;
                    continue;
                }
                float t1 = (-e[i] - o[i]) / d[i], t2 = (e[i] - o[i]) / d[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f || axis < 0) return false;
            distance = tmin;
            float s = d[axis] > 0f ? -1f : 1f;
            normal = new Vector3(axis == 0 ? s : 0f, axis == 1 ? s : 0f, axis == 2 ? s : 0f);
            return true;
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody rb in Engine.bodies.ToArray())
                if (!rb.destroyed && !rb.gameObject.IsPrefab && rb.gameObject.activeInHierarchy) rb.Integrate(dt);
            Triggers();
        }

        static void Triggers()
        {
            var live = Engine.colliders.Where(c => c.Live).ToList();
            var boxes = new Dictionary<Collider, (Vector3 c, Vector3 e, Rigidbody rb)>();
            foreach (Collider c in live)
            {
                c.WorldBox(out Vector3 center, out Vector3 extents);
                boxes[c] = (center, extents, c.attachedRigidbody);
            }
            List<Collider> withBody = live.Where(c => !(boxes[c].rb is null)).ToList();
            var now = new Dictionary<(int, int), (Collider a, Collider b)>();
            foreach (Collider a in withBody)
            {
                foreach (Collider b in live)
                {
                    if (ReferenceEquals(a, b) || (!a.isTrigger && !b.isTrigger)) continue;
                    if (!(boxes[b].rb is null) && a.GetInstanceID() > b.GetInstanceID()) continue;
                    if (ReferenceEquals(boxes[a].rb, boxes[b].rb) || ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (!Overlap(boxes[a].c, boxes[a].e, boxes[b].c, boxes[b].e)) continue;
                    var key = a.GetInstanceID() < b.GetInstanceID() ? (a.GetInstanceID(), b.GetInstanceID()) : (b.GetInstanceID(), a.GetInstanceID());
                    now[key] = (a, b);
                }
            }
            foreach (var pair in touching)
                if (!now.ContainsKey(pair.Key) && pair.Value.a.Live && pair.Value.b.Live) Notify(pair.Value.a, pair.Value.b, "exit");
            foreach (var pair in now)
                Notify(pair.Value.a, pair.Value.b, touching.ContainsKey(pair.Key) ? "stay" : "enter");
            touching.Clear();
            foreach (var pair in now) touching[pair.Key] = pair.Value;
        }

        static void Notify(Collider a, Collider b, string kind)
        {
            Send(a, b, kind);
            Send(b, a, kind);
        }

        static void Send(Collider self, Collider other, string kind)
        {
            if (self.destroyed || !self.gameObject.activeInHierarchy) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (!(rb is null) && !ReferenceEquals(rb.gameObject, self.gameObject)) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.awoken || mb.destroyed) continue;
                    Engine.Messages m = Engine.Messages.Of(mb);
                    Engine.Send(mb, kind == "enter" ? m.OnTriggerEnter : kind == "stay" ? m.OnTriggerStay : m.OnTriggerExit, other);
                }
            }
        }

        internal static void Reset()
        {
            touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
