/*
 * Keeps the world around the aircraft. LoadWorld replaces the airport, building, element, waypoint
 * and weather lists, picks polar, HD or standard terrain from the position and the HD zones, and
 * hands loading to that terrain manager behind a loading view. Position conversions and loading
 * state are delegated to whichever manager TerrainMode names. Non-polar positions use a
 * 16384-pixel-wide Mercator grid of 256-pixel tiles, of which a 2x2 block around the position
 * becomes four world parts. FixedUpdate reloads when the position enters or leaves an HD zone, and
 * MoveWorldAirsDelta shifts the aircraft, camera and objects under Airs together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum RW_TerrainMode { Standard, HD, Polar}
public class RW_WorldManager : MonoBehaviour
{
    public Texture2D settings;
    public Transform Airs;
    public RW_TerrainManager TerrainManager;
    public RW_TerrainManagerPolar TerrainManagerPolar;
    public RW_TerrainManagerHD TerrainManagerHD;
    public RAirportCompactDatabase AirportCompactDatabase;
    public Material HaloMaterial;

    [HideInInspector]
    public static RW_WorldManager instance;

    [HideInInspector]
    public Texture2D World;

    [HideInInspector]
    public List<RW_Airport> Airports=new List<RW_Airport>();

    [HideInInspector]
    public List<RW_Building> Buildings = new List<RW_Building>();

    [HideInInspector]
    public List<RW_Waypoint> Elements = new List<RW_Waypoint>();

    [HideInInspector]
    public List<RW_Waypoint> Waypoints = new List<RW_Waypoint>();

    [HideInInspector]
    public float CurrentLatitude;

    [HideInInspector]
    public float CurrentLongitude;

    [HideInInspector]
    public RW_TerrainMode TerrainMode;

    [HideInInspector]
    public RW_WorldPart CurrentWorldPart;

    /// <summary>
    /// Returns -1 when no world part is current.
    /// </summary>
    public int CurrentTextureSet
    {
        get
        {
            if (CurrentWorldPart==null)
                return -1;
            return CurrentWorldPart.TextureSet;
        }
    }
    [HideInInspector]
    public List<GameObject> InstantiatedElements;
    /// <summary>
    /// Column and row of the lower-left tile of the 2x2 window, counted in 256-pixel tiles.
    /// </summary>
    [HideInInspector]
    public int QuadroX;
    [HideInInspector]
    public int QuadroY;
    public bool Polar
    {
        get { return TerrainMode == RW_TerrainMode.Polar; }
    }
    [HideInInspector]
    public float MapCenterLongitude;
    [HideInInspector]
    public float MapCenterLatitude;
    /// <summary>
    /// North-south span of the window in metres; 0 in polar mode.
    /// </summary>
    [HideInInspector]
    public float LatitudeMapExt;

    [HideInInspector]
    public int PxAbsQuadroStartX;
    [HideInInspector]
    public int PxAbsQuadroStartY;

    [HideInInspector]
    public List<RW_WorldPart> WorldParts;

    [HideInInspector]
    public float PoleHeading=0f;

    [HideInInspector]
    public List<RW_Weather> Weathers;

    [HideInInspector]
    public RW_ZoneHD CurrentZoneHD;

    private void Awake()
    {
        // Only the first instance registers itself, runs RW_Main.Init and creates
        // InstantiatedElements.
        if (instance == null)
        {   
            instance = this;
            RW_Main.Init();
            InstantiatedElements = new List<GameObject>();
        }
    }
    
    public float LatitudeHeight
    {
        get {
            float LaT = 0f;
        // Standard reads the current world part, which must not be null; Polar uses a fixed 25000;
        // HD matches no case and returns 0.
        switch (TerrainMode)
        {
            case RW_TerrainMode.Standard:
                LaT = CurrentWorldPart.LatitudeHeight;
                break;
            case RW_TerrainMode.Polar:
                LaT = 25000f;
                break;
        }
            return LaT;
        }
    }

    public float LongitudeWidth
    {
        get
        {
            float LoW = 0f;
            // Same per-mode rule as LatitudeHeight.
            switch (TerrainMode)
            {
                case RW_TerrainMode.Standard:
                    LoW = CurrentWorldPart.LongitudeWidth;
                    break;
                case RW_TerrainMode.Polar:
                    LoW = 25000f;
                    break;
            }
            return LoW;
        }
    }

    /// <summary>
    /// Lists are replaced rather than cleared, so earlier references keep their old contents.
    /// </summary>
    public void LoadWorld(float Latitude, float Longitude)
    {
		CurrentLatitude=Latitude;
		CurrentLongitude=Longitude;

        Airports=new List<RW_Airport>();
        Buildings = new List<RW_Building>();
        Elements = new List<RW_Waypoint>();
        Waypoints = new List<RW_Waypoint>();
        Weathers = new List<RW_Weather>();

        CurrentWorldPart = null;
        WorldParts = new List<RW_WorldPart>();

        //Polar latitudes use the polar terrain
        if (Latitude < -75f || Latitude > 75f)
        {
            if (Latitude > 0)
            {
                MapCenterLatitude = 90;
            }
            else
                MapCenterLatitude = -90;

            MapCenterLongitude = 0f;
            LatitudeMapExt = 0f;

            if (TerrainMode != RW_TerrainMode.Polar)
            {
                switch (TerrainMode)
                {
                    case RW_TerrainMode.HD: TerrainManagerHD.Unload();
                        break;
                    case RW_TerrainMode.Standard:
                        TerrainManager.Unload();
                        TerrainManager.enabled = false;
                        TerrainManager.gameObject.SetActive(false);
                        break;
                }
                TerrainMode = RW_TerrainMode.Polar;
            }
		MenuMaster.instance.LoadViewImmediate("LoadingTerrain");
            instance.TerrainManagerPolar.LoadWorld(MenuMaster.instance.ActiveMenuView as IUpdateProgress);
            return;
        }

        PoleHeading = 0;

        
        // Example: latitude 45, longitude 0 gives y = 5376 + 2607.5945*ln(2.4142) ≈ 7674 and x =
        // 8192. That is tile row 29 with dy 250, and column 32 with dx 0, which the step below
        // moves back to column 31.
        float PyCenter = CalculatePixelFromLatitude(Latitude);
        float PxCenter = CalculatePixelFromLongitude(Longitude);

        QuadroX = Mathf.FloorToInt(PxCenter / 256);
        // Row is capped at 40 so the window's top row, QuadroY+1, stays within 42 rows. 42*256 =
        // 10752 = 2*5376 pixels, about 75.5 degrees, close to where the polar test takes over.
        QuadroY = Mathf.Min(40, Mathf.FloorToInt(PyCenter / 256));
        World = new Texture2D(512, 512, TextureFormat.RGB24, false);

        float dx=(Mathf.FloorToInt(PxCenter - (QuadroX * 256)));
        float dy=(Mathf.FloorToInt(PyCenter - (QuadroY * 256)));

        // When the position lies in the first half of its tile, the window starts one tile
        // earlier. This keeps the position within the middle 256 pixels of the 512-pixel window,
        // never within 128 pixels of its edge.
        if (dx< 128)
        {
            QuadroX--;
            dx += 256;
        }
        if (dy< 128)
        {
            QuadroY--;
            dy += 256;
        }

        // The clamp also catches a step back from row 0.
        QuadroY = Mathf.Clamp(QuadroY, 0, 40);
        
        Debug.Log("Load world at qx:" + QuadroX + " qy:" + QuadroY);
        

        PxAbsQuadroStartX = QuadroX * 256;
        PxAbsQuadroStartY = QuadroY * 256;

        // The window's centre pixel is 256 in from its corner on both axes.
        MapCenterLongitude = CalculateLongitudeFromPixel(PxAbsQuadroStartX  + 256);
        MapCenterLatitude = CalculateLatitudeFromPixel(PxAbsQuadroStartY + 256);

        float YminLat = CalculateLatitudeFromPixel(PxAbsQuadroStartY);
        float YmaxLat = CalculateLatitudeFromPixel(PxAbsQuadroStartY + 512);

        // Degrees of latitude times 111120 metres per degree (60 nautical miles of 1852 m) gives
        // the window height in metres.
        LatitudeMapExt = Mathf.DeltaAngle(YminLat, YmaxLat) * 111120;

        // Four world parts cover the 2x2 tiles; the refresh then picks whichever one reports
        // itself current.
        WorldParts.Add(new RW_WorldPart(QuadroX, QuadroY));
        WorldParts.Add(new RW_WorldPart(QuadroX, QuadroY + 1));
        WorldParts.Add(new RW_WorldPart(QuadroX + 1, QuadroY));
        WorldParts.Add(new RW_WorldPart(QuadroX + 1, QuadroY + 1));
        RefreshTerrainsSizeAndTextureSet();

        if (RW_Main.FlightPlan != null && RW_Main.FlightPlan.Points.Count > 0)
        {
            foreach (RW_Waypoint wp in RW_Main.FlightPlan.Points)
            {
                // The lists were just replaced, so this only drops duplicates within the flight
                // plan itself.
                if (!instance.Waypoints.Contains(wp))
                {
                    instance.Waypoints.Add(wp);
                }
            }
        }

        CurrentZoneHD = null;
        // The first HD zone containing the position wins.
        foreach (RW_ZoneHD zone in RW_Main.ZoneHDs)
        {
            if (zone.CheckIn(CurrentLatitude, CurrentLongitude))
            {
                CurrentZoneHD = zone;
                break;
            }
        }
        if (CurrentZoneHD!=null)
        {
            // Switching to HD shuts down the standard or polar manager first. The loading view is
            // shown before loading so it can be passed in as the progress receiver.
            if (TerrainMode != RW_TerrainMode.HD)
            {
                switch (TerrainMode)
                {
                    case RW_TerrainMode.Standard:
                        TerrainManager.Unload();
                        TerrainManager.enabled = false;
                        TerrainManager.gameObject.SetActive(false);
                        break;
                    case RW_TerrainMode.Polar:
                        TerrainManagerPolar.Unload();
                        TerrainManagerPolar.enabled = false;
                        TerrainManagerPolar.gameObject.SetActive(false);
                        break;
                }
                TerrainMode = RW_TerrainMode.HD;
            }
		MenuMaster.instance.LoadViewImmediate("LoadingTerrain");
            instance.TerrainManagerHD.LoadWorld(MenuMaster.instance.ActiveMenuView as IUpdateProgress);  
        }
        else
        {
            // Returns to standard terrain from HD or polar.
            if (TerrainMode != RW_TerrainMode.Standard)
            {
                switch (TerrainMode)
                {
                    case RW_TerrainMode.HD:
                        TerrainManagerHD.Unload();
                        break;
                    case RW_TerrainMode.Polar:
                        TerrainManagerPolar.enabled=false;
                        TerrainManagerPolar.gameObject.SetActive(false);
                        break;
                }
                TerrainMode = RW_TerrainMode.Standard;
            }

		MenuMaster.instance.LoadViewImmediate("LoadingTerrain");
               instance.TerrainManager.LoadWorld(MenuMaster.instance.ActiveMenuView as IUpdateProgress);
        }
    }

    public void Repos()
    {
        // Moves the aircraft (when unparented), the camera and the airborne objects horizontally
        // so the aircraft sits where the current coordinates map to; height is left as is.
        Vector3 delta = WorldPositionFromCoords(CurrentLatitude, CurrentLongitude) - Level.ActiveLevel.ActiveAircraft.transform.position;
        MoveWorldAirsDelta(new Vector2(delta.x, delta.z));
    }

    static public float CalculatePixelFromLatitude(float lat)
    {
        // Mercator projection: ln((1+sin φ)/cos φ) equals ln tan(45°+φ/2), scaled by 16384/2π ≈
        // 2607.59 so latitude and longitude pixels share one scale. The equator sits at pixel 5376
        // and y grows northward.
        return 5376.0f + 2607.5945f * Mathf.Log((1f+Mathf.Sin(lat * Mathf.Deg2Rad)) / Mathf.Cos(lat * Mathf.Deg2Rad));
    }

    static public float CalculatePixelFromLongitude(float lon)
    {
            return ((180f + lon) / 360f * 16384f);
    }

    static public float CalculateLatitudeFromPixel(float y)
    {
        // Inverse of the latitude mapping through asin(tanh(...)); pixel 5376 gives 0 degrees.
        return Mathf.Asin((float)System.Math.Tanh((y - 5376.0) / 2607.594515054685)) * 180f / Mathf.PI;
    }

    static public float CalculateLongitudeFromPixel(float x)
    {
        // Pixel 0 is -180 and 16384 is +180; out-of-range values wrap once into -180..180.
        // Example: 16640 gives 185.6, which wraps to -174.4.
        float lon = (-180 + (x / 16384 * 360));
        if (lon > 180)
        {
            lon -= 360;
        }
        else if (lon < -180)
        {
            lon += 360;
        }
        return lon;
    }

    public void FixedUpdate()
    {
        // Zone changes wait until the active manager has finished loading.
        if (!IsLoading)
        {
            switch (TerrainMode)
            {
                case RW_TerrainMode.Polar:
                case RW_TerrainMode.Standard:
                    // In standard or polar mode, entering any HD zone triggers a full reload,
                    // which then selects HD.
                    foreach (RW_ZoneHD zone in RW_Main.ZoneHDs)
                    {
                        if (zone.CheckIn(CurrentLatitude, CurrentLongitude))
                        {
                            Debug.Log("Checkin"); 
                            LoadWorld(CurrentLatitude, CurrentLongitude);
                        break;
                            }
                    }
                    break;
                case RW_TerrainMode.HD:
                    // In HD mode, leaving the current zone reloads with standard or polar terrain.
                    if (CurrentZoneHD.CheckOut(CurrentLatitude, CurrentLongitude))
                {
                        Debug.Log("Checkout"); 
                    LoadWorld(CurrentLatitude, CurrentLongitude);
                }
                    break;
            }

        }

        // Runs every step, loading or not, so the sky follows the current coordinates.
        TOD_Sky.Instance.World.Latitude = CurrentLatitude;
        TOD_Sky.Instance.World.Longitude = CurrentLongitude;
    }



    /// <summary>
    /// Refreshes the current world part, which gives the active texture set
    /// </summary>
    public void RefreshTerrainsSizeAndTextureSet()
    {
        // CurrentWorldPart stays null when no part reports being current, which makes
        // CurrentTextureSet -1.
        RW_WorldPart wp = null;
        foreach (RW_WorldPart wpp in WorldParts)
        {
            if (wpp.IsCurrent)
            {
                wp = wpp;
                break;
            }
        }
        if (wp != CurrentWorldPart)
        {
            CurrentWorldPart = wp;
        }
    }

    public Vector3 WorldPositionFromCoords(float Latitude, float Longitude, float Altitude)
    {
        // Horizontal position from the active manager, with y replaced by the given altitude.
        Vector3 pos = WorldPositionFromCoords(Latitude, Longitude);
        return new Vector3(pos.x, Altitude, pos.z);
    }

    public Vector3 WorldPositionFromCoords(float Latitude, float Longitude)
    {
        Vector3 returned = Vector3.zero;
        // The result depends on TerrainMode, so coordinates map differently once LoadWorld has
        // switched modes.
        switch (TerrainMode)
        {
            case RW_TerrainMode.Standard:
                returned = TerrainManager.WorldPositionFromCoords(Latitude, Longitude);
                break;
            case RW_TerrainMode.HD:
                returned = TerrainManagerHD.WorldPositionFromCoords(Latitude, Longitude);
                break;
            case RW_TerrainMode.Polar:
                returned = TerrainManagerPolar.WorldPositionFromCoords(Latitude, Longitude);
                break;
        }

        return returned;
    }

    public bool IsLoading
    {
        get {
            bool l = false;
            switch (TerrainMode)
            {
                case RW_TerrainMode.Standard:
                    l = TerrainManager.IsLoading;
                    break;
                case RW_TerrainMode.HD:
                    l = TerrainManagerHD.IsLoading;
                    break;
                case RW_TerrainMode.Polar:
                    l = TerrainManagerPolar.IsLoading;
                    break;
            }
            return l;
        }
    }

    public void MoveWorldAirsDelta(Vector3 delta)
    {
        // A parented aircraft is not moved directly here.
        if (Level.ActiveLevel.ActiveAircraft.transform.parent == null)
        {
            ChangeAircraftPosition(Level.ActiveLevel.ActiveAircraft.transform.position + delta);
        }
        Level.ActiveLevel.CameraGroup.transform.position += delta;

		// Only direct children of Airs are shifted; their own children move with them.
		foreach (Transform trans in Airs)
			trans.position += delta;
    }

    public void MoveWorldAirsDelta(Vector2 delta)
    {
        MoveWorldAirsDelta(new Vector3(delta.x, 0f, delta.y));
    }

    private void ChangeAircraftPosition(Vector3 pos)
    {
        // Shifting the stored previous positions by the same offset keeps the
        // position-minus-last-position differences unchanged. Example: an aircraft at x 100 with
        // last position 90, moved to 600, gets last position 590. It still shows a 10-unit step,
        // not a 500-unit jump.
        Vector3 D = Level.ActiveLevel.ActiveAircraft.transform.position - StateManager.ActiveStateManager.lastAircraftPosition;
        StateManager.ActiveStateManager.lastAircraftPosition = pos-D;

        D = Level.ActiveLevel.ActiveAircraft.transform.position - Level.ActiveLevel.ActiveAircraft.lastPosition;
        Level.ActiveLevel.ActiveAircraft.transform.position = pos;
        Level.ActiveLevel.ActiveAircraft.lastPosition = pos - D;
        
    }
    public void AddAirElement(RW_Waypoint element, string resourceName, bool isVisibleInRadar)
    {
        AddAirElement(element, resourceName, isVisibleInRadar, 3000f);
    }

    public void AddAirElement(RW_Waypoint element, string resourceName, bool isVisibleInRadar, float altitude)
    {

        Elements.Add(element);

        Vector3 position = WorldPositionFromCoords(element.Latitude, element.Longitude); 
        // Objects are deduplicated by name against Ident; the Elements entry above is added
        // regardless.
        if (!InstantiatedElements.Exists(a => a.name == element.Ident))
        {
            float height=altitude;
            // The ray starts 10000 up and reaches 20000 down on layer 15. On a hit, altitude is
            // added to the ground height; otherwise altitude is used as an absolute height.
            Ray R = new Ray(new Vector3(position.x, 10000, position.z), Vector3.down);
            RaycastHit hit;
            int layerMask = 1 << 15;
            if (Physics.Raycast(R, out hit, 20000, layerMask))
            {
                height += hit.point.y;
            }
            // Parented under Airs, so later world shifts carry the object along.
            GameObject elementObject = (GameObject)Instantiate(Resources.Load(resourceName), new Vector3(position.x, 10000, position.z), Quaternion.identity);
			elementObject.transform.parent=Airs.transform;
            elementObject.transform.position = new Vector3(position.x,height,position.z);
            elementObject.name = element.Ident;
            // The loaded prefab needs a TargetTag among its children.
            elementObject.GetComponentInChildren<TargetTag>().Name = element.Ident;
            elementObject.GetComponentInChildren<TargetTag>().IsWaypoint = isVisibleInRadar;
            if (RW_NavigationManager.instance != null)
            {
                RW_NavigationManager.instance.TargetTags.Add(elementObject.GetComponentInChildren<TargetTag>());
            }
            InstantiatedElements.Add(elementObject);
        }


    }

    public void RemoveElement(GameObject element)
    {
        // Only stops tracking the object; it stays in the scene and in Elements. A later
        // AddAirElement with the same ident can then spawn a new one.
        InstantiatedElements.Remove(element);
    }
}
