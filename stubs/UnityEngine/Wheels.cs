// Stand-in for UnityEngine.WheelCollider: a ray of the suspension finds the ground; spring, damper, tyre grip, brake and motor act on the attached Rigidbody each fixed step (the engine cannot be had here).
namespace UnityEngine
{
    public struct WheelHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle;
        bool grounded;
        WheelHit hit;

        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f); } }
        public bool GetGroundHit(out WheelHit wheelHit) { wheelHit = hit; return grounded; }

        // The suspension is sized to the body: at rest each wheel carries its share of the weight at half travel.
        // Every push is held below what the body's share (mass over 1 + lever squared) can take in a step, so it stays steady.
        internal void Step(float dt)
        {
            grounded = false;
            Rigidbody rb = attachedRigidbody;
            if (!enabled || rb == null || rb.isKinematic) return;
            Vector3 up = transform.up, top = transform.TransformPoint(center);
            float reach = suspensionDistance + radius;
            if (!Physics.Cast(new Ray(top, -up), out RaycastHit h, reach, Physics.DefaultRaycastLayers, rb)) return;
            grounded = true;
            int wheels = 0;
            foreach (WheelCollider w in rb.GetComponentsInChildren<WheelCollider>()) if (w.enabled) wheels++;
            float share = rb.mass / Mathf.Max(wheels, 1), travel = Mathf.Max(suspensionDistance, 0.01f);
            Vector3 p = h.point, n = h.normal, v = rb.GetPointVelocity(p);
            float lever = (p - rb.worldCenterOfMass).sqrMagnitude, m = share / (1f + lever);
            float k = Mathf.Min(share * -Physics.gravity.y * 2f / travel, m / (dt * dt)), c = Mathf.Min(2f * Mathf.Sqrt(k * share) * 0.6f, 0.5f * m / dt);
            float compression = Mathf.Min(reach - h.distance, travel), vn = Vector3.Dot(v, n);
            float load = Mathf.Max(0f, k * compression - c * vn);
            if (h.distance < radius)
            {
                rb.transform.position += n * ((radius - h.distance) / Mathf.Max(wheels, 1));
                if (vn < 0f) rb.velocity -= n * vn;
            }
            Vector3 fwd = Vector3.ProjectOnPlane(Quaternion.AngleAxis(steerAngle, up) * transform.forward, n).normalized, side = Vector3.Cross(n, fwd);
            float vf = Vector3.Dot(v, fwd), vs = Vector3.Dot(v, side);
            float drive = motorTorque / radius - Mathf.Sign(vf) * Mathf.Min(brakeTorque / radius + 0.015f * load, Mathf.Abs(vf) * 0.5f * m / dt);
            Vector3 tyre = Vector3.ClampMagnitude(fwd * drive - side * (vs * 0.5f * m / dt), load);
            rb.AddForceAtPosition(n * load + tyre, p);
            hit = new WheelHit { collider = h.collider, point = p };
        }
    }
}
