// Stand-in for UnityEngine's physics: rigid bodies integrate velocity and spin each fixed step; colliders are boxes and spheres in world space (the engine cannot be had here).
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity, centerOfMass;
        public float mass = 1f, drag, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public bool useGravity = true, isKinematic, freezeRotation;
        internal Vector3 force, torque;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }
        /// <summary>
        /// WakeUp and Sleep do nothing, and bodies here never sleep, so every step integrates each
        /// one; Unity lets resting bodies sleep.
        /// </summary>
        public void WakeUp() { }
        public void Sleep() { }

        Vector3 Linear(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Acceleration: return f * mass;
                case ForceMode.Impulse: return f / Time.fixedDeltaTime;
                case ForceMode.VelocityChange: return f * mass / Time.fixedDeltaTime;
            }
            return f;
        }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode) { force += Linear(f, mode); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
        public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
        public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
        public void AddTorque(Vector3 t, ForceMode mode) { torque += Linear(t, mode); }
        public void AddRelativeTorque(Vector3 t) { AddTorque(transform.TransformDirection(t)); }
        public void AddRelativeTorque(Vector3 t, ForceMode mode) { AddTorque(transform.TransformDirection(t), mode); }
        public void AddForceAtPosition(Vector3 f, Vector3 p) { AddForceAtPosition(f, p, ForceMode.Force); }
        public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode mode)
        {
            AddForce(f, mode);
            AddTorque(Vector3.Cross(p - worldCenterOfMass, f), mode);
        }
        public Vector3 GetPointVelocity(Vector3 p) { return velocity + Vector3.Cross(angularVelocity, p - worldCenterOfMass); }

        internal void Integrate(float dt, Collider[] colliders)
        {
            if (isKinematic || Object.IsNull(gameObject) || !gameObject.activeInHierarchy) { force = torque = Vector3.zero; return; }
            Vector3 acc = force / Mathf.Max(mass, 1e-7f) + (useGravity ? Physics.gravity : Vector3.zero);
            velocity = (velocity + acc * dt) * (1f / (1f + drag * dt));
            if (!freezeRotation)
            {
                // Angular acceleration here is torque divided by mass, while Unity divides torque
                // by the body's inertia tensor.
                angularVelocity = (angularVelocity + torque / Mathf.Max(mass, 1e-7f) * dt) * (1f / (1f + angularDrag * dt));
                if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
            force = torque = Vector3.zero;
            // A touching body stops dead, with no bounce, slide or push-back as in Unity's contact
            // solving.
            if (Physics.Touches(this, colliders)) velocity = angularVelocity = Vector3.zero;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude * Mathf.Rad2Deg * dt;
            if (w > 0f && !freezeRotation) transform.rotation = Quaternion.AngleAxis(w, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        // The ray against the collider's world box; the normal is that of the face entered.
        internal virtual bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Bounds b = bounds;
            normal = -ray.direction;
            if (!b.IntersectRay(ray, out distance) || distance < 0f) return false;   // as the engine: no hit on a collider the ray starts inside
            Vector3 q = ray.GetPoint(distance) - b.center, e = b.extents;
            int axis = 0; float best = -1f;
            for (int i = 0; i < 3; i++) { float f = e[i] > 0f ? Mathf.Abs(q[i]) / e[i] : 1f; if (f > best) { best = f; axis = i; } }
            normal = Vector3.zero; normal[axis] = q[axis] >= 0f ? 1f : -1f;
            return true;
        }
        internal virtual bool Overlaps(Collider other) { return bounds.Intersects(other.bounds); }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds { get { return Box(transform, center, size); } }
        // World box of a local box: the box around its eight corners.
        internal static Bounds Box(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            // A turned box becomes the axis-aligned box around its corners, so overlaps and ray
            // hits are coarser than Unity's oriented box.
            for (int i = 0; i < 8; i++) b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
    }
    /// <summary>
    /// Rays are cast against this collider's bounding box, because Cast is not overridden, while
    /// Unity's rays hit the sphere itself.
    /// </summary>
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// Only the x component of lossyScale scales the radius, while Unity scales it by the
        /// largest absolute component of the three.
        /// </summary>
        public override Bounds bounds { get { float r = radius * transform.lossyScale.x * 2f; return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r)); } }
        internal override bool Overlaps(Collider other)
        {
            Bounds b = bounds;
            return other is SphereCollider s ? (s.bounds.center - b.center).magnitude <= b.extents.x + s.bounds.extents.x : other.bounds.SqrDistance(b.center) <= b.extents.x * b.extents.x;
        }
    }
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        /// <summary>
        /// Overlaps and rays use the world box around the mesh bounds and not its triangles, unlike
        /// Unity.
        /// </summary>
        public override Bounds bounds { get { return sharedMesh == null ? base.bounds : BoxCollider.Box(transform, sharedMesh.bounds.center, sharedMesh.bounds.size); } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// This is always the collider's transform, while Unity's RaycastHit.transform gives the
        /// transform of the attached Rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider?.transform; } }
        public Rigidbody rigidbody { get { return collider?.attachedRigidbody; } }
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5;
        // One fixed step: wheel and joint forces, integration, then trigger messages from the new overlaps.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (WheelCollider w in Object.FindObjectsOfType<WheelCollider>()) w.Step(dt);
            foreach (SpringJoint j in Object.FindObjectsOfType<SpringJoint>()) j.Step();
            Collider[] colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled && !(c is WheelCollider)).ToArray();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(dt, colliders);
            foreach (FixedJoint j in Object.FindObjectsOfType<FixedJoint>()) j.Step();
            Contacts.Step();
        }
        // Whether the body's own colliders touch a solid one (not a trigger, of no moving body): a body that ran into one stays there, as a wreck where it hit.
        // The step's enabled colliders (no wheels) are gathered once and handed in.
        internal static bool Touches(Rigidbody rb, Collider[] colliders)
        {
            return colliders.Any(c => c.attachedRigidbody == rb
                && colliders.Any(o => !o.isTrigger && (o.attachedRigidbody == null || o.attachedRigidbody.isKinematic) && c.Overlaps(o) && o.Overlaps(c)));
        }
        public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction), out RaycastHit _, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out RaycastHit _, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray, out RaycastHit _, maxDistance, layerMask); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray, out hitInfo, maxDistance, layerMask, null); }
        // Nearest enabled, non-trigger collider on the ray within the distance and layers, skipping those of the given body and wheels.
        internal static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, Rigidbody skip)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                // Triggers are always skipped here, while Unity's raycasts hit triggers by
                // default.
                if (!c.enabled || c.isTrigger || c is WheelCollider || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (skip != null && c.attachedRigidbody == skip) continue;
                if (c.Cast(ray, out float d, out Vector3 n) && d <= best)
                {
                    best = d; found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = c, normal = n };
                }
            }
            return found;
        }
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value { get; set; }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        /// <summary>
        /// Only the built-in names are known here, so the name of a user-defined layer gives -1,
        /// while Unity gives its index.
        /// </summary>
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(builtIn, layerName); }
    }
}
