/*
 * Builds and edits Unity meshes from vertex lists, and switches mesh renderers on or off across
 * object hierarchies. An instance keeps its own vertices, UVs, triangle indices and optional
 * colours, grows these arrays on each addition, and writes them to a Mesh through BuildMesh. When
 * the instance is bound to a MeshFilter, FromLine sends the result straight to the filter's shared
 * mesh. The static SetTriangles methods empty a Mesh through ResetMesh and then append to it,
 * while AddTriangles appends after the data already there. Overloads that take no triangles get
 * them from a Triangulator run on the points with Vector3.up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MeshHelper {
    /// <summary>
    /// Public, and replaced by a new array through Array.Resize on every addition, so a reference
    /// kept from before an addition no longer sees later vertices.
    /// </summary>
    public Vector3[] vertex;
    private Vector2[] uvs;
    private int[] triangles;
    /// <summary>
    /// Filled only by AddColorForNewVertex; BuildMesh uses it only when its count equals the vertex
    /// count.
    /// </summary>
    private List<Color> colors;

    /// <summary>
    /// Null unless the MeshFilter constructor was used, in which case FromLine writes into its
    /// sharedMesh.
    /// </summary>
    private MeshFilter filter;

    public MeshHelper() {
        vertex = new Vector3[0];
        uvs = new Vector2[0];
        triangles = new int[0];
        colors = new List<Color>();
    }

    // Bound to a filter, each FromLine rebuilds the filter's mesh at once.
    public MeshHelper(ref MeshFilter filter) : this() {
        this.filter = filter;
        // Gives FromLine a mesh to build into when the filter has none yet.
        if(filter.sharedMesh == null) { filter.sharedMesh = new Mesh(); }
    }

    public IEnumerable<Vector3> Vertices { get { return vertex; } }

    /// <summary>
    /// Returns a new list, so changes to it do not reach the helper.
    /// </summary>
    public List<Vector2> UVs { get { return uvs.ToList(); } }

    // A strip of the given width on the ground (x, z) from one point to the other; v counts widths along it.
    public void FromLine(Vector2 from, Vector2 to, float width) {
        // Perpendicular to the line and half the width long; for from (0,0) to (0,4) with width 2
        // it is (1,0).
        Vector2 side = new Vector2(to.y - from.y, from.x - to.x).normalized * (width / 2f);
        // A zero width gives v 0 instead of dividing by zero; in the example v is 4 / 2 = 2.
        float v = width > 0f ? (to - from).magnitude / width : 0f;
        // Corners go in order around the strip with y fixed at 0, here (-1,0,0), (1,0,0), (1,0,4),
        // (-1,0,4).
        List<Vector3> quad = new List<Vector3> { new Vector3(from.x - side.x, 0, from.y - side.y), new Vector3(from.x + side.x, 0, from.y + side.y),
                                                  new Vector3(to.x + side.x, 0, to.y + side.y), new Vector3(to.x - side.x, 0, to.y - side.y) };
        // The strip is appended to the strips already held rather than replacing them; UVs run 0
        // to 1 across and 0 to v along.
        FastAddTriangles(quad, new Vector2[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, v), new Vector2(0, v) });
        if(filter != null) { BuildMesh(filter.sharedMesh); }
    }

    public void AddColorForNewVertex(Color c) {
        // Pads the colour list up to the vertex count with one colour, so calling it after each
        // addition keeps colours aligned with vertices.
        while(vertex.Length > colors.Count) { colors.Add(c); }
    }

    /// <summary>
    /// Appends to the instance arrays; newUvs must hold at least as many entries as newVertexs, and
    /// newTriangles index the new vertices from 0.
    /// </summary>
    public void FastAddTriangles(List<Vector3> newVertexs, int[] newTriangles, Vector2[] newUvs) {
        int vertexLength = vertex.Length; int uvsLength = uvs.Length; int triangleLength = triangles.Length;//缓存 顶点和三角面个数
        Array.Resize(ref vertex, vertexLength + newVertexs.Count()); Array.Resize(ref uvs, uvsLength + newVertexs.Count); Array.Resize(ref triangles, triangles.Length + newTriangles.Length);

        Array.Copy(newVertexs.ToArray(), 0, vertex, vertexLength, newVertexs.Count);
        Array.Copy(newUvs, 0, uvs, uvsLength, newVertexs.Count);

        // Shifts new indices past the existing vertices: with 4 vertices already held, index 0
        // becomes 4.
        for(int i = 0; i < newTriangles.Length; i++) { triangles[triangleLength + i] = (newTriangles[i] + vertexLength); }
    }

    /// <summary>
    /// Gets triangle indices from a Triangulator over the points, then appends them through the
    /// overload above.
    /// </summary>
    public void FastAddTriangles(List<Vector3> vertexs, Vector2[] uvs) {
        Triangulator newTri = new Triangulator();
        newTri.initTriangulator(vertexs, Vector3.up);
        int[] tri = newTri.Triangulate(0);
        FastAddTriangles(vertexs, tri, uvs);
    }

    public void BuildMesh(Mesh mesh) {
        // Replaces the mesh contents with everything the helper has gathered so far.
        ResetMesh(mesh);

        mesh.vertices = vertex;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        if(colors.Count == vertex.Length) { mesh.colors = colors.ToArray(); }

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }

    public static void ResetMesh(Mesh mesh) {
        // Triangles are cleared before vertices so the mesh never holds indices past the end of a
        // shorter vertex array.
        mesh.triangles = new int[0];
        mesh.uv = new Vector2[0];
        mesh.vertices = new Vector3[0];
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }

    /// <summary>
    /// Replaces the mesh data with the given lists as they are; uv should have one entry per
    /// vertex.
    /// </summary>
    public static Mesh SetTriangles(Mesh mesh, List<Vector3> vertexs, int[] triangles, List<Vector2> uv) {
        ResetMesh(mesh);

        mesh.vertices = vertexs.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles;

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Replaces the mesh data, with UVs projected from x and z and scaled by TextureSize.
    /// </summary>
    public static Mesh SetTriangles(Mesh mesh, List<Vector3> vertexs, int[] triangles, float TextureSize) {
        ResetMesh(mesh);
        return AddTriangles(mesh, vertexs, triangles, TextureSize);
    }

    public static Mesh SetTriangles(Mesh mesh, List<Vector3> vertexs, float TextureSize) {
        ResetMesh(mesh);

        Triangulator newTri = new Triangulator();
        newTri.initTriangulator(vertexs, Vector3.up);
        int[] tri = newTri.Triangulate(0);

        return AddTriangles(mesh, vertexs, tri, TextureSize);
    }

    public static Mesh SetTriangles(Mesh mesh, List<Vector3> vertexs, Vector2[] uvs) {
        ResetMesh(mesh);

        Triangulator newTri = new Triangulator();
        newTri.initTriangulator(vertexs, Vector3.up);
        int[] tri = newTri.Triangulate(0);

        return AddTriangles(mesh, vertexs, tri, uvs);
    }

    /// <summary>
    /// Copies the existing data into larger arrays, then adds the new data after it, offsetting new
    /// indices by the old vertex count.
    /// </summary>
    public static Mesh AddTriangles(Mesh mesh, List<Vector3> newVertexs, int[] newTriangles, Vector2[] newUvs) {

        Vector3[] vertex = new Vector3[mesh.vertexCount + newVertexs.Count];
        Vector2[] uvs = new Vector2[mesh.vertexCount + newVertexs.Count];
        int[] triangles = new int[mesh.triangles.Length + newTriangles.Length];

        Array.Copy(mesh.vertices, vertex, mesh.vertexCount);
        Array.Copy(mesh.uv, uvs, mesh.vertexCount);
        Array.Copy(mesh.triangles, triangles, mesh.triangles.Length);

        Array.Copy(newVertexs.ToArray(), 0, vertex, mesh.vertexCount, newVertexs.Count);
        Array.Copy(newUvs, 0, uvs, mesh.vertexCount, newVertexs.Count);

        for(int i = 0; i < newTriangles.Length; i++)
        {
            triangles[mesh.triangles.Length + i] = newTriangles[i] + mesh.vertexCount;
        }

        mesh.vertices = vertex;
        mesh.uv = uvs;
        mesh.triangles = triangles;

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Appends like the UV-array overload, but recomputes UVs for every vertex, the old ones
    /// included, as x and z divided by TextureSize: with TextureSize 2, a vertex at (4,0,6) gets UV
    /// (2,3).
    /// </summary>
    public static Mesh AddTriangles(Mesh mesh, List<Vector3> vertexs, int[] triangles, float TextureSize) {

        Vector3[] vertex = new Vector3[mesh.vertexCount + vertexs.Count];
        Vector2[] uvs = new Vector2[mesh.vertexCount + vertexs.Count];

        for(int i = 0; i < mesh.vertexCount; i++) {
            vertex[i] = mesh.vertices[i];
        }
        for(int i = 0; i < vertexs.Count; i++) {
            vertex[i + mesh.vertexCount] = vertexs[i];
        }

        for(int i = 0; i < uvs.Length; i++) {
            uvs[i] = new Vector2(vertex[i].x / TextureSize, vertex[i].z / TextureSize);
        }

        int ortriCount = mesh.triangles.Length;
        int[] newTriangles = new int[mesh.triangles.Length + triangles.Length];

        for(int i = 0; i < ortriCount; i++) {
            newTriangles[i] = mesh.triangles[i];
        }
        for(int i = 0; i < triangles.Length; i++) {
            newTriangles[ortriCount + i] = triangles[i] + mesh.vertexCount;
        }

        mesh.vertices = vertex;
        mesh.uv = uvs;
        mesh.triangles = newTriangles;

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return mesh;
    }

    public static Mesh AddTriangles(Mesh mesh, List<Vector3> vertexs, float TextureSize) {
        Triangulator newTri = new Triangulator();
        newTri.initTriangulator(vertexs, Vector3.up);
        int[] tri = newTri.Triangulate(0);

        return AddTriangles(mesh, vertexs, tri, TextureSize);
    }

    public static Mesh AddTriangles(Mesh mesh, List<Vector3> vertexs, Vector2[] uvs) {
        Triangulator newTri = new Triangulator();
        newTri.initTriangulator(vertexs, Vector3.up);
        int[] tri = newTri.Triangulate(0);

        return AddTriangles(mesh, vertexs, tri, uvs);
    }

    /// <summary>
    /// Merges vertices whose position and UV both lie within threshold of a vertex already kept,
    /// then points the triangles at the kept vertices.
    /// </summary>
    public static void OptimizeMesh(Mesh mesh, float threshold) {
        Vector3[] originalVertices = mesh.vertices;
        Vector2[] originalUVs = mesh.uv;
        Color[] originalColors = mesh.colors;

        // 检测重复顶点
        List<Vector3> optimizedVertices = new List<Vector3>();
        List<Vector2> optimizedUVs = new List<Vector2>();
        List<Color> optimizedColors = new List<Color>();
        int[] vertexMap = new int[originalVertices.Length];

        for(int i = 0; i < originalVertices.Length; i++) {
            bool foundDuplicate = false;

            // Checks against every kept vertex, so the cost grows with the square of the vertex
            // count; the first match found is used.
            for(int j = 0; j < optimizedVertices.Count && !foundDuplicate; j++) {
                if(Vector3.Distance(originalVertices[i], optimizedVertices[j]) <= threshold &&
                   Vector3.Distance(originalUVs[i], optimizedUVs[j]) <= threshold) {
                    foundDuplicate = true;
                    vertexMap[i] = j;
                }
            }

            if(!foundDuplicate) {
                optimizedVertices.Add(originalVertices[i]);
                optimizedUVs.Add(originalUVs[i]);

                // A colour is kept only for vertices the colour array covers, so a mesh without
                // colours ends up with an empty colour array.
                if(i < originalColors.Length)
                    optimizedColors.Add(originalColors[i]);

                vertexMap[i] = optimizedVertices.Count - 1;
            }
        }

        // 更新三角形索引
        int[] optimizedTriangles = new int[mesh.triangles.Length];
        for(int i = 0; i < optimizedTriangles.Length; i++) {
            // Each old index is replaced by the position of its kept vertex in the new lists.
            optimizedTriangles[i] = vertexMap[mesh.triangles[i]];
        }

        // 清理网格数据并更新网格
        mesh.Clear();
        mesh.vertices = optimizedVertices.ToArray();
        mesh.uv = optimizedUVs.ToArray();
        mesh.colors = optimizedColors.ToArray();
        mesh.triangles = optimizedTriangles;

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
    }

    /// <summary>
    /// Looks each name up with Transform.Find under the given transform and skips any that are not
    /// found.
    /// </summary>
    public static void Hide(Transform transform, string[] meshes) {
        foreach(string name in meshes) {
            Transform floor = transform.Find(name);
            if(floor) { HideMesh(floor); }
        }
    }

    public static void Show(Transform transform, string[] meshes) {
        foreach(string name in meshes) {
            Transform floor = transform.Find(name);
            if(floor) { ShowMesh(floor); }
        }
    }

    public static void HideMesh(GameObject main) { HideMesh(main.transform); }

    public static void HideMesh(GameObject[] main) {
        foreach(GameObject a in main) {
            HideMesh(a.transform);
        }
    }

    /// <summary>
    /// Recurses into every child before turning off this transform's own MeshRenderer; objects
    /// without one are passed over.
    /// </summary>
    public static void HideMesh(Transform main) {
        foreach(Transform a in main) {
            HideMesh(a);
        }

        MeshRenderer rend = main.GetComponent("MeshRenderer") as MeshRenderer;
        if(rend) { rend.enabled = false; }
    }

    public static void ShowMesh(GameObject main) { ShowMesh(main.transform); }

    public static void ShowMesh(GameObject[] main) {
        foreach(GameObject a in main) {
            ShowMesh(a.transform);
        }
    }

    /// <summary>
    /// Works like HideMesh, but turns each MeshRenderer in the hierarchy on.
    /// </summary>
    public static void ShowMesh(Transform main) {
        foreach(Transform a in main) {
            ShowMesh(a);
        }

        MeshRenderer rend = main.GetComponent("MeshRenderer") as MeshRenderer;
        if(rend) { rend.enabled = true; }
    }

    /// <summary>
    /// Uses GameObject.Find, which searches the whole scene and returns only active objects; names
    /// that are not found are skipped.
    /// </summary>
    public static void HideMeshByName(string[] names) {
        foreach(string name in names) {
            GameObject go = GameObject.Find(name);
            if(go) { HideMesh(go.transform); }
        }
    }

    public static void ShowMeshByName(string[] names) {
        foreach(string name in names) {
            GameObject go = GameObject.Find(name);
            if(go) { ShowMesh(go.transform); }
        }
    }
}
