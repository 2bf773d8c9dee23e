/*
 * Builds a runtime airport under this component's GameObject from an RAirportCompactDefinition.
 * Build runs at once: it creates the airport root with its target tag, fills the runway and
 * airbase prefabs, adds the runway trigger boxes and ILS markers, then starts BuildAsync.
 * BuildAsync spreads the rest over later frames by yielding between steps: apron and taxi asphalt,
 * decal lines, buildings, runway lights and an optional extruded base wall, and it ends by
 * disabling the component. The fields Airport, Airbase and airportCompactDefinition are set in
 * Build and read by every later step, so Build must run first.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The helpers createChild, CreateRunways, CreateBase and the Build_Ground_Asphalt_Projection
/// methods are reached through the RuntimeAirportGenerator base and fill the prefab meshes from the
/// definition.
/// </summary>
public class MobileAirportGenerator : RuntimeAirportGenerator
{
    /// <summary>
    /// Root of every generated piece; all later objects are parented to it and positioned in its
    /// local space.
    /// </summary>
    private GameObject Airport;
    private GameObject Airbase;

    /// <summary>
    /// Kept so the coroutines, which run on later frames, can still read the definition passed to
    /// Build.
    /// </summary>
    private RAirportCompactDefinition airportCompactDefinition;
    /// <summary>
    /// Holds the runway MeshFilter as it is after CreateRunways has run.
    /// </summary>
    private MeshFilter runwaysMesh;
    
    public void Build(RAirportCompactDefinition airport )
    {
        // Must be stored before StartCoroutine below, because BuildAsync and its nested coroutines
        // read this field.
        airportCompactDefinition = airport;

        // The elevation goes to createChild; the "Airport" name given here is replaced right after
        // by the definition's name.
        Airport = RuntimeAirportGenerator.createChild(this.gameObject, "Airport", airport.AirportElevation);
        TargetTag airportTargetTag = Airport.AddComponent<TargetTag>();
        Airport.name = airport.name;
        airportTargetTag.Name = airport.AirportName;
        airportTargetTag.Distance = 6000f;
        airportTargetTag.IsWaypoint = true;

        // Runways, apron and taxi sit 0.1 units above the root, while the airbase below stays at
        // height 0.
        GameObject Runways = (GameObject)Instantiate(Resources.Load("rworld/c_airports/Runways"));
        Runways.name = "Runways";
        Runways.transform.parent = Airport.transform;
        Runways.transform.localPosition = Vector3.up * 0.1f;
        CreateRunways(Runways, airport);
        // Read after CreateRunways so the filter is the one that method worked on.
        runwaysMesh = Runways.GetComponent<MeshFilter>();

        UnityEngine.Object Prefab_Airbase = Resources.Load("rworld/c_airports/airbase");
        Airbase = (GameObject)Instantiate(Prefab_Airbase);
        Airbase.name = "streettaxi";
        Airbase.transform.parent = Airport.transform;
        Airbase.transform.localPosition = Vector3.up * 0.0f;
        // Layer 31 is also used for the Decal object built later.
        Airbase.layer = 31;
        CreateBase(Airbase, airport);
        
        // Added only after CreateBase, so the collider takes whatever mesh the airbase's
        // MeshFilter holds at that moment.
        Airbase.AddComponent<MeshCollider>();
        // Runway triggers and ILS markers are made synchronously, so they exist as soon as Build
        // returns.
        BuildRunwayAsset();

        // Everything after this point happens on later frames.
        StartCoroutine(BuildAsync());
    }

    /// <summary>
    /// Each "yield return StartCoroutine" waits for the nested coroutine to finish, so the order is
    /// fixed: apron, taxi, decal, buildings, lights, extrusion.
    /// </summary>
    IEnumerator BuildAsync()
    {
        yield return null; //this won't allow the code to cross on the same frame.

        GameObject Apron = (GameObject)Instantiate(Resources.Load("rworld/c_airports/Apron"));
        Apron.name = "Apron";
        Apron.transform.parent = Airport.transform;
        Apron.transform.localPosition = Vector3.up * 0.1f;
        // Apron and taxi both go on layer 15.
        Apron.layer = 15;
        Build_Ground_Asphalt_Projection(Apron, airportCompactDefinition);
        yield return null; //this won't allow the code to cross on the same frame.

        GameObject Taxi = (GameObject)Instantiate(Resources.Load("rworld/c_airports/Taxi"));
        Taxi.name = "Taxi";
        Taxi.transform.parent = Airport.transform;
        Taxi.transform.localPosition = Vector3.up * 0.1f;
        Taxi.layer = 15;
        Build_Ground_Asphalt_Projection_Taxi(Taxi, airportCompactDefinition);

        //building decal
        yield return StartCoroutine(BuildDecal());
        
        // Buildings are made only at quality levels 2 and above; at lower levels no Buildings
        // object exists.
        if (QualitySet.GlobalLevel > 1)
        {
            yield return StartCoroutine(BuildBuildings());
        }

        //light
        yield return StartCoroutine(BuildRunwayLight());

        //extrusion
        yield return StartCoroutine(BuildExtrusion());

        //disable
        yield return null; //this won't allow the code to cross on the same frame.
        // Disabling the component stops its per-frame callbacks; the generated objects stay in the
        // scene.
        enabled = false;
    }
    
    /// <summary>
    /// Reads three parallel arrays by the same index i: buildings, buildingsPositions and
    /// buildingsRotation, so the last two must be at least as long as the first. Rotation is a yaw
    /// in degrees about the up axis.
    /// </summary>
    IEnumerator BuildBuildings()
    {
        GameObject Buildings = new GameObject();
        Buildings.transform.parent = Airport.transform;
        Buildings.transform.localPosition = Vector3.zero;
        Buildings.transform.localEulerAngles = Vector3.zero;
        Buildings.name = "Buildings";

        for (int i = 0; i < airportCompactDefinition.buildings.Length; i++)
        {
            string buildingCode = airportCompactDefinition.buildings[i];
            // One building per frame: with n buildings the loop spans n frames before the LOD
            // setup runs.
            yield return null;

            GameObject building = new GameObject();
            building.transform.parent = Buildings.transform;
            building.transform.localPosition = airportCompactDefinition.buildingsPositions[i];
            building.transform.localEulerAngles = Vector3.up * airportCompactDefinition.buildingsRotation[i];
            building.name = buildingCode;

            // A null result means the code is not a designer building; the fallback path then
            // needs RAirportDesignerOtherBuilding.Build to create at least one child, since
            // GetChild(0) gets the BoxCollider.
            RAirportDesignerBuilding buildingDefinition = RAirportDesignerBuilding.DecodeByString(buildingCode);
            if (buildingDefinition != null)
            {
                buildingDefinition.Build(building);
                buildingDefinition.addCollider(building);
            }
            else
            {
                RAirportDesignerOtherBuilding.Build(building, buildingCode);
                building.transform.GetChild(0).gameObject.AddComponent<BoxCollider>();
            }
        }

        yield return null;

        // A single LOD level holding every renderer under Buildings, gathered only after all
        // buildings exist; the whole group is culled once it covers less than 30% of the screen
        // height.
        LODGroup lodGroup = Buildings.AddComponent<LODGroup>();
        LOD[] lods = new LOD[1];
        lods[0] = new LOD(0.3f, Buildings.GetComponentsInChildren<Renderer>());
        lodGroup.SetLODs(lods);
        lodGroup.RecalculateBounds();
    }

    /// <summary>
    /// Puts decal geometry on one MeshFilter through a MeshHelper: Join taxiways are drawn as lines
    /// first, then JoinZoned taxiways are drawn only where both ends meet a zone corner, with zone
    /// offsets taken from the vertex height range.
    /// </summary>
    IEnumerator BuildDecal()
    {
        GameObject Base = new GameObject();
        Base.transform.parent = Airport.transform;
        Base.transform.localPosition = Vector3.zero;
        Base.transform.localEulerAngles = Vector3.zero;
        Base.name = "Decal";
        Base.layer = 31;

        MeshFilter filter = Base.AddComponent<MeshFilter>();
        MeshHelper helper = new MeshHelper(ref filter);
        // A copy, so removing entries below leaves the definition's taxi array untouched.
        List<RAirportDesignerTaxi> waitingTaxiList = new List<RAirportDesignerTaxi>(airportCompactDefinition.taxis);
        RAirportDesignerTaxi removedtaxiway = null;

        List<RAirportDesigner_AirportMeshZone> zoneSet = new List<RAirportDesigner_AirportMeshZone>();
        // minY starts at infinity so the first vertex sets it; maxY starts at 0, so it never ends
        // up below 0.
        float minY = Mathf.Infinity;
        float maxY = 0;

        //build Join lines
        yield return null; //this won't allow the code to cross on the same frame.

        //build draw lines
        foreach (RAirportDesignerTaxi taxiway in airportCompactDefinition.taxis.Where(_ => _.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.Join))
        {
            // Each Join taxiway becomes one line from its start point to its end point, with its
            // normalized width.
            helper.FromLine(taxiway.startPoint, taxiway.endPoint, taxiway.NormalizedWidth);
            removedtaxiway = taxiway;
        }

        //zone calculation
        foreach (RAirportDesigner_AirportMeshZone zone in zoneSet)
        {
            // The offset is twice the vertical span: with minY -1 and maxY 2 it is -(-1 - 2) * 2 =
            // 6.
            zone.baseGroundsOffset_Y_top = -(minY - maxY) * 2;
            // The zone's two 2D ground corners give the four corners of a rectangle on the XZ
            // plane at height 0.
            Vector3[] v = new Vector3[] { new Vector3(zone.groundFrom.x, 0, zone.groundFrom.y),
                                          new Vector3(zone.groundFrom.x, 0, zone.groundTo.y),
                                          new Vector3(zone.groundTo.x, 0, zone.groundTo.y),
                                          new Vector3(zone.groundTo.x, 0, zone.groundFrom.y) };
            for (int i = 0; i < v.Length; i++)
            {
                // The test measures each corner's distance to the negated local position of the
                // airport root and compares it with 250 units.
                if (250f > (v[i] - new Vector3(-Airport.transform.localPosition.x,
                                                -Airport.transform.localPosition.y,
                                                -Airport.transform.localPosition.z)).magnitude)
                {
                    filter.sharedMesh.uv[i] = new Vector2(filter.sharedMesh.uv[1].x, zone.baseGroundsOffset_Y_top);
                    zone.allLow = false;
                    zone.subMeshGroundId = i;
                    filter.mesh.subMeshCount++;
                    zone.mr = filter.GetComponent<MeshRenderer>();
                    break;
                }
                else
                {
                    filter.sharedMesh.uv[i] = new Vector2(filter.sharedMesh.uv[i].x, 1);
                    zone.allLow = false;
                }
            }
            // When the zone is not all low, its renderer gets a material array sized to the
            // current submesh count.
            if(zone.allLow == false)
                zone.mr.sharedMaterials = new Material[filter.mesh.subMeshCount];
        }

        yield return null;

        //build join lines
        while (waitingTaxiList.Count>0)
        {
            // The loop runs over a copy because it removes items from waitingTaxiList; every
            // visited taxiway is removed whatever its type.
            List<RAirportDesignerTaxi> waitingTaxiList_copy = new List<RAirportDesignerTaxi>(waitingTaxiList);
            foreach (RAirportDesignerTaxi taxiway in waitingTaxiList_copy)
            {
                if (taxiway.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.JoinZoned)
                {
                    foreach (RAirportDesigner_AirportMeshZone zone in zoneSet)
                    {
                        // A zone matches when both the start and the end of the taxiway lie within
                        // 10 units of either groundFrom or groundTo; for example, a start at (0,0)
                        // is 7.07 from a corner at (5,5), so it counts.
                        if( ((zone.groundFrom - taxiway.startPoint).magnitude <= 10.0f ||
                            (zone.groundTo   - taxiway.startPoint).magnitude <= 10.0f ) &&
                            ((zone.groundFrom - taxiway.endPoint).magnitude <= 10.0f ||
                            (zone.groundTo   - taxiway.endPoint).magnitude <= 10.0f ))
                        {
                            helper.FromLine(taxiway.startPoint, taxiway.endPoint, taxiway.NormalizedWidth);
                                                        
                            // Updates the running height range from the helper's vertices; that
                            // range feeds the offset on the next line.
                            foreach (Vector3 v in helper.Vertices) { if (v.y < minY) minY = v.y; if (v.y > maxY) maxY = v.y; }

                            zone.baseGroundsOffset_Y_top = -(minY-maxY)*2;
                            // Writes the helper's UVs into the mesh UV channel numbered by the
                            // zone's subMeshGroundId.
                            filter.sharedMesh.SetUVs(zone.subMeshGroundId, helper.UVs);
                            removedtaxiway = taxiway;
                        }
                    }
                }
                else if(taxiway.taxiType == RAirportDesignerTaxi.RAirportDesignerTaxiTypeEnum.Join)
                {
                    // Drawn already in the first pass.
                    removedtaxiway = taxiway;
                }
                waitingTaxiList.Remove(taxiway);
            }
        }
    }

    /// <summary>
    /// For each runway, in definition order, makes a trigger box over the runway and an RW_ILS
    /// marker near each end; index is the runway's position in that order.
    /// </summary>
    void BuildRunwayAsset()
    {
        int index = 0;
        int count = 0;
        foreach (var item in airportCompactDefinition.runways)
        {
            count++;
            GameObject helper_relative = new GameObject();
            helper_relative.transform.parent = Airport.transform;
            // The 2D offset maps x to local x and y to local z, and orientation is a yaw in
            // degrees.
            helper_relative.transform.localPosition = new Vector3(item.offset.x, 0, item.offset.y);
            helper_relative.transform.localEulerAngles = new Vector3( 0, item.orientation, 0 );

            helper_relative.layer = 2; // Ignore Raycast
            var collider = helper_relative.AddComponent<BoxCollider>();
            // The box is 1% wider and longer than the runway and 100 high, centred at 50 so it
            // spans ground to 100; a 45 by 3000 runway gives 45.45 by 100 by 3030.
            collider.size = new Vector3(item.NormalizedWidth * 1.01f, 100, item.lenght * 1.01f);
            collider.center = new Vector3(0, 50, 0);
            collider.isTrigger = true;
            helper_relative.gameObject.name = "over_runway";

            GameObject helper_ILS0 = new GameObject();
            helper_ILS0.transform.parent = helper_relative.transform;
            // The high end marker sits 156 units in from the forward end and faces back along the
            // runway; a length of 3000 puts it at z = 1344.
            helper_ILS0.transform.localPosition = Vector3.forward * (item.lenght/2 - 156);
            helper_ILS0.transform.localEulerAngles = Vector3.up * 180; 
            helper_ILS0.name = "h_ident";
            RW_ILS RWh = helper_ILS0.AddComponent<RW_ILS>();
            RWh.runwayIndex = index;
            RWh.runwayIdent = item.high_Ident;
            // The ID joins airport name, runway index and ident with underscores, so an airport
            // named A, runway 1 and ident 09 give "A_1_09".
            RWh.ILS_ID = string.Format("{0}_{1}_{2}", airportCompactDefinition.name, index, item.high_Ident);
            // The low end gets index * 10 and the high end index * 10 + 1, so runway 2 gives 20
            // and 21 and the two ends of a runway stay next to each other.
            RWh.runwayOrder = (index * 10) + 1;

            GameObject helper_ILS1 = new GameObject();
            helper_ILS1.transform.parent = helper_relative.transform;
            // Mirror of the high marker at the opposite end, facing forward.
            helper_ILS1.transform.localPosition = -Vector3.forward * (item.lenght/2 - 156);
            helper_ILS1.transform.localEulerAngles = Vector3.up * 0; 
            helper_ILS1.name = "l_ident";
            RW_ILS RWl = helper_ILS1.AddComponent<RW_ILS>();
            RWl.runwayIndex = index;
            RWl.runwayIdent = item.low_Ident;
            RWl.ILS_ID = string.Format("{0}_{1}_{2}", airportCompactDefinition.name, index, item.low_Ident);
            RWl.runwayOrder = (index * 10);


            index++;
        }
    }

    /// <summary>
    /// For each runway, one per frame, adds edge halos along both sides, directional halo prefabs
    /// at both ends, and ALSFII approach prefabs at both ends on wider runways.
    /// </summary>
    IEnumerator BuildRunwayLight()
    {
        GameObject RunwayLight = new GameObject();
        RunwayLight.transform.parent = Airport.transform;
        RunwayLight.transform.localPosition = Vector3.zero;
        RunwayLight.transform.localEulerAngles = Vector3.zero;
        RunwayLight.name = "light";

        int index = 0; //Lights index

        int wtfindex = 0;
        foreach (RAirportDesignerRunway item in airportCompactDefinition.runways)
        {
            yield return null;

            wtfindex++;
            /*--- START RUNWAY ---*/
            GameObject runway_light = new GameObject();
            runway_light.transform.parent = Airport.transform;
            runway_light.transform.localPosition = new Vector3(item.offset.x, 0, item.offset.y);
            runway_light.transform.localEulerAngles = new Vector3( 0, item.orientation, 0 );
            runway_light.name = "runway_light";

            /*--- HALO EDGES ---*/
            List<CyvavanHaloGenerator.CyvavanHaloDef> haloSet = new List<CyvavanHaloGenerator.CyvavanHaloDef>();
            // Cast to int truncates, so a width of 45 puts the edge lights 22 units from the
            // centre line.
            int lateralhalfdistance = (int)(item.width / 2f);
            // Removes the 1% margin and halves the length; a length of 3030 gives 1500.
            float runwaydistance = (item.lenght / 1.01f) / 2f;

            float distanceperitem = 40;
            // Below quality level 2 the spacing doubles to 80, which roughly halves the edge light
            // count.
            if(QualitySet.GlobalLevel < 2)
                distanceperitem = 80;

            Transform runwayLight_transform = runway_light.transform;
            Transform Airport_transform = Airport.transform;

            // Steps inward from one spacing short of the end down to half a spacing, adding four
            // halos per step to cover both ends and both sides. With 1500 and 40, i runs 1460,
            // 1420 ... 20, which is 37 steps and 148 halos.
            for (float i = runwaydistance - distanceperitem; i >= distanceperitem / 2f; i -= distanceperitem)
            {
                // The centre comes from runway_light's local position relative to the airport,
                // raised 0.5 units.
                var position = runwayLight_transform.localPosition + Vector3.up * 0.5f;
                var forward = Airport_transform.TransformDirection(runwayLight_transform.forward);
                var right = Airport_transform.TransformDirection(runwayLight_transform.right);
                haloSet.Add(new CyvavanHaloGenerator.CyvavanHaloDef(position + forward * i + right * lateralhalfdistance, 1, Color.white));
                haloSet.Add(new CyvavanHaloGenerator.CyvavanHaloDef(position + forward * i - right * lateralhalfdistance, 1, Color.white));
                haloSet.Add(new CyvavanHaloGenerator.CyvavanHaloDef(position - forward * i + right * lateralhalfdistance, 1, Color.white));
                haloSet.Add(new CyvavanHaloGenerator.CyvavanHaloDef(position - forward * i - right * lateralhalfdistance, 1, Color.white));
            }
            CyvavanHaloGenerator halogenerator = new CyvavanHaloGenerator();
            // One halo object per runway, using the world manager's halo material, then reset to
            // the Airport root's origin and rotation.
            var runwayskirt = halogenerator.CreateHaloGameObject(haloSet.ToArray(), RW_WorldManager.instance.HaloMaterial);
            runwayskirt.transform.parent = Airport_transform;
            runwayskirt.transform.localPosition = Vector3.zero;
            runwayskirt.transform.localRotation = Quaternion.identity;
            runwayskirt.name = "REL";
            /*--- HALO CENTER ---*/

            GameObject runwayDirectionalLightBase = Instantiate(Resources.Load("rworld/prefabs/HaloDirectional_" + item.NormalizedWidth)) as GameObject;
            runwayDirectionalLightBase.transform.parent = runway_light.transform;
            // The prefab path uses the normalized width (for example "HaloDirectional_45"); this
            // copy sits at the forward end, unrotated.
            runwayDirectionalLightBase.transform.localPosition = Vector3.forward * (item.lenght/2f);
            runwayDirectionalLightBase.transform.localEulerAngles = Vector3.zero;
            runwayDirectionalLightBase.name = "HaloDirectional_" + item.NormalizedWidth;

            yield return null;

            // The second copy is cloned from the first instance, then moved to the other end and
            // turned 180 degrees.
            GameObject runwayDirectionalLightBase_second = Instantiate(runwayDirectionalLightBase);
            runwayDirectionalLightBase_second.transform.parent = runway_light.transform;
            runwayDirectionalLightBase_second.transform.localPosition = Vector3.forward * (-item.lenght / 2f);
            runwayDirectionalLightBase_second.transform.localEulerAngles = Vector3.up * 180; 
            runwayDirectionalLightBase_second.name = "HaloDirectional_" + item.NormalizedWidth;

            yield return null;

            // Approach lights are added only for RunwayWidthIndex 3 and above, placed at the same
            // two points as the directional halos.
            if (item.RunwayWidthIndex >= 3)
            {
                GameObject runwayALSFII = Instantiate( Resources.Load("rworld/prefabs/ALSFII_45") ) as GameObject;
                runwayALSFII.name = "ALSFII_45";
                runwayALSFII.transform.parent = runway_light.transform;
                runwayALSFII.transform.localPosition = runwayDirectionalLightBase.transform.localPosition;
                runwayALSFII.transform.localEulerAngles = Vector3.zero;

                yield return null;

                GameObject runwayALSFII_second = Instantiate(runwayALSFII);
                runwayALSFII_second.name = "ALSFII_45";
                runwayALSFII_second.transform.parent = runway_light.transform;
                runwayALSFII_second.transform.localPosition = runwayDirectionalLightBase_second.transform.localPosition;
                runwayALSFII_second.transform.localEulerAngles = Vector3.up * 180;

                yield return null;
            }

            index++;
        }

        yield return null;
    }

    /// <summary>
    /// Runs only when AirportBaseIs3d is set. It gives an extrudebase prefab the airbase's mesh,
    /// then builds a closed wall reaching 32 units down along basePoints.
    /// </summary>
    IEnumerator BuildExtrusion()
    {
        if (airportCompactDefinition.AirportBaseIs3d)
        {
            //CLONING GROUND HERE
            GameObject baseclone = Instantiate(Resources.Load("rworld/c_airports/extrudebase")) as GameObject;
            baseclone.name = "ExtrusionBase";
            MeshFilter cloneFilter =  baseclone.GetComponent<MeshFilter>();
            MeshFilter DesignerDefinedMesh = Airbase.GetComponent<MeshFilter>();
            // Assigning sharedMesh makes both filters point to the same Mesh object.
            cloneFilter.sharedMesh = DesignerDefinedMesh.sharedMesh;

            baseclone.transform.parent = Airbase.transform;
            baseclone.transform.localPosition = Vector3.zero;
            baseclone.transform.localEulerAngles = Vector3.zero;
            /***********************************/
            /***********  EXTRUSION ************/
            /***********************************/
            GameObject extrusion = (GameObject)Instantiate(Resources.Load("rworld/c_airports/Extrusion"));
            extrusion.name = "Extrusion";
            extrusion.transform.parent = Airport.transform;
            extrusion.transform.localPosition = Vector3.zero;
            
            yield return null; //this won't allow the code to cross on the same frame.

            MeshFilter filter = extrusion.GetComponent<MeshFilter>();
            filter.sharedMesh = new Mesh();
            // The new mesh is reset before triangles and UVs are set at the end.
            MeshHelper.ResetMesh(filter.sharedMesh);

            List<Vector3> absolutePositions = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uvs = new List<Vector2>();

            // At least two base points are needed; otherwise SetTriangles below receives empty
            // lists.
            if (airportCompactDefinition.basePoints.Length > 1)
            {
                int index = 0;
                foreach (Vector3 item in airportCompactDefinition.basePoints)
                {
                    // Each base point adds a top vertex and one 32 units lower, so point k owns
                    // vertices 2k and 2k+1.
                    absolutePositions.Add(item);
                    absolutePositions.Add(item - Vector3.up * 32);
                    // Two triangles join this pair to the next pair; for the last point, the next
                    // pair is the closing copy of point 0 added after the loop. With 3 points the
                    // last quad uses vertices 4, 5, 6 and 7.
                    int lastVertice1 = index + 2;
                    int lastVertice2 = index + 3;

                    // With InvertCulling set, the winding order is reversed, which flips the side
                    // the wall faces.
                    if (!airportCompactDefinition.AirportBaseIs3d_InvertCulling)
                    {
                        triangles.Add(index);
                        triangles.Add(index + 1);
                        triangles.Add(lastVertice2);

                        triangles.Add(index);
                        triangles.Add(lastVertice2);
                        triangles.Add(lastVertice1);
                    }
                    else
                    {
                        triangles.Add(lastVertice2);
                        triangles.Add(index + 1);
                        triangles.Add(index);

                        triangles.Add(lastVertice1);
                        triangles.Add(lastVertice2);
                        triangles.Add(index);
                    }
                    index = index + 2;
                }

                // A duplicate of the first point closes the wall, so the seam gets its own U value
                // at the full perimeter length.
                absolutePositions.Add(airportCompactDefinition.basePoints[0]);
                absolutePositions.Add(airportCompactDefinition.basePoints[0] - Vector3.up * 32);

                float totalLength = 0;
                Vector3 lastPoint = airportCompactDefinition.basePoints[0];

                // Runs Length + 1 times, so there is one UV pair per vertex pair, and the extra
                // pass reuses point 0. U is the running length divided by 2, V is 0 at the top and
                // 1 at the bottom. A square with 10-unit sides gives U = 0, 5, 10, 15, 20.
                for (int i = 0; i <= airportCompactDefinition.basePoints.Length; i++)
                {
                    Vector3 currentPoint = airportCompactDefinition.basePoints[0];
                    if (i < airportCompactDefinition.basePoints.Length)
                        currentPoint = airportCompactDefinition.basePoints[i];

                    float currentDistance = (currentPoint - lastPoint).magnitude;
                    float endPoint = currentDistance + totalLength;

                    uvs.Add(new Vector2(endPoint / 2f, 0));
                    uvs.Add(new Vector2(endPoint / 2f, 1));

                    totalLength = endPoint;
                    lastPoint = currentPoint;
                }
            }

            // Called even when there are too few base points, in which case the lists are empty.
            MeshHelper.SetTriangles(filter.sharedMesh, absolutePositions, triangles.ToArray(), uvs);
        }
    }
}
