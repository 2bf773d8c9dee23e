/*
 * Keeps a 3x3 grid of terrain tiles under the active aircraft near a pole, where position is
 * tracked as distance and bearing from a pole point rather than on a latitude/longitude grid.
 * LoadWorld(IUpdateProgress) places the pole point and snaps the start pixel, then Update builds
 * one tile per frame before linking neighbours and setting Loaded; the (int, int) overload does
 * the whole build in one call. Once loaded, FixedUpdate turns the aircraft position into latitude,
 * longitude and PoleHeading for RW_WorldManager. When the aircraft passes 500 units beyond the
 * middle tile, the grid either shifts one tile and recycles the far row or column, or, if latitude
 * has drifted too far, hands a full reload back to RW_WorldManager. IsLoading blocks further
 * shifts until setNeighbors clears it, and the static helpers convert between degrees and a
 * Mercator pixel grid.
 */
using UnityEngine;

public partial class RW_TerrainManagerPolar : MonoBehaviour
{
    /// <summary>
    /// Initialize reads only the alpha channel of the first 65x65 pixels; Unity's GetPixel needs
    /// the texture to be readable.
    /// </summary>
    public Texture2D heightNoise;

    /// <summary>
    /// Initialize copies these slots into terrainPart in row-major order: Terrain1 to Terrain3 fill
    /// row 0 (the +z row), Terrain4 to Terrain6 the middle row, and Terrain7 to Terrain9 row 2 (the
    /// -z row). loadTerrains still calls InitTerrain through these fields, so all nine must be
    /// assigned.
    /// </summary>
    public RW_TerrainPartPolar Terrain1;
    public RW_TerrainPartPolar Terrain2;
    public RW_TerrainPartPolar Terrain3;
    public RW_TerrainPartPolar Terrain4;
    public RW_TerrainPartPolar Terrain5;
    public RW_TerrainPartPolar Terrain6;
    public RW_TerrainPartPolar Terrain7;
    public RW_TerrainPartPolar Terrain8;
    public RW_TerrainPartPolar Terrain9;

    [HideInInspector]
    public float[] Noise;

    [HideInInspector]
    public RW_TerrainPartPolar[,] terrainPart;

    [HideInInspector]
    public float CurrentLatitude;
    [HideInInspector]
    public float CurrentLongitude;

    [HideInInspector]
    public float LongitudeWidth;
    [HideInInspector]
    public float LatitudeHeight;
    [HideInInspector]
    public bool Loaded;
    [HideInInspector]
    public bool IsLoading;

    [HideInInspector]
    public int PxStartX = 256;
    [HideInInspector]
    public int PxStartY = 256;

    [HideInInspector]
    public int pxoffsetx = 0;
    [HideInInspector]
    public int pxoffsety = 0;

    /// <summary>
    /// Step of the staged load in Update, running from 0 to 9.
    /// </summary>
    private int index;

    /// <summary>
    /// Listener for the current staged load; it may be null, and each use checks for that.
    /// </summary>
    private IUpdateProgress updateProgress;

    /// <summary>
    /// Set once by Initialize and never cleared, so Init runs on the tiles only once per instance.
    /// </summary>
    private bool initialized = false;

    private float polarStartLongitude;

    [HideInInspector]
    public Vector3 poloPosition;

    /// <summary>
    /// Allocates the empty 3x3 grid; the cells stay null until Initialize fills them.
    /// </summary>
    public RW_TerrainManagerPolar()
    {
        terrainPart = new RW_TerrainPartPolar[3, 3];

        poloPosition = Vector3.zero;
    }

    /// <summary>
    /// Later calls from either LoadWorld overload do nothing, so a reload does not re-sample Noise
    /// or reset the grid. Init(this) runs only after all nine cells are filled.
    /// </summary>
    public void Initialize()
    {
        if (!initialized)
        {
            Noise = new float[65 * 65];

            for (int i = 0; i < 65; i++)
            {
                for (int j = 0; j < 65; j++)
                {
                    // Pixel column j and row i map to j + i * 65; for example, pixel (3, 1) lands
                    // at index 68.
                    Noise[j + i * 65] = heightNoise.GetPixel(j, i).a;
                }
            }

            initialized = true;

            terrainPart[0, 0] = Terrain1;
            terrainPart[1, 0] = Terrain2;
            terrainPart[2, 0] = Terrain3;
            terrainPart[0, 1] = Terrain4;
            terrainPart[1, 1] = Terrain5;
            terrainPart[2, 1] = Terrain6;
            terrainPart[0, 2] = Terrain7;
            terrainPart[1, 2] = Terrain8;
            terrainPart[2, 2] = Terrain9;

            terrainPart[0, 0].Init(this);
            terrainPart[1, 0].Init(this);
            terrainPart[2, 0].Init(this);
            terrainPart[0, 1].Init(this);
            terrainPart[1, 1].Init(this);
            terrainPart[2, 1].Init(this);
            terrainPart[0, 2].Init(this);
            terrainPart[1, 2].Init(this);
            terrainPart[2, 2].Init(this);
        }
    }

    /// <summary>
    /// Mercator y: ln((1 + sin lat) / cos lat) is 0 at the equator, so latitude 0 gives 5376, and
    /// it grows without bound toward +/-90, where cos reaches 0.
    /// </summary>
    public static float CalculatePixelFromLatitude(float lat)
    {
        return 5376f + 2607.5945f * Mathf.Log((1f + Mathf.Sin(lat * Mathf.Deg2Rad)) / Mathf.Cos(lat * Mathf.Deg2Rad));
    }

    public static float CalculateLatitudeFromPixel(float y)
    {
        // Exact inverse of CalculatePixelFromLatitude, since asin(tanh(t)) undoes ln((1 + sin) /
        // cos); y = 5376 returns 0. Tanh comes from System.Math in double precision, because Mathf
        // has no Tanh.
        return Mathf.Asin((float)System.Math.Tanh((y - 5376d) / 2607.594515054685)) * 180f / Mathf.PI;
    }

    public static float CalculatePixelFromLongitude(float lon)
    {
        // Linear map from -180..180 onto 0..16384; for example, 0 gives 8192 and 90 gives 12288.
        return (180f + lon) / 360f * 16384f;
    }

    public static float CalculateLongitudeFromPixel(float x)
    {
        // Inverse of CalculatePixelFromLongitude. Values outside 0..16384 are wrapped by a single
        // turn: x = 18432 gives 225, which becomes -135.
        float lon = -180f + x / 16384f * 360f;
        if (lon > 180f)
        {
            lon -= 360;
        }
        else if (lon < -180f)
            lon += 360f;
        return lon;
    }

    public void LoadWorld()
    {
        // Same as the progress overload, with no listener.
        LoadWorld(null);
    }

    /// <summary>
    /// Only prepares state. Update builds the tiles over the next ten frames, one step per frame,
    /// so callers must wait for Loaded or for Completed.
    /// </summary>
    public void LoadWorld(IUpdateProgress updateProgress)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        enabled = true;
        index = 0;
        Loaded = false;
        IsLoading = true;

        float latitude = RW_WorldManager.instance.CurrentLatitude;
        float longitude = RW_WorldManager.instance.CurrentLongitude;
        // FixedUpdate reads the longitude as this one less the pole heading, so heading 0 (the pole
        // due north, or south, of the origin) is the load's longitude.
        polarStartLongitude = longitude;

        this.updateProgress = updateProgress;

        // Puts the pole ahead on +z in the north and behind on -z in the south, at 111656 units
        // per degree; latitude 80 gives z = 1116560, and latitude -80 gives z = -1116560.
        if (latitude > 0)
        {
            poloPosition = new Vector3(0, 0, (90f - latitude) * 111656f);
        }
        else
        {
            poloPosition = new Vector3(0, 0, (-90f - latitude) * 111656f);
        }
        
        Initialize();

        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        LongitudeWidth = LatitudeHeight = RW_WorldManager.instance.LatitudeHeight;

        float pixelY = CalculatePixelFromLatitude(latitude);
        float pixelX = CalculatePixelFromLongitude(longitude);

        // Steps back 16 pixels, then snaps down to a multiple of 16: a pixel 100 past
        // PxAbsQuadroStartX gives floor(84 / 16) * 16 = 80.
        PxStartX = Mathf.FloorToInt((pixelX - RW_WorldManager.instance.PxAbsQuadroStartX - 16) / 16) * 16;
        PxStartY = Mathf.FloorToInt((pixelY - RW_WorldManager.instance.PxAbsQuadroStartY - 16) / 16) * 16;


        pxoffsetx = 0;
        pxoffsety = 0;
    }

    /// <summary>
    /// Each frame handles one step and advances index. Once step 9 clears IsLoading, nothing more
    /// happens here until the next load.
    /// </summary>
    void Update()
    {
        if (IsLoading)
        {
            switch (index)
            {
                case 0: 
                    // Tile origins sit at -1.5, -0.5 and +0.5 widths on x and at +0.5, -0.5 and
                    // -1.5 heights on z, so row 0 is the +z row and the middle tile starts at
                    // (-W/2, -H/2).
                    terrainPart[0, 0].transform.localPosition = new Vector3(-LongitudeWidth / 2 * 3, 0, +LatitudeHeight / 2);
                    terrainPart[1, 0].transform.localPosition = new Vector3(-LongitudeWidth / 2, 0, +LatitudeHeight / 2);
                    terrainPart[2, 0].transform.localPosition = new Vector3(+LongitudeWidth / 2, 0, +LatitudeHeight / 2);
                    terrainPart[0, 1].transform.localPosition = new Vector3(-LongitudeWidth / 2 * 3, 0, -LatitudeHeight / 2);
                    terrainPart[1, 1].transform.localPosition = new Vector3(-LongitudeWidth / 2, 0, -LatitudeHeight / 2);
                    terrainPart[2, 1].transform.localPosition = new Vector3(+LongitudeWidth / 2, 0, -LatitudeHeight / 2);
                    terrainPart[0, 2].transform.localPosition = new Vector3(-LongitudeWidth / 2 * 3, 0, -LatitudeHeight / 2 * 3);
                    terrainPart[1, 2].transform.localPosition = new Vector3(-LongitudeWidth / 2, 0, -LatitudeHeight / 2 * 3);
                    terrainPart[2, 2].transform.localPosition = new Vector3(+LongitudeWidth / 2, 0, -LatitudeHeight / 2 * 3);
                    
                    terrainPart[0, 0].InitTerrain();

                    // LoadTerrain takes the column and the row counted from the -z side, so grid
                    // row 0 loads as 2 and row 2 loads as 0.
                    terrainPart[0, 0].LoadTerrain(0, 2);
                    break;
                case 1: terrainPart[1, 0].InitTerrain();
                    terrainPart[1, 0].LoadTerrain(1, 2);
                    break;
                case 2: terrainPart[2, 0].InitTerrain();
                    terrainPart[2, 0].LoadTerrain(2, 2);
                    break;
                case 3: terrainPart[0, 1].InitTerrain();
                    terrainPart[0, 1].LoadTerrain(0, 1);
                    break;
                case 4: terrainPart[1, 1].InitTerrain();
                    terrainPart[1, 1].LoadTerrain(1, 1);
                    break;
                case 5: terrainPart[2, 1].InitTerrain();
                    terrainPart[2, 1].LoadTerrain(2, 1);
                    break;
                case 6: terrainPart[0, 2].InitTerrain();
                    terrainPart[0, 2].LoadTerrain(0, 0);
                    break;
                case 7: terrainPart[1, 2].InitTerrain();
                    terrainPart[1, 2].LoadTerrain(1, 0);
                    break;
                case 8: terrainPart[2, 2].InitTerrain();
                    terrainPart[2, 2].LoadTerrain(2, 0);
                    break;
                // Neighbours are linked only after all nine tiles have loaded. setNeighbors also
                // clears IsLoading, and this step then clears it again alongside setting Loaded.
                case 9:
                    setNeighbors();
                    Resources.UnloadUnusedAssets();
                    
                    IsLoading = false;
                    Loaded = true;

                    RW_WorldManager.instance.Repos();
                    RW_SkyDome.instance.refreshSkyboxCube();

                    if (updateProgress != null)
                    {
                        updateProgress.Completed();
                    }
                    break;
            }

            if (updateProgress != null)
            {
                // Reports 0, 1/9 and so on up to 1; step 9 reports 1 after Completed has already
                // been called.
                updateProgress.UpdateProgress((float)index / 9);
            }

            if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

            index++;
        }
    }

    /// <summary>
    /// Immediate reload at a given pixel origin. Unlike the other overload, it leaves pxoffsetx,
    /// pxoffsety, Loaded and the tile size as they were, so it relies on an earlier
    /// LoadWorld(IUpdateProgress) having set LongitudeWidth and LatitudeHeight.
    /// </summary>
    public void LoadWorld(int pxstartx, int pxstarty)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        enabled = true;
        Initialize();
        PxStartX = pxstartx;
        PxStartY = pxstarty;
        loadTerrains();
    }

    /// <summary>
    /// Does in one call what Update spreads over ten frames: the same placement, all nine
    /// InitTerrain calls, then all nine loads. Neighbours are linked 0.1 s later through Invoke,
    /// and that is also when IsLoading is cleared.
    /// </summary>
    private void loadTerrains()
    {
        
        terrainPart[0, 0].transform.localPosition = new Vector3(-LongitudeWidth / 2 * 3, 0, +LatitudeHeight / 2);
        terrainPart[1, 0].transform.localPosition = new Vector3(-LongitudeWidth / 2, 0, +LatitudeHeight / 2);
        terrainPart[2, 0].transform.localPosition = new Vector3(+LongitudeWidth / 2, 0, +LatitudeHeight / 2);
        terrainPart[0, 1].transform.localPosition = new Vector3(-LongitudeWidth / 2 * 3, 0, -LatitudeHeight / 2);
        terrainPart[1, 1].transform.localPosition = new Vector3(-LongitudeWidth / 2, 0, -LatitudeHeight / 2);
        terrainPart[2, 1].transform.localPosition = new Vector3(+LongitudeWidth / 2, 0, -LatitudeHeight / 2);
        terrainPart[0, 2].transform.localPosition = new Vector3(-LongitudeWidth / 2 * 3, 0, -LatitudeHeight / 2 * 3);
        terrainPart[1, 2].transform.localPosition = new Vector3(-LongitudeWidth / 2, 0, -LatitudeHeight / 2 * 3);
        terrainPart[2, 2].transform.localPosition = new Vector3(+LongitudeWidth / 2, 0, -LatitudeHeight / 2 * 3);

        
        // InitTerrain goes through the TerrainN fields while LoadTerrain below goes through the
        // grid. Both cover the same nine objects, although after shifts a field may sit in a
        // different cell.
        Terrain1.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain2.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain3.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain4.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain5.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain6.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain7.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain8.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        Terrain9.InitTerrain();
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        
        terrainPart[0, 0].LoadTerrain(0, 2);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[1, 0].LoadTerrain(1, 2);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[2, 0].LoadTerrain(2, 2);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[0, 1].LoadTerrain(0, 1);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[1, 1].LoadTerrain(1, 1);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[2, 1].LoadTerrain(2, 1);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[0, 2].LoadTerrain(0, 0);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[1, 2].LoadTerrain(1, 0);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        terrainPart[2, 2].LoadTerrain(2, 0);
        if (QualitySet.forceMemoryRelease) Resources.UnloadUnusedAssets();

        // Invoke looks the method up by its name string, so renaming setNeighbors breaks this call
        // and the shift methods' calls without a compile error.
        Invoke("setNeighbors", 0.1f);

        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Links each tile to its left, top, right and bottom neighbour in that argument order, passing
    /// null at the grid's edges; top is the row with the lower index, on the +z side. Clearing
    /// IsLoading here ends any load or shift.
    /// </summary>
    private void setNeighbors()
    {
        terrainPart[0, 0].PartTerrain.SetNeighbors( null, null, terrainPart[1, 0].PartTerrain, terrainPart[0, 1].PartTerrain);
        terrainPart[1, 0].PartTerrain.SetNeighbors(terrainPart[0, 0].PartTerrain, null, terrainPart[2, 0].PartTerrain, terrainPart[1, 1].PartTerrain);
        terrainPart[2, 0].PartTerrain.SetNeighbors(terrainPart[1, 0].PartTerrain, null, null, terrainPart[2, 1].PartTerrain);
        terrainPart[0, 1].PartTerrain.SetNeighbors(null, terrainPart[0, 0].PartTerrain, terrainPart[1, 1].PartTerrain, terrainPart[0, 2].PartTerrain);
        terrainPart[1, 1].PartTerrain.SetNeighbors(terrainPart[0, 1].PartTerrain, terrainPart[1, 0].PartTerrain, terrainPart[2, 1].PartTerrain, terrainPart[1, 2].PartTerrain);
        terrainPart[2, 1].PartTerrain.SetNeighbors(terrainPart[1, 1].PartTerrain, terrainPart[2, 0].PartTerrain, null, terrainPart[2, 2].PartTerrain);
        terrainPart[0, 2].PartTerrain.SetNeighbors(null, terrainPart[0, 1].PartTerrain, terrainPart[1, 2].PartTerrain, null);
        terrainPart[1, 2].PartTerrain.SetNeighbors(terrainPart[0, 2].PartTerrain, terrainPart[1, 1].PartTerrain, terrainPart[2, 2].PartTerrain, null);
        terrainPart[2, 2].PartTerrain.SetNeighbors(terrainPart[1, 2].PartTerrain, terrainPart[2, 1].PartTerrain, null, null);
        
        IsLoading = false;
    }

    /// <summary>
    /// Runs when the aircraft passes the +z edge. If latitude has drifted more than 16 degrees from
    /// MapCenterLatitude, RW_WorldManager rebuilds the world at the current coordinates; otherwise
    /// the grid shifts one row.
    /// </summary>
    private void upPolar()
    {
        if (Mathf.Abs(RW_WorldManager.instance.MapCenterLatitude - CurrentLatitude) > 16f)
        {
            // The new yaw is the old yaw minus PoleHeading, and the camera group turns about the
            // origin by the same angle; for example, yaw 30 with PoleHeading 10 gives yaw 20.
            float h = RW_WorldManager.instance.PoleHeading - Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.y;
            Level.ActiveLevel.ActiveAircraft.transform.eulerAngles = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.x, -h, Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.z);
            Level.ActiveLevel.CameraGroup.transform.position = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.position.x - Level.ActiveLevel.CameraGroup.transform.position.x, Level.ActiveLevel.CameraGroup.transform.position.y, Level.ActiveLevel.ActiveAircraft.transform.position.z - Level.ActiveLevel.CameraGroup.transform.position.z);
            Level.ActiveLevel.CameraGroup.transform.RotateAround(Vector3.zero, Vector3.up, -h);
            RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
        }
        else
        {
            IsLoading = true;

            // Moves the pole with the tiles, which up() shifts by -LatitudeHeight on z.
            poloPosition = new Vector3(poloPosition.x, poloPosition.y, poloPosition.z - LatitudeHeight);
            up();
        }

        if (Master.Replay) Level.ActiveLevel.ResetCameraCinema();
    }

    /// <summary>
    /// Runs when the aircraft enters row 0. Rows 0 and 1 move one tile toward -z, row 2's objects
    /// move to row 0's old place and reload, and the array rotates to match. Row 0's positions are
    /// saved first because each assignment overwrites a position still needed.
    /// </summary>
    private void up()
    {
        pxoffsety++;
        Debug.Log("UP");

        Vector3 p00 = terrainPart[0, 0].transform.position;
        Vector3 p10 = terrainPart[1, 0].transform.position;
        Vector3 p20 = terrainPart[2, 0].transform.position;

        RW_TerrainPartPolar t02 = terrainPart[0, 2];
        RW_TerrainPartPolar t12 = terrainPart[1, 2];
        RW_TerrainPartPolar t22 = terrainPart[2, 2];

        terrainPart[0, 0].transform.position = terrainPart[0, 1].transform.position;
        terrainPart[1, 0].transform.position = terrainPart[1, 1].transform.position;
        terrainPart[2, 0].transform.position = terrainPart[2, 1].transform.position;
        terrainPart[0, 1].transform.position = terrainPart[0, 2].transform.position;
        terrainPart[1, 1].transform.position = terrainPart[1, 2].transform.position;
        terrainPart[2, 1].transform.position = terrainPart[2, 2].transform.position;
        terrainPart[0, 2].transform.position = p00;
        terrainPart[1, 2].transform.position = p10;
        terrainPart[2, 2].transform.position = p20;

        terrainPart[0, 2] = terrainPart[0, 1];
        terrainPart[1, 2] = terrainPart[1, 1];
        terrainPart[2, 2] = terrainPart[2, 1];
        terrainPart[0, 1] = terrainPart[0, 0];
        terrainPart[1, 1] = terrainPart[1, 0];
        terrainPart[2, 1] = terrainPart[2, 0];
        terrainPart[0, 0] = t02;
        terrainPart[1, 0] = t12;
        terrainPart[2, 0] = t22;

        // Only the recycled row reloads; the third argument is 0, 1 or 2 by column.
        terrainPart[0, 0].LoadTerrain( 0, 2, 0);
        terrainPart[1, 0].LoadTerrain( 1, 2, 1f);
        terrainPart[2, 0].LoadTerrain( 2, 2, 2f);
        // Passes the same one-tile delta the tiles moved to RW_WorldManager.
        RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(0, -LatitudeHeight));
        TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
        // IsLoading stays true for 3 seconds, so no second shift can start before setNeighbors
        // runs.
        Invoke("setNeighbors", 3f);
    }

    /// <summary>
    /// Mirror of upPolar for the -z edge, with the same 16-degree limit; the pole and the grid move
    /// by +LatitudeHeight.
    /// </summary>
    private void downPolar()
    {
        if (Mathf.Abs(RW_WorldManager.instance.MapCenterLatitude - CurrentLatitude) > 16f)
        {
            float h = RW_WorldManager.instance.PoleHeading - Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.y;
            Level.ActiveLevel.ActiveAircraft.transform.eulerAngles = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.x, -h, Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.z);
            Level.ActiveLevel.CameraGroup.transform.position = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.position.x - Level.ActiveLevel.CameraGroup.transform.position.x, Level.ActiveLevel.CameraGroup.transform.position.y, Level.ActiveLevel.ActiveAircraft.transform.position.z - Level.ActiveLevel.CameraGroup.transform.position.z);
            Level.ActiveLevel.CameraGroup.transform.RotateAround(Vector3.zero, Vector3.up, -h);
            RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
        }
        else
        {
            IsLoading = true;

            poloPosition = new Vector3(poloPosition.x, poloPosition.y, poloPosition.z + LatitudeHeight );
            down();
        }

        if (Master.Replay) Level.ActiveLevel.ResetCameraCinema();
    }

    /// <summary>
    /// Mirror of up(): the aircraft has entered row 2, so rows 2 and 1 move toward +z, and row 0's
    /// objects go to row 2's old place and reload as row 0 counted from the -z side.
    /// </summary>
    private void down()
    {
        pxoffsety--;
       
        Debug.Log("DOWN");

        Vector3 p02 = terrainPart[0, 2].transform.position;
        Vector3 p12 = terrainPart[1, 2].transform.position;
        Vector3 p22 = terrainPart[2, 2].transform.position;

        RW_TerrainPartPolar t00 = terrainPart[0, 0];
        RW_TerrainPartPolar t10 = terrainPart[1, 0];
        RW_TerrainPartPolar t20 = terrainPart[2, 0];

        terrainPart[0, 2].transform.position = terrainPart[0, 1].transform.position;
        terrainPart[1, 2].transform.position = terrainPart[1, 1].transform.position;
        terrainPart[2, 2].transform.position = terrainPart[2, 1].transform.position;
        terrainPart[0, 1].transform.position = terrainPart[0, 0].transform.position;
        terrainPart[1, 1].transform.position = terrainPart[1, 0].transform.position;
        terrainPart[2, 1].transform.position = terrainPart[2, 0].transform.position;
        terrainPart[0, 0].transform.position = p02;
        terrainPart[1, 0].transform.position = p12;
        terrainPart[2, 0].transform.position = p22;

        terrainPart[0, 0] = terrainPart[0, 1];
        terrainPart[1, 0] = terrainPart[1, 1];
        terrainPart[2, 0] = terrainPart[2, 1];
        terrainPart[0, 1] = terrainPart[0, 2];
        terrainPart[1, 1] = terrainPart[1, 2];
        terrainPart[2, 1] = terrainPart[2, 2];
        terrainPart[0, 2] = t00;
        terrainPart[1, 2] = t10;
        terrainPart[2, 2] = t20;

        terrainPart[0, 2].LoadTerrain( 0, 0, 0f);
        terrainPart[1, 2].LoadTerrain( 1, 0, 1f);
        terrainPart[2, 2].LoadTerrain( 2, 0, 2f);
        RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(0, LatitudeHeight));
        TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
        Invoke("setNeighbors", 3f);
    }

    /// <summary>
    /// Like upPolar, but for the -x edge and with a 15-degree drift limit; the pole moves by
    /// +LongitudeWidth.
    /// </summary>
    private void leftPolar()
    {
            if (Mathf.Abs(RW_WorldManager.instance.MapCenterLatitude - CurrentLatitude) > 15f)
            {
                float h = RW_WorldManager.instance.PoleHeading - Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.y;
                Level.ActiveLevel.ActiveAircraft.transform.eulerAngles = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.x, -h, Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.z);
                Level.ActiveLevel.CameraGroup.transform.position = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.position.x - Level.ActiveLevel.CameraGroup.transform.position.x, Level.ActiveLevel.CameraGroup.transform.position.y, Level.ActiveLevel.ActiveAircraft.transform.position.z - Level.ActiveLevel.CameraGroup.transform.position.z);
                Level.ActiveLevel.CameraGroup.transform.RotateAround(Vector3.zero, Vector3.up, -h);
                RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
            }
            else
            {
                IsLoading = true;

                poloPosition = new Vector3(poloPosition.x + LongitudeWidth, poloPosition.y, poloPosition.z);
                left();
            }

            if (Master.Replay) Level.ActiveLevel.ResetCameraCinema();
    }

    /// <summary>
    /// Runs when the aircraft enters column 0. Columns 0 and 1 move one tile toward +x, and column
    /// 2's objects go to column 0's old place and reload, with rows passed from the -z side as 0, 1
    /// and 2.
    /// </summary>
    private void left()
    {
        pxoffsetx--;
        Debug.Log("LEFT");

        Vector3 p00 = terrainPart[0, 0].transform.position;
        Vector3 p01 = terrainPart[0, 1].transform.position;
        Vector3 p02 = terrainPart[0, 2].transform.position;

        RW_TerrainPartPolar t20 = terrainPart[2, 0];
        RW_TerrainPartPolar t21 = terrainPart[2, 1];
        RW_TerrainPartPolar t22 = terrainPart[2, 2];

        terrainPart[0, 0].transform.position = terrainPart[1, 0].transform.position;
        terrainPart[0, 1].transform.position = terrainPart[1, 1].transform.position;
        terrainPart[0, 2].transform.position = terrainPart[1, 2].transform.position;
        terrainPart[1, 0].transform.position = terrainPart[2, 0].transform.position;
        terrainPart[1, 1].transform.position = terrainPart[2, 1].transform.position;
        terrainPart[1, 2].transform.position = terrainPart[2, 2].transform.position;
        terrainPart[2, 0].transform.position = p00;
        terrainPart[2, 1].transform.position = p01;
        terrainPart[2, 2].transform.position = p02;

        terrainPart[2, 0] = terrainPart[1, 0];
        terrainPart[2, 1] = terrainPart[1, 1];
        terrainPart[2, 2] = terrainPart[1, 2];
        terrainPart[1, 0] = terrainPart[0, 0];
        terrainPart[1, 1] = terrainPart[0, 1];
        terrainPart[1, 2] = terrainPart[0, 2];
        terrainPart[0, 0] = t20;
        terrainPart[0, 1] = t21;
        terrainPart[0, 2] = t22;

        terrainPart[0, 2].LoadTerrain( 0, 0, 0f);
        terrainPart[0, 1].LoadTerrain( 0, 1, 1f);
        terrainPart[0, 0].LoadTerrain( 0, 2, 2f);
        RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(LongitudeWidth, 0));
        TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
        Invoke("setNeighbors", 3f);
    }

    /// <summary>
    /// Mirror of leftPolar for the +x edge, also with a 15-degree limit; the pole moves by
    /// -LongitudeWidth.
    /// </summary>
    private void rightPolar()
    {
            if (Mathf.Abs(RW_WorldManager.instance.MapCenterLatitude - CurrentLatitude) > 15)
            {
                float h = RW_WorldManager.instance.PoleHeading - Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.y;
                Level.ActiveLevel.ActiveAircraft.transform.eulerAngles = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.x, -h, Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.z);
                Level.ActiveLevel.CameraGroup.transform.position = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.position.x - Level.ActiveLevel.CameraGroup.transform.position.x, Level.ActiveLevel.CameraGroup.transform.position.y, Level.ActiveLevel.ActiveAircraft.transform.position.z - Level.ActiveLevel.CameraGroup.transform.position.z);
                Level.ActiveLevel.CameraGroup.transform.RotateAround(Vector3.zero, Vector3.up, -h);
                RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
            }
            else
            {
                IsLoading = true;

                poloPosition = new Vector3(poloPosition.x - LongitudeWidth, poloPosition.y, poloPosition.z);
                right();
            }

            if (Master.Replay) Level.ActiveLevel.ResetCameraCinema();
    }

    /// <summary>
    /// Mirror of left(): the aircraft has entered column 2, so columns 2 and 1 move toward -x, and
    /// column 0's objects reload as column 2.
    /// </summary>
    private void right()
    {
        pxoffsetx++;
        Debug.Log("RIGHT");

        Vector3 p20 = terrainPart[2, 0].transform.position;
        Vector3 p21 = terrainPart[2, 1].transform.position;
        Vector3 p22 = terrainPart[2, 2].transform.position;

        RW_TerrainPartPolar t00 = terrainPart[0, 0];
        RW_TerrainPartPolar t01 = terrainPart[0, 1];
        RW_TerrainPartPolar t02 = terrainPart[0, 2];

        terrainPart[2, 0].transform.position = terrainPart[1, 0].transform.position;
        terrainPart[2, 1].transform.position = terrainPart[1, 1].transform.position;
        terrainPart[2, 2].transform.position = terrainPart[1, 2].transform.position;
        terrainPart[1, 0].transform.position = terrainPart[0, 0].transform.position;
        terrainPart[1, 1].transform.position = terrainPart[0, 1].transform.position;
        terrainPart[1, 2].transform.position = terrainPart[0, 2].transform.position;
        terrainPart[0, 0].transform.position = p20;
        terrainPart[0, 1].transform.position = p21;
        terrainPart[0, 2].transform.position = p22;

        terrainPart[0, 0] = terrainPart[1, 0];
        terrainPart[0, 1] = terrainPart[1, 1];
        terrainPart[0, 2] = terrainPart[1, 2];
        terrainPart[1, 0] = terrainPart[2, 0];
        terrainPart[1, 1] = terrainPart[2, 1];
        terrainPart[1, 2] = terrainPart[2, 2];
        terrainPart[2, 0] = t00;
        terrainPart[2, 1] = t01;
        terrainPart[2, 2] = t02;

        terrainPart[2, 2].LoadTerrain( 2, 0, 0f);
        terrainPart[2, 1].LoadTerrain( 2, 1, 1f);
        terrainPart[2, 0].LoadTerrain( 2, 2, 2f);
        RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(-LongitudeWidth, 0));
        TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
        Invoke("setNeighbors", 3f);
    }

    /// <summary>
    /// Skipped during replays and until Loaded. Each step turns the aircraft position into latitude
    /// and longitude, then checks the edges in the order +z, -z, +x, -x, and returns right after
    /// the first shift, so at most one shift happens per step.
    /// </summary>
    protected void FixedUpdate()
    {
        if (!Master.Replay)
        {
            if (Loaded)
            {
                Vector3 dir = poloPosition - Level.ActiveLevel.ActiveAircraft.transform.position;

                // North: latitude falls one degree per 111656 units from the pole, and PoleHeading
                // is the bearing to the pole, 0 when it lies straight ahead on +z. South: latitude
                // rises instead and 180 is added. For example, a pole 111656 units away on +z
                // gives MapCenterLatitude - 1 with heading 0, while a pole on +x gives heading 90.
                if (RW_WorldManager.instance.MapCenterLatitude > 0)
                {
                    CurrentLatitude = RW_WorldManager.instance.MapCenterLatitude - Vector3.Distance(Level.ActiveLevel.ActiveAircraft.transform.position, poloPosition) / 111656f;
                    RW_WorldManager.instance.PoleHeading = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
                }
                else
                {
                    CurrentLatitude = RW_WorldManager.instance.MapCenterLatitude + Vector3.Distance(Level.ActiveLevel.ActiveAircraft.transform.position, poloPosition) / 111656f;
                    RW_WorldManager.instance.PoleHeading = 180f + Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
                }

                // Repeat brings the value into 0..360 and the step below maps it into -180..180;
                // for example, start 10 with heading 90 gives Repeat(-80) = 280, which becomes
                // -80.
                CurrentLongitude = Mathf.Repeat((polarStartLongitude - RW_WorldManager.instance.PoleHeading), 360);

                if (CurrentLongitude > 180)
                {
                    CurrentLongitude -= 360;
                }
                if (CurrentLongitude < -180)
                {
                    CurrentLongitude += 360;
                }

                RW_WorldManager.instance.CurrentLatitude = CurrentLatitude;

                RW_WorldManager.instance.CurrentLongitude = CurrentLongitude;

                
                if (!IsLoading)
                {
                    // The middle tile spans +/-LatitudeHeight/2, so the shift waits until the
                    // aircraft is 500 units past that edge and already inside an outer tile.
                    if (Level.ActiveLevel.ActiveAircraft.transform.position.z > LatitudeHeight / 2 + 500)
                    {
                        upPolar();
                        Level.ActiveLevel.ResetReplay();
                        return;
                    }
                }

                if (!IsLoading)
                {
                    if (Level.ActiveLevel.ActiveAircraft.transform.position.z < -LatitudeHeight / 2 - 500)
                    {
                        downPolar();
                        Level.ActiveLevel.ResetReplay();

                        return;
                    }
                }

                if (!IsLoading)
                {
                    if (Level.ActiveLevel.ActiveAircraft.transform.position.x > LongitudeWidth / 2 + 500)
                    {
                        rightPolar();
                        Level.ActiveLevel.ResetReplay();

                        return;
                    }
                }

                if (!IsLoading)
                {
                    if (Level.ActiveLevel.ActiveAircraft.transform.position.x < -LongitudeWidth / 2 - 500)
                    {
                        leftPolar();
                        Level.ActiveLevel.ResetReplay();
                        return;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Inverse of FixedUpdate's mapping. With heading 90 (Longitude = polarStartLongitude - 90), a
    /// point one degree from MapCenterLatitude lands at (-111656, 0, 0) from the pole, and
    /// FixedUpdate reads that back as heading 90. In the south, MapCenterLatitude - Latitude turns
    /// negative for points farther from the pole, which flips the offset to match the 180 added
    /// there.
    /// </summary>
    public Vector3 WorldPositionFromCoords(float Latitude, float Longitude)
    {
        
        // Points lie along the pole heading of their longitude (FixedUpdate's longitude read
        // backwards) at 111656 m per degree from the pole. With heading 0, a latitude one degree
        // below MapCenterLatitude gives (0, 0, -111656) from poloPosition.
        float heading = polarStartLongitude - Longitude;
        float posX = (RW_WorldManager.instance.MapCenterLatitude - Latitude) * 111656 * Mathf.Sin(-heading * Mathf.Deg2Rad);
        float posZ = -(RW_WorldManager.instance.MapCenterLatitude - Latitude) * 111656 * Mathf.Cos(-heading * Mathf.Deg2Rad);

        float posY = 0;

        return poloPosition + new Vector3(posX, posY, posZ);
    }

    public Vector3 WorldPositionFromCoords(float Latitude, float Longitude, float Altitude)
    {
        Vector3 res = WorldPositionFromCoords(Latitude, Longitude);
        // Keeps x and z from the two-argument overload and uses Altitude directly as y.
        return new Vector3(res.x, Altitude, res.z);
    }

    public void Unload()
    {
        // Nothing to unload before the first load.
        if (!initialized) return;
        // The foreach walks all nine cells of the 2D array, whatever tiles they hold after any
        // shifts.
        foreach (RW_TerrainPartPolar part in terrainPart)
        {
            part.Unload();
        }
    }
}
