/*
 * Builds one ground mesh of runway strips from runway records and assigns it to each listed mesh
 * filter. BuildRunway clears the shared vertex, UV and triangle lists, appends one strip per
 * runway through AddRunwayLine, then has BuildMesh copy the lists into a new Mesh. AddLine and
 * AddQuad append to the same lists. The lists must stay in step: one UV per vertex, with triangles
 * holding vertex indices.
 */
using System.Collections.Generic;
using Helpers;
using UnityEngine;

public partial class RunwayGenerator : MonoBehaviour
{

    public partial class RunwayLine {
        /// <summary>
        /// Width, start point and full-length vector of one strip, recorded for each strip that
        /// AddRunwayLine emits.
        /// </summary>
        public float runwayWidth;
        public Vector3 linePoint;
        public Vector3 lineVect;

        public RunwayLine(Vector3 point, Vector3 vect, float width)
        {
            linePoint = point;
            lineVect = vect;
            runwayWidth = width; 
        }
    }

    List<RunwayLine> lines;

    public MeshFilter[] RunwaysMeshes;

    /// <summary>
    /// Parallel geometry buffers: uv[i] is the texture coordinate of vertices[i], and each three
    /// entries in triangles name one triangle by vertex index.
    /// </summary>
    List<Vector3> vertices;
    List<Vector2> uv;
    List<int> triangles;

    public RunwayGenerator()
	{
        lines = new List<RunwayLine>();

        vertices = new List<Vector3>();
        uv = new List<Vector2>();
        triangles = new List<int>();
	}

    // Use this for initialization
    void Start()
    {
    }

    public void BuildRunway(List<World_runway> runways)
    {
        // A new build starts from empty lists, so earlier runways are not drawn again.
        lines.Clear(); vertices.Clear(); uv.Clear(); triangles.Clear();
        foreach (World_runway runway in runways)
        {
            // Heading is in degrees about the up axis and turns forward (+Z) into the runway
            // direction.
            Vector3 direction = (Quaternion.AngleAxis(runway.Heading, Vector3.up) * Vector3.forward).normalized;
            // The strip starts a quarter length behind Offset and runs half the length, so it is
            // centred on Offset. Its width is 50 plus an integer from 0 to 9, because the int
            // Range excludes its maximum.
            AddRunwayLine(runway.Offset - direction * runway.Lenght / 4, direction, runway.Lenght / 2, 50 + Random.Range(0, 10));
        }

        // The filters all share this one mesh instance.
        Mesh mesh = BuildMesh();
        foreach (MeshFilter filter in RunwaysMeshes)
            filter.sharedMesh = mesh;
    }

    /// <summary>
    /// Lays a strip of 200-unit segments, each joined to the previous edge pair by two triangles.
    /// For a length of 500 the count is 2, rounded up to 3. The third segment is clamped to 500,
    /// and its scale is 1 - (600 - 500) / 200 = 0.5.
    /// </summary>
    void AddRunwayLine(Vector3 start, Vector3 direction, float runwayLenght, float runwayWidth) {
        Vector3 side = Quaternion.AngleAxis(90, Vector3.up) * direction;

        Vector3 r1s = start + side * (runwayWidth / 2);
        Vector3 r2s = start + side * (runwayWidth / -2);


        bool inversedZ = false;


        vertices.Add(r1s);
        vertices.Add(r2s);
        // The first edge pair has V = 2, and later pairs alternate between 0 and 2, so the texture
        // runs forward then backward with no seam at the joints.
        uv.Add(new Vector2(1, 2));
        uv.Add(new Vector2(0, 2));

        float segmentLenght = 200;
        int runwaySegments = (int)(runwayLenght / segmentLenght);


        if ((runwaySegments * segmentLenght) < runwayLenght) {
            runwaySegments++;
        }

        for (int i = 1; i <= runwaySegments; i++) {
            float scale = 1;
            int startIndex = vertices.Count;
            float length = i * segmentLenght;


            if (length > runwayLenght) {
                length = runwayLenght;
                // scale is the fraction of a full segment this last piece covers; it only shortens
                // the V range, so the texture is cut rather than stretched.
                scale = 1 - ((i * segmentLenght - runwayLenght) / segmentLenght);
            }

            Vector3 lineCenter = start + direction * length;

            Vector3 r1 = lineCenter + side * (runwayWidth / 2);
            Vector3 r2 = lineCenter + side * (runwayWidth / -2);


            vertices.Add(r1);
            vertices.Add(r2);


            if(inversedZ)
			{
                uv.Add(new Vector2(1, scale*2));
                uv.Add(new Vector2(0, scale*2));
            } else
			{
                uv.Add(new Vector2(1, (1 - scale) * 2));
                uv.Add(new Vector2(0, (1 - scale) * 2));
            }

            inversedZ = !inversedZ;



            // startIndex - 2 and - 1 are the previous edge pair and startIndex and + 1 the new
            // one, which relies on the start pair added before the loop.
            triangles.Add(startIndex -2);
            triangles.Add(startIndex + 1 - 2);
            triangles.Add(startIndex + 2 - 2);

            triangles.Add(startIndex + 2 - 2);
            triangles.Add(startIndex + 1 - 2);
            triangles.Add(startIndex + 3 - 2);
        }

        lines.Add(new RunwayLine(start, direction * runwayLenght, runwayWidth));
    }

    void AddLine(Vector3 start, Vector3 end, float lineWidth) {
        AddLine(start, end, lineWidth, true);
    }

    /// <summary>
    /// Emits a four-vertex quad from start to end. When fineConnect is set and earlier vertices
    /// exist, two more triangles join the last two vertices added before it to this line's start
    /// edge.
    /// </summary>
    void AddLine(Vector3 start, Vector3 end, float lineWidth, bool fineConnect)     {
        Vector3 side = Quaternion.AngleAxis(90, Vector3.up) * (end-start).normalized;

        Vector3 r1s = start + side * (lineWidth / 2);
        Vector3 r2s = start + side * (lineWidth / -2);

        Vector3 r1e = end + side * (lineWidth / 2);
        Vector3 r2e = end + side * (lineWidth / -2);

        int startIndex = vertices.Count;

        vertices.Add(r1s);
        vertices.Add(r2s);
        vertices.Add(r1e);
        vertices.Add(r2e);

        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
        uv.Add(new Vector2(0, 1));
        uv.Add(new Vector2(0, 0));

        if (vertices.Count > 4 && fineConnect) {
            triangles.Add(startIndex - 2);
            triangles.Add(startIndex + 1 - 2);
            triangles.Add(startIndex + 2 - 2);

            triangles.Add(startIndex + 2 - 2);
            triangles.Add(startIndex + 1 - 2);
            triangles.Add(startIndex + 3 - 2);
        }

        triangles.Add(startIndex);
        triangles.Add(startIndex + 1);
        triangles.Add(startIndex + 2);

        triangles.Add(startIndex + 2);
        triangles.Add(startIndex + 1);
        triangles.Add(startIndex + 3);
    }

    void AddQuad(Vector3 center, Vector3 side, Vector3 upper) {
        AddQuad(center, side, upper, false);
    }

    /// <summary>
    /// Corners are center ± side ± upper, so side and upper are half-extents. doubleFace repeats
    /// both triangles with reversed winding so the quad shows from either side.
    /// </summary>
    void AddQuad(Vector3 center, Vector3 side, Vector3 upper, bool doubleFace) {

        Vector3 a = center - side - upper;
        Vector3 b = center + side - upper;
        Vector3 c = center - side + upper;
        Vector3 d = center + side + upper;


        int startIndex = vertices.Count;

        vertices.Add(a);
        vertices.Add(b);
        vertices.Add(c);
        vertices.Add(d);

        uv.Add(new Vector2(1, 1));
        uv.Add(new Vector2(1, 0));
        uv.Add(new Vector2(0, 1));
        uv.Add(new Vector2(0, 0));

        triangles.Add(startIndex);
        triangles.Add(startIndex + 1);
        triangles.Add(startIndex + 2);

        triangles.Add(startIndex + 2);
        triangles.Add(startIndex + 1);
        triangles.Add(startIndex + 3);

        if (doubleFace) {
            triangles.Add(startIndex + 2);
            triangles.Add(startIndex + 1);
            triangles.Add(startIndex);


            triangles.Add(startIndex + 3);
            triangles.Add(startIndex + 1);
            triangles.Add(startIndex + 2);
        }
    }

    public Mesh BuildMesh() {
        Mesh mesh = new Mesh();
        // Vertices are set before triangles because a Mesh rejects triangle indices beyond its
        // current vertex count.
        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return mesh;
    }

}
