// Stand-in for UnityEngine's Terrain, TerrainData and TerrainCollider: the heightmap is kept and sampled; the collider is the height surface (the engine cannot be had here).
namespace UnityEngine
{
    public class TerrainData : Object
    {
        float[,] heights = new float[33, 33];
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
        /// <summary>
        /// Setting the resolution replaces the grid with a flat one of exactly that size. Unity
        /// clamps and rounds the value to a power of two plus one.
        /// </summary>
        public int heightmapResolution { get { return heights.GetLength(0); } set { heights = new float[value, value]; } }
        // Height in world units over the terrain's base at the given 0..1 position, between the four nearest samples.
        public float GetInterpolatedHeight(float u, float v)
        {
            int last = heights.GetLength(0) - 1;
            float fx = Mathf.Clamp01(u) * last, fy = Mathf.Clamp01(v) * last;
            int x = Mathf.Min((int)fx, last - 1), y = Mathf.Min((int)fy, last - 1);
            float tx = fx - x, ty = fy - y;
            float h = Mathf.Lerp(Mathf.Lerp(heights[y, x], heights[y, x + 1], tx), Mathf.Lerp(heights[y + 1, x], heights[y + 1, x + 1], tx), ty);
            return h * size.y;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;
        public Terrain leftNeighbor { get; private set; }
        public Terrain topNeighbor { get; private set; }
        public Terrain rightNeighbor { get; private set; }
        public Terrain bottomNeighbor { get; private set; }
        public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom) { leftNeighbor = left; topNeighbor = top; rightNeighbor = right; bottomNeighbor = bottom; }
        internal static float Height(TerrainData data, Transform t, Vector3 p)
        {
            Vector3 l = p - t.position;
            return data == null ? 0f : data.GetInterpolatedHeight(l.x / data.size.x, l.z / data.size.z);
        }
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData;
        public override Bounds bounds
        {
            get { Vector3 s = terrainData == null ? Vector3.zero : terrainData.size; return new Bounds(transform.position + s * 0.5f, s); }
        }
        float Surface(Vector3 p) { return transform.position.y + Terrain.Height(terrainData, transform, p); }
        // Steps along the ray inside the box until it goes below the surface, then halves the step to the crossing.
        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            normal = Vector3.up; distance = 0f;
            if (terrainData == null || !base.Cast(ray, out distance, out _)) return false;
            Bounds b = bounds;
            float t = Mathf.Max(distance, 0f), end = t + b.size.magnitude, step = Mathf.Max(terrainData.size.x / Mathf.Max(terrainData.heightmapResolution - 1, 1) * 0.5f, 0.1f);
            if (ray.GetPoint(t).y <= Surface(ray.GetPoint(t))) { distance = t; return true; }
            for (float next = t + step; t < end; t = next, next += step)
            {
                Vector3 q = ray.GetPoint(next);
                if (q.x < b.min.x || q.x > b.max.x || q.z < b.min.z || q.z > b.max.z) break;
                if (q.y > Surface(q)) continue;
                float lo = t, hi = next;
                for (int i = 0; i < 12; i++) { float mid = (lo + hi) * 0.5f; Vector3 m = ray.GetPoint(mid); if (m.y > Surface(m)) lo = mid; else hi = mid; }
                distance = hi;
                Vector3 at = ray.GetPoint(hi);
                float dx = Surface(at + Vector3.right) - Surface(at - Vector3.right), dz = Surface(at + Vector3.forward) - Surface(at - Vector3.forward);
                normal = new Vector3(-dx, 2f, -dz).normalized;
                return true;
            }
            return false;
        }
        internal override bool Overlaps(Collider other) { Bounds o = other.bounds; return terrainData != null && o.min.y <= Surface(o.center); }
    }
}
