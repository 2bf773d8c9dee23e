/*
 * Generates airport ground meshes at runtime from a compact airport definition. Build_Runways adds
 * runway markings, surfaces and border strips to a MeshHelper and returns the runway outlines
 * grown by their borders. Build_Ground_Asphalt uses that outline to cut the free-form taxi
 * polygons, then adds the joined taxi strips, builds the Ground_Asphalt mesh and builds a separate
 * Decal_Taxi mesh. CreateBase, CreateRunways and the Projection methods each fill a MeshFilter
 * already on a given object the same way: collect triangles, build and optimize the mesh, then
 * derive planar UVs rotated to the first runway. PerformCount logs the time between calls through
 * one shared static timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RuntimeAirportGenerator : MonoBehaviour {

    /// <summary>
    /// Timestamp of the last PerformCount call, shared by every caller. It starts at 0, so the
    /// first log reports seconds since startup.
    /// </summary>
    private static float markedTime = 0;

    /// <summary>
    /// Creates a root object named after the airport at the world origin and hangs an "Airport"
    /// child under it, raised to AirportElevation. The asphalt and decal meshes are built into that
    /// child, so every generated piece inherits the elevation. The root is returned, not the child.
    /// </summary>
    public static GameObject GenerateAirportForMobile(RAirportCompactDefinition airport)
    {
        GameObject Airport = new GameObject();
        Airport.name = airport.name;
        Airport.transform.position = Vector3.zero;
                
        GameObject AirportChild = createChild(Airport, "Airport", airport.AirportElevation);
                        
        Build_Ground_Asphalt(AirportChild, airport);

        return Airport;
    }

    /// <summary>
    /// Fills the MeshFilter already on BaseGameObject with the triangulated base outline, so that
    /// object must carry a MeshFilter. uv gets a fixed world mapping and uv2 a mapping aligned with
    /// the first runway.
    /// </summary>
    public static void CreateBase(GameObject BaseGameObject, RAirportCompactDefinition airportDef)
    {
        RuntimeAirportGenerator.PerformCount("Start Build Base");
        MeshFilter BaseMeshFilter;
        BaseMeshFilter = BaseGameObject.GetComponent<MeshFilter>();
        MeshHelper meshHelper = new MeshHelper();
        ClipPaths finalClipPath = new ClipPaths(airportDef.basePoints.ToList());

        foreach (var path in finalClipPath)
        {
            ClipPath clipPath = new ClipPath(path);
            var vertices = clipPath.ToVector3List();
            
            Vector2[] uvSet = new Vector2[vertices.Count];

            for (int i = 0; i < uvSet.Length; i++)
            {
                // Maps a 7000-unit square centred on the origin onto 0..1. For example, x = -3500
                // gives u = 0, x = 0 gives 0.5 and x = 3500 gives 1. Points outside that square
                // get UVs outside 0..1.
                uvSet[i] = new Vector2(vertices[i].x / 7000.0f + 0.5f, vertices[i].z / 7000.0f + 0.5f);
            }

            meshHelper.FastAddTriangles(vertices, uvSet);
        }


                
        // The mesh is replaced on every call. uv2 has to be computed after BuildMesh and
        // OptimizeMesh because it is read from the final vertex array, one entry per remaining
        // vertex.
        BaseMeshFilter.sharedMesh = new Mesh();
        meshHelper.BuildMesh(BaseMeshFilter.sharedMesh);
        MeshHelper.OptimizeMesh(BaseMeshFilter.sharedMesh, .0001f);
        
        // With no runways the angle stays 0, so uv2 is not rotated at all. Otherwise the angle is
        // the first runway's orientation plus 90 degrees, and any later runways have no effect on
        // it.
        float runwayOrientation = 0;

        if (airportDef.runways.Length > 0)
        {
            runwayOrientation = airportDef.runways[0].orientation + 90;
        }
        

        var rotationInverse = Quaternion.AngleAxis(runwayOrientation, Vector3.up);


                
        List<Vector2> uvPoints = new List<Vector2>();
        foreach (Vector3 pt in BaseMeshFilter.sharedMesh.vertices)
        {
            Vector3 rotated = rotationInverse * pt;
            // Dividing by TextureSize_AirportBase repeats the texture once per that many units.
            // For example, size 100 puts a point 250 units along the rotated x axis at u = 2.5.
            uvPoints.Add(new Vector2(rotated.x / airportDef.TextureSize_AirportBase, rotated.z / airportDef.TextureSize_AirportBase));
        }
        BaseMeshFilter.sharedMesh.uv2 = uvPoints.ToArray();
        RuntimeAirportGenerator.PerformCount("End Build Base");
    }

    /// <summary>
    /// Builds only the runway geometry into the object's existing MeshFilter, with the same uv2
    /// mapping as CreateBase. Returns the outline of every runway grown by its border, as produced
    /// by Build_Runways.
    /// </summary>
    public static ClipPaths CreateRunways(GameObject Ground_Asphalt_go, RAirportCompactDefinition airportDef)
    {
        RuntimeAirportGenerator.PerformCount("Start Build Ground Asphalt");
        MeshFilter Ground_Asphalt_MeshFilter;        
        Ground_Asphalt_MeshFilter = Ground_Asphalt_go.GetComponent<MeshFilter>();
        MeshHelper meshHelper = new MeshHelper();
        ClipPaths finalClipPath = Build_Runways(airportDef.runways, meshHelper);
        RuntimeAirportGenerator.PerformCount("Build Runway");

                
        Ground_Asphalt_MeshFilter.sharedMesh = new Mesh();
        meshHelper.BuildMesh(Ground_Asphalt_MeshFilter.sharedMesh);
        MeshHelper.OptimizeMesh(Ground_Asphalt_MeshFilter.sharedMesh, .0001f);
        
        float runwayOrientation = 0;
        if (airportDef.runways.Length > 0)
        {
            runwayOrientation = airportDef.runways[0].orientation + 90;
        }
        
        var rotationInverse = Quaternion.AngleAxis(runwayOrientation, Vector3.up);
        
        List<Vector2> uvPoints = new List<Vector2>();
        
        foreach (Vector3 pt in Ground_Asphalt_MeshFilter.sharedMesh.vertices)
        {
            Vector3 rotated = rotationInverse * pt;
            uvPoints.Add(new Vector2(rotated.x / airportDef.TextureSize_AirportBase, rotated.z / airportDef.TextureSize_AirportBase));
        }
        
        Ground_Asphalt_MeshFilter.sharedMesh.uv2 = uvPoints.ToArray();

        return finalClipPath;
    }

    /// <summary>
    /// Puts every Free taxi with more than two path points into the object's MeshFilter, passing no
    /// accumulated clip region between taxis. Per-vertex colour carries the taxi's colour index
    /// instead of a colour-indexed UV point.
    /// </summary>
    public static GameObject Build_Ground_Asphalt_Projection(
        GameObject Ground_Asphalt_go, 
        RAirportCompactDefinition airportDef
        )
    {
        RuntimeAirportGenerator.PerformCount("Fast Start Build Ground Asphalt");
        MeshFilter Ground_Asphalt_MeshFilter;
        Ground_Asphalt_MeshFilter = Ground_Asphalt_go.GetComponent<MeshFilter>();
        MeshHelper meshHelper = new MeshHelper();
        RuntimeAirportGenerator.PerformCount("Build Runway");

        foreach (RAirportDesignerTaxi taxi in airportDef.taxis.Where(a => a.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.Free))
        {
            if (taxi.path.Count > 2)
            {
                List<Vector3> points = taxi.path;
                
                ClipPaths __unionClipPathTaxi = new ClipPaths(points);

                // Index -1 gives one UV point that is shared by every vertex of every free taxi
                // here.
                Vector2 pt = RAirportDesigner_AirportMeshZone.uvPointForColorIndex(-1);

                foreach (var path in __unionClipPathTaxi)
                {
                    ClipPath clipPath = new ClipPath(path);
                    var vertices = clipPath.ToVector3List();
                    
                    for (int i = 0; i < vertices.Count; i++)
                    {
                        vertices[i] = new Vector3(vertices[i].x, vertices[i].y, vertices[i].z);
                    }
                    
                    Vector2[] uvSet = new Vector2[vertices.Count];

                    for (int i = 0; i < uvSet.Length; i++)
                    {
                        uvSet[i] = pt;
                    }

                    meshHelper.FastAddTriangles(vertices, uvSet);
                    // Called once per triangulated polygon, after its triangles are added. Green
                    // is colorIndex / 20, so index 5 gives 0.25. Red is 1, while the join taxis
                    // built by Build_Ground_Asphalt_Projection_Taxi use red 0.
                    meshHelper.AddColorForNewVertex(new Color(1, taxi.colorIndex / 20.0f, 0));

                }
            }
        }
        RuntimeAirportGenerator.PerformCount("Build Island");

        Ground_Asphalt_MeshFilter.sharedMesh = new Mesh();
        meshHelper.BuildMesh(Ground_Asphalt_MeshFilter.sharedMesh);
        MeshHelper.OptimizeMesh(Ground_Asphalt_MeshFilter.sharedMesh, .0001f);
        
        float runwayOrientation = 0;
        if (airportDef.runways.Length > 0)
        {
            runwayOrientation = airportDef.runways[0].orientation + 90;
        }
        
        var rotationInverse = Quaternion.AngleAxis(runwayOrientation, Vector3.up);
        
        List<Vector2> uvPoints = new List<Vector2>();
        
        foreach (Vector3 pt in Ground_Asphalt_MeshFilter.sharedMesh.vertices)
        {
            Vector3 rotated = rotationInverse * pt;
            uvPoints.Add(new Vector2(rotated.x / airportDef.TextureSize_AirportBase, rotated.z / airportDef.TextureSize_AirportBase));
        }
        
        // Here the rotated planar coordinates go into uv rather than uv2, so they take the place
        // of the UV points passed to FastAddTriangles.
        Ground_Asphalt_MeshFilter.sharedMesh.uv = uvPoints.ToArray();

        return Ground_Asphalt_go;
    }

    /// <summary>
    /// Builds the Join taxis as strips from GetPaths, using the same arguments as the asphalt pass
    /// in Build_Ground_Asphalt. Null is passed to AddToMesh instead of an accumulated region. Each
    /// taxi then gets a colour, and the mesh gets the same rotated planar uv.
    /// </summary>
    public static GameObject Build_Ground_Asphalt_Projection_Taxi(
        GameObject Ground_Asphalt_go,
        RAirportCompactDefinition airportDef
        )
    {
        RuntimeAirportGenerator.PerformCount("Fast Start Build Ground Asphalt");
        MeshFilter Ground_Asphalt_MeshFilter;
        Ground_Asphalt_MeshFilter = Ground_Asphalt_go.GetComponent<MeshFilter>();
        MeshHelper meshHelper = new MeshHelper();
        RuntimeAirportGenerator.PerformCount("Build Runway");

        foreach (RAirportDesignerTaxi taxi in airportDef.taxis.Where(a => a.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.Join))
        {
            
            List<RAirportDesigner_AirportMeshZone> paths = taxi.GetPaths(170f, -1f);
            
            foreach (var zone in paths)
            {
                zone.AddToMesh(meshHelper, null);
            }
            // One colour call per taxi, made after all its zones. Red is 0 and green is colorIndex
            // / 20, so index 10 gives 0.5.
            meshHelper.AddColorForNewVertex(new Color(0, taxi.colorIndex / 20.0f, 0));

        }
        
        RuntimeAirportGenerator.PerformCount("Build Taxis");
        Ground_Asphalt_MeshFilter.sharedMesh = new Mesh();
        
        meshHelper.BuildMesh(Ground_Asphalt_MeshFilter.sharedMesh);
        MeshHelper.OptimizeMesh(Ground_Asphalt_MeshFilter.sharedMesh, .0001f);
        
        float runwayOrientation = 0;
        if (airportDef.runways.Length > 0)
        {
            runwayOrientation = airportDef.runways[0].orientation + 90;
        }
        
        var rotationInverse = Quaternion.AngleAxis(runwayOrientation, Vector3.up);
        
        List<Vector2> uvPoints = new List<Vector2>();
        
        foreach (Vector3 pt in Ground_Asphalt_MeshFilter.sharedMesh.vertices)
        {
            Vector3 rotated = rotationInverse * pt;
            uvPoints.Add(new Vector2(rotated.x / airportDef.TextureSize_AirportBase, rotated.z / airportDef.TextureSize_AirportBase));
        }
        
        Ground_Asphalt_MeshFilter.sharedMesh.uv = uvPoints.ToArray();

        return Ground_Asphalt_go;
    }

    /// <summary>
    /// Instantiates the Ground_Asphalt prefab from Resources under Airport and fills it with
    /// runways, free taxis and join taxis. It then creates a Decal_Taxi object holding a second
    /// mesh of textured strips along the join taxis. Both prefabs must exist in a Resources folder
    /// and carry a MeshFilter. Returns the asphalt object.
    /// </summary>
    public static GameObject Build_Ground_Asphalt(GameObject Airport, RAirportCompactDefinition airportDef)
    {
        RuntimeAirportGenerator.PerformCount("Start Build Ground Asphalt");
        GameObject Ground_Asphalt_go = (GameObject)Instantiate(Resources.Load("Ground_Asphalt"));
        Ground_Asphalt_go.transform.parent = Airport.transform;
        // Both generated layers sit 0.1 units above the parent, so the decal is at the same height
        // as the asphalt.
        Ground_Asphalt_go.transform.localPosition = Vector3.up * 0.1f;
        MeshFilter Ground_Asphalt_MeshFilter;        
        Ground_Asphalt_MeshFilter = Ground_Asphalt_go.GetComponent<MeshFilter>();
        MeshHelper meshHelper = new MeshHelper();
        // finalClipPath starts as the bordered runway outlines and the steps below extend it. Each
        // later polygon is therefore given the area already covered.
        ClipPaths finalClipPath = Build_Runways(airportDef.runways, meshHelper);
        RuntimeAirportGenerator.PerformCount("Build Runway");

        foreach (RAirportDesignerTaxi taxi in airportDef.taxis.Where(a => a.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.Free))
        {
            if (taxi.path.Count > 2)
            {
                List<Vector3> points = taxi.path;
                
                // The part of this taxi already covered by runways or earlier free taxis is taken
                // away with -=. The full taxi outline is then added to finalClipPath, so free
                // taxis listed later yield to earlier ones where they overlap.
                ClipPaths __unionClipPathTaxi = new ClipPaths(points);
                if (finalClipPath.Count >= 0)
                    __unionClipPathTaxi -= finalClipPath;

                finalClipPath += new ClipPaths(points);

                foreach (var path in __unionClipPathTaxi)
                {
                    ClipPath clipPath = new ClipPath(path);
                    var vertices = clipPath.ToVector3List();
                    List<Vector2> uvSet = new List<Vector2>();
                    foreach (var vertex in vertices)
                    {
                        // Every vertex of this taxi gets the same UV point, chosen by the taxi's
                        // colour index.
                        uvSet.Add(RAirportDesigner_AirportMeshZone.uvPointForColorIndex(taxi.colorIndex));
                    }
                    meshHelper.FastAddTriangles(vertices, uvSet.ToArray());
                }
            }
        }
        RuntimeAirportGenerator.PerformCount("Build Island");

        foreach (RAirportDesignerTaxi taxi in airportDef.taxis.Where(a => a.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.Join))
        {
            
            List<RAirportDesigner_AirportMeshZone> paths = taxi.GetPaths(170f, -1f);
            
            foreach (var zone in paths)
            {
                // AddToMesh returns the region that the next zone receives. Zones of all join
                // taxis are therefore chained in listing order, after the runways and free taxis.
                finalClipPath = zone.AddToMesh(meshHelper, finalClipPath);
            }
            
        }
        RuntimeAirportGenerator.PerformCount("Build Taxis");



        
        Ground_Asphalt_MeshFilter.sharedMesh = new Mesh();
        meshHelper.BuildMesh(Ground_Asphalt_MeshFilter.sharedMesh);
        MeshHelper.OptimizeMesh(Ground_Asphalt_MeshFilter.sharedMesh, .0001f);
        
        float runwayOrientation = 0;
        if (airportDef.runways.Length > 0)
        {
            runwayOrientation = airportDef.runways[0].orientation + 90;
        }
        
        var rotationInverse = Quaternion.AngleAxis(runwayOrientation, Vector3.up);
        
        List<Vector2> uvPoints = new List<Vector2>();
        
        foreach (Vector3 pt in Ground_Asphalt_MeshFilter.sharedMesh.vertices)
        {
            Vector3 rotated = rotationInverse * pt;
            uvPoints.Add(new Vector2(rotated.x / airportDef.TextureSize_AirportBase, rotated.z / airportDef.TextureSize_AirportBase));
        }
        
        // The rotated planar mapping goes to uv2 here, leaving uv as it was set by
        // FastAddTriangles and AddToMesh.
        Ground_Asphalt_MeshFilter.sharedMesh.uv2 = uvPoints.ToArray();





        // The decal pass starts from a freshly constructed ClipPaths and never updates it, because
        // the return of AddToMesh is dropped below. Every decal zone receives this same object.
        finalClipPath = new ClipPaths();

        GameObject Decal_Taxi = (GameObject)Instantiate(Resources.Load("Decal_Taxi"));
        Transform Decal_Taxi_transform = Decal_Taxi.transform;
        Decal_Taxi.name = "Decal_Taxi";

        Decal_Taxi.transform.parent = Airport.transform;
        Decal_Taxi_transform.localPosition = Vector3.up * 0.1f;
        MeshFilter Decal_Taxi_MeshFilter;
        Decal_Taxi_MeshFilter = Decal_Taxi_transform.GetComponent<MeshFilter>();
        // A new MeshHelper is used, so none of the asphalt triangles carry over into the decal
        // mesh.
        meshHelper = new MeshHelper();
        Decal_Taxi_MeshFilter.sharedMesh = new Mesh();
        MeshHelper.ResetMesh(Decal_Taxi_MeshFilter.sharedMesh);

        foreach (RAirportDesignerTaxi taxi in airportDef.taxis.Where(a => a.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.Join))
        {
            
            // These are the same strips as the asphalt pass, but with 1.5 as the second argument
            // instead of -1.
            List<RAirportDesigner_AirportMeshZone> paths = taxi.GetPaths(170f, 1.5f);

            float tileSize = 4f;

            // The offset restarts at 0 for each taxi. The texture runs on continuously along one
            // taxi's zones but not from one taxi to the next.
            float offset = 0;
            foreach (var zone in paths)
            {
                // Zone length in tiles, from the distance between vertexs[0] and vertexs[2]. For
                // example, 10 units over tileSize 4 gives 2.5.
                float endUVPosition = (zone.vertexs[0] - zone.vertexs[2]).magnitude / tileSize;
                zone.SetTextureCoord(new Vector2(0, offset), new Vector2(1, offset + endUVPosition));
                zone.AddToMesh(meshHelper, finalClipPath);
                // Carries the end V into the next zone, wrapped into 0..4 by Mathf.Repeat. Zones
                // of 10 and 8 units give V from 0 to 2.5, then from 2.5 to 4.5, and the next zone
                // starts at 0.5.
                offset = Mathf.Repeat(offset + endUVPosition, tileSize);
            }
            

        }

        // Unlike the asphalt mesh, the decal mesh gets no rotated uv2.
        meshHelper.BuildMesh(Decal_Taxi_MeshFilter.sharedMesh);
        MeshHelper.OptimizeMesh(Decal_Taxi_MeshFilter.sharedMesh, .0001f);

        PerformCount("Build Decal");

        return Ground_Asphalt_go;
    }

    /// <summary>
    /// Adds one Taxi-textured rectangle per runway, grown by Border plus 5 on every side, and
    /// passes null as the region. For example, Border 10 on a 45 by 3000 runway gives 75 by 3030.
    /// Returns a newly created ClipPaths that the loop does not add to.
    /// </summary>
    public static ClipPaths Build_Runways_Projection(RAirportDesignerRunway[] runways, MeshHelper meshHelper)
    {

        ClipPaths finalClippath = new ClipPaths();
        foreach (RAirportDesignerRunway runway in runways)
        {

            int runwayWidthIndex = runway.RunwayWidthIndex;
            float normalizedWidth = runway.NormalizedWidth;

            // extended runway
            float border = runway.Border + 5f;
            new RAirportDesigner_AirportMeshZone(runway, RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft, -border, -border, 
                                            normalizedWidth + border * 2, runway.lenght + border * 2, RAirportDesigner_AirportMeshZone.TextureZone.Taxi, -1).AddToMesh(meshHelper, null);
        }

        return finalClippath;
        
    }
    
    /// <summary>
    /// Adds every runway's markings, surface and border strips to meshHelper, then returns the
    /// runway outlines grown by Border on each side. The first loop marks one runway at a time. The
    /// second adds the borders once every runway surface is known. The third builds the returned
    /// outline.
    /// </summary>
    public static ClipPaths Build_Runways(RAirportDesignerRunway[] runways, MeshHelper meshHelper)
    {

        ClipPaths finalClippath = new ClipPaths();
        foreach (RAirportDesignerRunway runway in runways)
        {
            
            // A copy of the surfaces of the runways handled so far. This runway's markings receive
            // it, along with the spaces its own earlier markings have already taken.
            ClipPaths __unionClipPath = new ClipPaths();
            __unionClipPath += finalClippath;
            
            int runwayWidthIndex = runway.RunwayWidthIndex;
            float normalizedWidth = runway.NormalizedWidth;
            float border = runway.Border;

            // Number of touchdown marking pairs per end, chosen by length. For example, 2500 gives
            // 5, 2200 gives 4, 2000 gives 3, 1600 gives 2, and anything below 1521 gives 0. The
            // count indexes distances below, so it must stay at most 5.
            int touchPointCount = 5;
            
            if (runway.lenght >= 2436)
            {
                touchPointCount = 5;
            }
            else if (runway.lenght >= 2130)
            {
                touchPointCount = 4;
            }
            else if (runway.lenght >= 1826)
            {
                touchPointCount = 3;
            }
            else if (runway.lenght >= 1521)
            {
                touchPointCount = 2;
            }
            else
            {
                touchPointCount = 0;
            }
            
            // Lateral width of each touchdown marking by RunwayWidthIndex: 7 for index 0, 8 for
            // index 1, and 12 for any other index.
            float touchZonePointDistance = 12;
            
            if (runwayWidthIndex == 0)
            {
                touchZonePointDistance = 7f;
            }
            
            if (runwayWidthIndex == 1)
            {
                touchZonePointDistance = 8f;
            }
            
            // Aimpoint width: 7, 8 or 16 for width index 0, 1 or 4, and 12 for any other index.
            float aimpointDistance = 12f;
            
            if (runwayWidthIndex == 0)
            {
                aimpointDistance = 7f;
            }
            
            if (runwayWidthIndex == 1)
            {
                aimpointDistance = 8f;
            }
            
            if (runwayWidthIndex == 4)
            {
                aimpointDistance = 16f;
            }

            // A missing ident is written back into the runway, so later builds reuse it.
            // Orientation is rounded to the nearest ten degrees, e.g. 87 gives "9", and the
            // opposite end (87 + 180) gives "27"; numbers run 1 to 36, so 2 gives "36" and 355 + 180
            // gives "18".
            if (string.IsNullOrEmpty(runway.low_Ident))
                runway.low_Ident = (((int)((runway.orientation + 5) / 10.0f) + 35) % 36 + 1).ToString();

            if (string.IsNullOrEmpty(runway.high_Ident))
                runway.high_Ident = (((int)((runway.orientation + 185) / 10.0f) + 35) % 36 + 1).ToString();
            
            // Pass 0 marks the low_Ident end with bottom pivots, and pass 1 marks the high_Ident
            // end with top pivots. Left and right pivots are swapped on pass 1, so each marking
            // pair is mirrored between the two ends.
            for (int i = 0; i < 2; i++)
            {
                // ToUpper lets lower-case suffixes, as in "9l", match the checks below.
                string runwayNumber = runway.low_Ident.ToUpper();

                var piv = RAirportDesigner_AirportMeshZone.PivotEnum.Bottom;
                var piv2 = RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft;
                var piv3 = RAirportDesigner_AirportMeshZone.PivotEnum.BottomRight;
                    
                if (i == 1)
                {
                    runwayNumber = runway.high_Ident.ToUpper();
                    piv = RAirportDesigner_AirportMeshZone.PivotEnum.Top;
                    piv2 = RAirportDesigner_AirportMeshZone.PivotEnum.TopRight;
                    piv3 = RAirportDesigner_AirportMeshZone.PivotEnum.TopLeft;
                }

                
                // A designator letter gets its own zone at 63, ahead of the number zone at 87. It
                // uses texture 11 for L, 12 for R and 13 for C, and its result replaces the
                // region.
                if (runwayNumber.EndsWith("L") | runwayNumber.EndsWith("C") | runwayNumber.EndsWith("R"))
                {
                    int textureIndex = 14;

                    if (runwayNumber.EndsWith("L"))
                    {
                        textureIndex = 11;
                    }
                    if (runwayNumber.EndsWith("R"))
                    {
                        textureIndex = 12;
                    }
                    if (runwayNumber.EndsWith("C"))
                    {
                        textureIndex = 13;
                    }
                    
                    // Replace drops every C, L and R, not just the trailing one, leaving the
                    // digits: "09L" becomes "09" and "27R" becomes "27". A string that holds only
                    // a letter becomes empty and gets no number.
                    runwayNumber = runwayNumber.Replace("C", string.Empty).Replace("L", string.Empty).Replace("R", string.Empty);

                    __unionClipPath = new RAirportDesigner_AirportMeshZone(runway,
                            piv, -4f, 63f, 8f, 19f,
                            RAirportDesigner_AirportMeshZone.TextureZone.RunwayNumber, textureIndex).AddToMesh(meshHelper, __unionClipPath);
                }

                // A single digit fills one zone 8 wide at x -4. Computed idents below 10 come
                // through here because they have no leading zero.
                if (runwayNumber.Length == 1)
                {
                    int lastNbr = runwayNumber[0] - '0';
                    
                    // Digit 1 is drawn with texture index 10, while 0 and 2 to 9 use their own
                    // value.
                    if (lastNbr == 1)
                    {
                        lastNbr = 10;
                    }
                    
                    __unionClipPath = new RAirportDesigner_AirportMeshZone(runway,
                            piv, -4f, 87f, 8f, 19f,
                            RAirportDesigner_AirportMeshZone.TextureZone.RunwayNumber, lastNbr).AddToMesh(meshHelper, __unionClipPath);
                }

                else if (runwayNumber.Length == 2)
                {                

                    // Each character becomes its digit value by subtracting '0', so '2' gives 2.
                    // The two zones, each 7.5 wide, sit side by side at x -7.5 and x 0.
                    int firstNbr = runwayNumber[0] - '0';
                    int lastNbr = runwayNumber[1] - '0';
                    
                    new RAirportDesigner_AirportMeshZone(runway,
                            piv, -7.5f, 87f, 7.5f, 19f,
                            RAirportDesigner_AirportMeshZone.TextureZone.RunwayNumber, firstNbr).AddToMesh(meshHelper, __unionClipPath);


                    new RAirportDesigner_AirportMeshZone(runway,
                            piv, -0f, 87f, 7.5f, 19f,
                            RAirportDesigner_AirportMeshZone.TextureZone.RunwayNumber, lastNbr).AddToMesh(meshHelper, __unionClipPath);

                    // The two digit zones do not update the region. Instead, one box 15 wide
                    // covering both is added afterwards, so only later markings are given it.
                    // Idents longer than two characters get no number.
                    __unionClipPath += new ClipPaths(new RAirportDesigner_AirportMeshZone(runway,
                            piv, -7.5f, 87f, 15f, 19f,
                            RAirportDesigner_AirportMeshZone.TextureZone.RunwayNumber, firstNbr).vertexs);
                }

                // Distance of each touchdown pair from the runway end. Only the first
                // touchPointCount entries are used.
                float[] distances = { 150f, 450f, 600f, 750f, 900f };
                for (int j = 0; j < touchPointCount; j++)
                {

                    // Texture per pair. For example, count 5 gives Zone3, Zone2, Zone2, Zone1,
                    // Zone1; count 3 gives Zone2, Zone2, Zone1; count 2 gives Zone2, Zone1.
                    var textureZone = RAirportDesigner_AirportMeshZone.TextureZone.RunwayTouchZone1;

                    if (j == 0 && touchPointCount >= 4)
                    {
                        textureZone = RAirportDesigner_AirportMeshZone.TextureZone.RunwayTouchZone3;
                    }

                    if (j == 0 && touchPointCount < 4)
                    {
                        textureZone = RAirportDesigner_AirportMeshZone.TextureZone.RunwayTouchZone2;
                    }

                    if (j == 1 && touchPointCount > 2)
                    {
                        textureZone = RAirportDesigner_AirportMeshZone.TextureZone.RunwayTouchZone2;
                    }

                    if (j == 2 && touchPointCount > 3)
                    {
                        textureZone = RAirportDesigner_AirportMeshZone.TextureZone.RunwayTouchZone2;
                    }

                    // The pair uses mirrored pivots, x 0 and widths of opposite sign, each 36
                    // long. Both halves receive the region as it stood before this pair.
                    new RAirportDesigner_AirportMeshZone(runway,
                        piv2, -0f, distances[j], touchZonePointDistance, 36f,
                        textureZone, runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);

                    new RAirportDesigner_AirportMeshZone(runway,
                        piv3, 0f, distances[j], -touchZonePointDistance, 36f,
                        textureZone, runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);

                    // Boxes 10 units wider on each side than the pair are then added to the
                    // region, so markings drawn later receive a margin around them.
                    __unionClipPath += new ClipPaths(new RAirportDesigner_AirportMeshZone(runway,
                        piv2, -10f, distances[j], touchZonePointDistance + 10f, 36f,
                        textureZone, runwayWidthIndex).vertexs);
                    __unionClipPath += new ClipPaths(new RAirportDesigner_AirportMeshZone(runway,
                        piv3, 10f, distances[j], -touchZonePointDistance - 10f, 36f,
                        textureZone, runwayWidthIndex).vertexs);
                }

                // Aimpoints are drawn only on runways longer than 1000, at 300 from the end and 51
                // long. They follow the same pair-then-margin pattern.
                if (runway.lenght > 1000)
                {
                    new RAirportDesigner_AirportMeshZone(runway,
                        piv2, 0f, 300f, aimpointDistance, 51f,
                        RAirportDesigner_AirportMeshZone.TextureZone.RunwayAimpoint, runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);

                    new RAirportDesigner_AirportMeshZone(runway,
                        piv3, 0f, 300f, -aimpointDistance, 51f,
                        RAirportDesigner_AirportMeshZone.TextureZone.RunwayAimpoint, runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);

                    __unionClipPath += new ClipPaths(new RAirportDesigner_AirportMeshZone(runway,
                        piv2, -10f, 300f, aimpointDistance + 10f, 51f,
                        RAirportDesigner_AirportMeshZone.TextureZone.RunwayAimpoint, runwayWidthIndex).vertexs);
                    __unionClipPath += new ClipPaths(new RAirportDesigner_AirportMeshZone(runway,
                        piv3, 10f, 300f, -aimpointDistance - 10f, 51f,
                        RAirportDesigner_AirportMeshZone.TextureZone.RunwayAimpoint, runwayWidthIndex).vertexs);
                }
            }

            // Four threshold zones, each 117 long and two per end, each covering half the width.
            // One starts at x 0 with +half and the other at x normalizedWidth with -half, so
            // together they span the full width.
            new RAirportDesigner_AirportMeshZone(runway,
                    RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft, 
                    0f, 0f, 
                    normalizedWidth / 2f, 117f, 
                    RAirportDesigner_AirportMeshZone.TextureZone.RunwayThreshold, 
                    runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);
            
            
            new RAirportDesigner_AirportMeshZone(runway,
                    RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft, 
                    normalizedWidth, 0f, 
                    -normalizedWidth / 2f, 117f, 
                    RAirportDesigner_AirportMeshZone.TextureZone.RunwayThreshold, 
                    runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);
            

            new RAirportDesigner_AirportMeshZone(runway,
                    RAirportDesigner_AirportMeshZone.PivotEnum.TopRight, 
                    0f, 0f, 
                    normalizedWidth / 2f, 117f, 
                    RAirportDesigner_AirportMeshZone.TextureZone.RunwayThreshold, 
                    runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);
            
            
            new RAirportDesigner_AirportMeshZone(runway,
                    RAirportDesigner_AirportMeshZone.PivotEnum.TopRight, 
                    normalizedWidth, 0f, 
                    -normalizedWidth / 2f, 117f, 
                    RAirportDesigner_AirportMeshZone.TextureZone.RunwayThreshold, 
                    runwayWidthIndex).AddToMesh(meshHelper, __unionClipPath);


            // The surface between the thresholds is split into four quarters: one per half width
            // and per half length, each running from 117 to the middle. The last argument is one
            // repeat per 240 units, so length 2000 gives 883 units and about 3.68 repeats.
            new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft,
                0f, 117f,
                normalizedWidth / 2f, runway.lenght / 2f - 117f, 
                RAirportDesigner_AirportMeshZone.TextureZone.Runway, 
                runwayWidthIndex, (runway.lenght / 2f - 117f) / 240f).AddToMesh(meshHelper, __unionClipPath);
            
            
            new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft,
                normalizedWidth, 117f,
                -normalizedWidth / 2f, runway.lenght / 2f - 117f, 
                RAirportDesigner_AirportMeshZone.TextureZone.Runway, 
                runwayWidthIndex, (runway.lenght / 2f - 117f) / 240f).AddToMesh(meshHelper, __unionClipPath);
            

            new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.TopRight,
                0f, 117f,
                normalizedWidth / 2f, runway.lenght / 2f - 117f, 
                RAirportDesigner_AirportMeshZone.TextureZone.Runway, 
                runwayWidthIndex, (runway.lenght / 2f - 117f) / 240f).AddToMesh(meshHelper, __unionClipPath);
            
            
            new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.TopRight,
                normalizedWidth, 117f,
                -normalizedWidth / 2f, runway.lenght / 2f - 117f, 
                RAirportDesigner_AirportMeshZone.TextureZone.Runway, 
                runwayWidthIndex, (runway.lenght / 2f - 117f) / 240f).AddToMesh(meshHelper, __unionClipPath);



            // Only the outline of this full runway rectangle is used. It is added to finalClippath
            // so that runways later in the array receive it through __unionClipPath.
            RAirportDesigner_AirportMeshZone _mainPolygon = new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft,
                0f, 0f,
                normalizedWidth, runway.lenght, 
                RAirportDesigner_AirportMeshZone.TextureZone.Taxi, 
                6);
            
            finalClippath += new ClipPaths(_mainPolygon.vertexs);
        }


        // Borders run after every runway, so each strip is given all runway surfaces and all
        // strips added before it through the chained finalClippath. Each runway gets two side
        // strips, Border wide, spanning the length plus both borders, and two end strips across
        // the width.
        foreach (RAirportDesignerRunway runway in runways)
        {
            int runwayWidthIndex = runway.RunwayWidthIndex;
            float normalizedWidth = runway.NormalizedWidth;
            float border = runway.Border;


            finalClippath = new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft,
                -border, -border,
                border, runway.lenght + border * 2, 
                RAirportDesigner_AirportMeshZone.TextureZone.Taxi, 6).AddToMesh(meshHelper, finalClippath);
            
            
            finalClippath = new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.TopRight,
                -border, -border,
                border, runway.lenght + border * 2, 
                RAirportDesigner_AirportMeshZone.TextureZone.Taxi, 6).AddToMesh(meshHelper, finalClippath);



            finalClippath = new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft,
                0f, -border,
                normalizedWidth, border, 
                RAirportDesigner_AirportMeshZone.TextureZone.Taxi, 6).AddToMesh(meshHelper, finalClippath);
            
            
            finalClippath = new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.TopRight,
                0f, -border,
                normalizedWidth, border, 
                RAirportDesigner_AirportMeshZone.TextureZone.Taxi, 6).AddToMesh(meshHelper, finalClippath);
        }

        // The returned region is rebuilt as each runway grown by Border on every side. For
        // example, width 45, Border 7.5 and length 3000 give 60 by 3015.
        finalClippath = new ClipPaths();
        foreach (RAirportDesignerRunway runway in runways)
        {
            float normalizedWidth = runway.NormalizedWidth;
            float border = runway.Border;


            RAirportDesigner_AirportMeshZone _mainPolygon = new RAirportDesigner_AirportMeshZone(runway,
                RAirportDesigner_AirportMeshZone.PivotEnum.BottomLeft,
                -border, -border,
                normalizedWidth + border * 2, runway.lenght + border * 2, 
                RAirportDesigner_AirportMeshZone.TextureZone.Taxi, 6);
            
            finalClippath += new ClipPaths(_mainPolygon.vertexs);
        }

        return finalClippath;
    }

    /// <summary>
    /// Creates an empty child of parent, raised height units above it, with no local rotation.
    /// </summary>
    protected static GameObject createChild(GameObject parent, string name, float height)
    {
        return new GameObject
        {
            name = name,
            transform =
            {
                parent = parent.transform,
                localPosition = Vector3.zero + Vector3.up * height,
                localEulerAngles = Vector3.zero
            }
        };
    }

    /// <summary>
    /// Logs "PERF:", the label and the seconds since the previous call, as in "PERF:Build
    /// Runway:0.25", then resets the mark. All builds share the mark, so each figure is the gap
    /// since the most recent call anywhere.
    /// </summary>
    public static void PerformCount(string what)
    {
        Debug.Log("PERF:" + what + ":" + (Time.realtimeSinceStartup - RuntimeAirportGenerator.markedTime));
        RuntimeAirportGenerator.markedTime = Time.realtimeSinceStartup;
    }
}
