// Stand-ins for UnityEngine's joints: a fixed joint carries its body with the connected one, a spring joint pulls the bodies together past maxDistance (the engine cannot be had here).
namespace UnityEngine
{
    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor;
        Rigidbody bound;
        bool held;
        internal Rigidbody Body { get { return GetComponent<Rigidbody>(); } }
        // True when the joint takes hold: at its first step, and again when given another body.
        internal bool Takes() { if (held && ReferenceEquals(bound, connectedBody)) return false; bound = connectedBody; held = true; return true; }
    }

    public class FixedJoint : Joint
    {
        Vector3 relPos;
        Quaternion relRot;
        internal void Step()
        {
            Rigidbody rb = Body;
            if (rb == null) return;
            Vector3 at = connectedBody != null ? connectedBody.position : Vector3.zero;
            Quaternion turn = connectedBody != null ? connectedBody.rotation : Quaternion.identity;
            if (Takes()) { relPos = Quaternion.Inverse(turn) * (rb.position - at); relRot = Quaternion.Inverse(turn) * rb.rotation; }
            // The body is set straight to its held pose each step, so unlike Unity's fixed joint
            // it never lags or breaks.
            rb.position = at + turn * relPos;
            rb.rotation = turn * relRot;
            rb.velocity = connectedBody != null ? connectedBody.GetPointVelocity(rb.position) : Vector3.zero;
            rb.angularVelocity = connectedBody != null ? connectedBody.angularVelocity : Vector3.zero;
        }
    }

    public class SpringJoint : Joint
    {
        public float spring = 2f, damper = 0.2f, maxDistance;
        Vector3 connectedAnchor;
        internal void Step()
        {
            Rigidbody rb = Body;
            if (rb == null) return;
            Vector3 a = rb.transform.TransformPoint(anchor);
            if (Takes()) connectedAnchor = connectedBody != null ? connectedBody.transform.InverseTransformPoint(a) : a;
            Vector3 b = connectedBody != null ? connectedBody.transform.TransformPoint(connectedAnchor) : connectedAnchor, d = b - a;
            float dist = d.magnitude;
            // Only stretch past maxDistance brings a force, while Unity's spring joint also acts
            // below minDistance.
            if (dist <= maxDistance || dist < 1e-5f) return;
            Vector3 dir = d / dist;
            float stretchSpeed = Vector3.Dot((connectedBody != null ? connectedBody.GetPointVelocity(b) : Vector3.zero) - rb.GetPointVelocity(a), dir);
            Vector3 f = dir * (spring * (dist - maxDistance) + damper * stretchSpeed);
            rb.AddForceAtPosition(f, a);
            if (connectedBody != null) connectedBody.AddForceAtPosition(-f, b);
        }
    }
}
