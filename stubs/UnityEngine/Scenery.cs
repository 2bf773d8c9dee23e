// Stand-ins for UnityEngine's TextMesh, Projector, LOD/LODGroup and ReflectionProbe holders: they keep what is set on them and draw nothing (the engine cannot be had here).
namespace UnityEngine
{
    public class TextMesh : Component { public string text = string.Empty; }
    public class Projector : Behaviour { public Material material; }

    public struct LOD
    {
        public float screenRelativeTransitionHeight;
        public Renderer[] renderers;
        public LOD(float screenRelativeTransitionHeight, Renderer[] renderers) { this.screenRelativeTransitionHeight = screenRelativeTransitionHeight; this.renderers = renderers; }
    }
    public class LODGroup : Component
    {
        LOD[] lods = new LOD[0];
        public float size { get; private set; }
        public void SetLODs(LOD[] value) { lods = (LOD[])value.Clone(); }
        // Size is the largest side of the box holding every renderer of the LODs, in local units.
        public void RecalculateBounds()
        {
            Bounds? b = null;
            foreach (LOD l in lods) foreach (Renderer r in l.renderers) if (r != null) { if (b == null) b = r.bounds; else { Bounds e = b.Value; e.Encapsulate(r.bounds); b = e; } }
            Vector3 s = b?.size ?? Vector3.zero;
            size = Mathf.Max(s.x, Mathf.Max(s.y, s.z));
        }
    }

    public class ReflectionProbe : Behaviour
    {
        int renders;
        public int RenderProbe() { return ++renders; }
    }
}
