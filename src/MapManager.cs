/*
 * Drives a map view from a component that also carries the Camera, converting between screen
 * points, world positions and latitude/longitude through the sibling MapMove, and deciding which
 * MapPin objects get a GameObject. Pins holds the registered pins and VisiblePins those currently
 * shown; ShowPin and HidePin add and remove single pins, taking objects from or returning them to
 * the GameObjectPool whose name matches the pin's ResourceName. Map_EndMove rebuilds the visible
 * set from zoom range, force flags, the on-screen coordinate box and overlap, and Refresh and
 * RouteChanged call it. Touch down, move and up accumulate a drag length that decides whether a
 * release is a click selecting the nearest pin. Zoom calls are forwarded to MapZoom.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using RWorld.Common;
#pragma warning disable 0029

public class MapManager : MonoBehaviour
{
    public PinFixedGroupManager pinFixedGroupManager;
    public Transform PinsHolder;
    public GameObject Background;
    public bool Polar = false;
    /// <summary>
    /// Pools are matched to pins by comparing the pool GameObject's name with MapPin.ResourceName;
    /// a pin with no matching pool falls back to Resources.Load in ShowPin and to Destroy in
    /// HidePin.
    /// </summary>
    public GameObjectPool[] PinPool;

    /// <summary>
    /// Set in Awake and again in OnEnable, so it points at the most recently awakened or enabled
    /// instance; ShowPin parents new pin objects under that instance's PinsHolder.
    /// </summary>
    [HideInInspector] public static MapManager ActiveMapManager;

    [HideInInspector]
    public List<MapPin> Pins = new List<MapPin>();
    /// <summary>
    /// Pins that have gone through ShowPin and not yet through HidePin or ClearPins.
    /// </summary>
    [HideInInspector]
    public List<MapPin> VisiblePins = new List<MapPin>();

    [HideInInspector]
    public float Lat1;
    [HideInInspector]
    public float Lat2;
    [HideInInspector]
    public float Lon1;
    [HideInInspector]
    public float Lon2;

 

    [HideInInspector]
    public MapMove MapMove;

    [HideInInspector]
    public float baseDistanceForClick = 5;
    [HideInInspector]
    public float variabileDistanceForClick = 40;
    [HideInInspector]
    public bool FirstMoved;

    /// <summary>
    /// Camera on this same GameObject; its orthographicSize acts as the zoom level for pin zoom
    /// ranges, the click radius and the overlap distance.
    /// </summary>
    Camera camera;

    private void Awake()
    {
        ActiveMapManager = this;
        MapMove = GetComponent<MapMove>();
        camera = GetComponent<Camera>();
    }

    private void Start()
    {
        MapMove = GetComponent<MapMove>();
    }

    private void OnEnable()
    {
        // Re-registering here makes a re-enabled manager the static active one again.
        ActiveMapManager = this;
        MapMove = GetComponent<MapMove>();
    }

    #region ZOOM

    /// <summary>
    /// Each zoom overload looks up MapZoom on every call and passes its arguments on unchanged.
    /// </summary>
    public void ZoomImmediate(float ZoomTarget)
    {
        GetComponent<MapZoom>().ZoomImmediate(ZoomTarget);
    }

    public void ZoomImmediate(float Latitude, float Longitude, float ZoomTarget)
    {
        GetComponent<MapZoom>().ZoomImmediate(Latitude, Longitude, ZoomTarget);
    }

    public void ZoomImmediate(float Latitude, float Longitude)
    {
        GetComponent<MapZoom>().ZoomImmediate(Latitude, Longitude);
    }

    public void Zoom(float Latitude, float Longitude)
    {
        GetComponent<MapZoom>().Zoom(Latitude, Longitude);
    }

    public void Zoom(float Latitude, float Longitude, float ZoomTarget)
    {
        GetComponent<MapZoom>().Zoom(Latitude, Longitude, ZoomTarget);
    }

    public void ZoomAndReset(float Latitude, float Longitude)
    {
        GetComponent<MapZoom>().ZoomAndReset(Latitude, Longitude);
    }

    public void Zoom(float ZoomTarget)
    {
        GetComponent<MapZoom>().Zoom(ZoomTarget);
    }


    #endregion

    #region MouseEvents
    protected float MovingAmount; //entità spostamento movimenti mouse
    protected void MapClick(Vector2 Position)
    {
        // While MapMove is frozen a release selects nothing, even when it qualified as a click.
        if (MapMove.Frozen)
        {
            return;
        }

        // The screen point becomes (longitude, latitude), and the search radius grows with
        // orthographicSize, so picking is more lenient when zoomed out.
        MapPin pinSelected = pinFixedGroupManager.nearAt(CalculateCoordinates(Position), 
                                                         baseDistanceForClick + variabileDistanceForClick * camera.orthographicSize);
        if (pinSelected != null)
        {
            Debug.Log("Selected:" + pinSelected.Id);            
            if (MapInGame.instance != null)
            {
                MapInGame.instance.MapSelectionChanged(pinSelected);
            }
            // DontRequireReceiver lets the active menu view lack a handler without error; unlike
            // MapInGame.instance, MenuMaster.instance is not null-checked.
            MenuMaster.instance.ActiveMenuView.SendMessage("MapSelectionChanged", pinSelected, SendMessageOptions.DontRequireReceiver);
        }
    }
    

    protected Vector2 lastTouchPosition = Vector2.zero;
    public void MapTouchDown(Vector2 Position)
    {
        // Dividing by screen size measures drag in fractions of the screen, independent of
        // resolution.
        lastTouchPosition = new Vector2(Position.x / Screen.width, Position.y / Screen.height);
        MovingAmount = 0;
    }

    public void MapTouchMove(Vector2 Position)
    {
        Vector2 newPos = new Vector2(Position.x / Screen.width, Position.y / Screen.height);
        // Adds each step's length, so a drag that returns to its start still counts its whole
        // path.
        MovingAmount += (newPos - lastTouchPosition).magnitude;
        lastTouchPosition = newPos;
    }

    ///Se non c'è stato movimento di mouse (
    /// ossia posizione finale del mouse è uguale a quella del pulsante premuto
    /// )
    ///---> gestisce il movimento del mouse come un semplice click
    public void MapTouchUp(Vector2 Position)
    {
        // The threshold is 0.2 * 20 / 60, about 0.067 of the screen; a path totalling 5% of the
        // screen width is a click, 10% is a drag.
        if (MovingAmount < 0.2f*20/60)
        {
            MapClick(Position);
        }
    }

    #endregion        

    public void Refresh()
    {
        // Bounds are updated first so the visibility pass that follows works on them.
        MapMove.UpdateBounds();
        Map_EndMove();
    }
    
    private void Map_StartMove()
    {
        FirstMoved = true;
    }

    public void ClearPins()
    {
        // Only visible pins own objects here, and these are destroyed rather than returned to
        // PinPool; each pin's PinGameObject field is left as it was.
        foreach (MapPin Pin in VisiblePins)
        {
            Destroy(Pin.PinGameObject);
        }

        Pins.Clear();
        VisiblePins.Clear();
    }

    public void RouteChanged()
    {
        Map_EndMove();
    }

    public void ReloadPin(MapPin pin)
    {
        // Hiding first drops the old object, since HidePin nulls PinGameObject, so RefreshPin's
        // ShowPin builds a fresh one.
        if (VisiblePins.Contains(pin))
        {
            HidePin(pin);
        }

        RefreshPin(pin, pin.Coordinate);
    }
    

    /// <summary>
    /// Places or hides one pin without Map_EndMove's zoom, screen-box or overlap tests, so a pin
    /// shown here stays until the next Map_EndMove decides otherwise.
    /// </summary>
    public void RefreshPin(MapPin pin, Vector2 Coordinate)
    {
        // A ForceHide pin is hidden here, or stays hidden if it is not visible.
        if (pin.Force == MapPin.ForceType.ForceHide)
        {
            HidePin(pin);
        }
        else
        {
            pin.Coordinate = Coordinate;
            // World position is Map1's position plus the offset from CalculateRelativePosition,
            // read from pin.Latitude and pin.Longitude after Coordinate is stored.
            pin.Position = MapMove.Map1.transform.position + CalculateRelativePosition(pin.Latitude, pin.Longitude);

            if (VisiblePins.Contains(pin) == false)
            {
                ShowPin(pin);
            }
            else
            {
                pin.PinGameObject.transform.position = pin.Position;
            }
            MapMove.RepositionDoubleMap();
        }
    }

    public void Map_EndMove()
    {
        // Screen (0,0) is the bottom-left corner, so from carries the minimum latitude and western
        // edge, to the maximum latitude and eastern edge.
        Vector2 from = CalculateCoordinates(Vector2.zero);
        Vector2 to = CalculateCoordinates(new Vector2(Screen.width, Screen.height));
        
        // && binds tighter than ||: a pin passes when ZoomTo <= orthographicSize < ZoomFrom and it
        // is not ForceHide, or whenever it is ShowAlways; e.g. ZoomFrom 10, ZoomTo 2 passes at
        // size 5 but not at 10. The descending Force sort sets which pins are placed first.
        IEnumerable<MapPin> ePins = Pins.Where(a => a.ZoomFrom > camera.orthographicSize &&
                                                    a.ZoomTo <= camera.orthographicSize &&
                                                    a.Force != MapPin.ForceType.ForceHide ||
                                                    a.Force == MapPin.ForceType.ShowAlways).OrderByDescending(a => a.Force);
        List<MapPin> ePinsList = ePins.ToList();

        // This reads MapMove.Polar, while CalculateRelativePosition reads this component's Polar
        // field; in polar mode no screen-box filter is applied.
        if (MapMove.Polar == false)
        {
            if (from.x < to.x)
            {
                ePinsList = ePinsList.Where(a => a.Latitude >= from.y && a.Latitude <= to.y && a.Longitude >= from.x && a.Longitude <= to.x).ToList();
            }
            else
            {
                // from.x >= to.x means the view crosses the ±180 meridian; e.g. from.x = 170, to.x
                // = -170 keeps longitudes 170..180 and -180..-170.
                Vector2 estLimit = new Vector2(180, to.y);
                Vector2 ovestLimit = new Vector2(-180, to.y);
                ePinsList = ePinsList.Where(a => a.Latitude >= from.y && a.Latitude <= to.y && ((a.Longitude >= from.x && a.Longitude <= estLimit.x) || (a.Longitude >= ovestLimit.x && a.Longitude <= to.x))).ToList();
            }
        }
        
        // Pins are collected first because HidePin removes from VisiblePins, which cannot change
        // while it is being enumerated.
        List<MapPin> Hide = new List<MapPin>();
        foreach (MapPin pin in VisiblePins)
        {
            if (ePinsList.Contains(pin) == false)
            {
                Hide.Add(pin);
            }
            else if (pin.Force == MapPin.ForceType.None)
            {
                // Every visible ForceType.None pin is hidden too, so it is re-tested for overlap
                // below and may reappear.
                Hide.Add(pin);
            }             
        }

        foreach (MapPin pin in Hide)
        {
            HidePin(pin);            
        }

        foreach (MapPin pin in ePinsList)
        {
            // Pins still visible after the hide pass keep their object and current position.
            if (VisiblePins.Contains(pin))
            {
                continue;
            }

            pin.Position = MapMove.Map1.transform.position + CalculateRelativePosition(pin.Latitude, pin.Longitude);
            
            bool showMe = true;
            if (pin.Force == MapPin.ForceType.None)
            {
                foreach (MapPin pp in VisiblePins)
                {
                    // A ForceType.None pin is skipped when a visible pin of the same Level lies
                    // within 0.09 * orthographicSize world units. The order of ePinsList decides
                    // which pin of a close pair is shown first.
                    if (pp.Level == pin.Level && Vector3.Distance(pp.Position, pin.Position) < 0.09f*camera.orthographicSize)
                    {
                        showMe = false;
                        break;
                    }
                }
            }

            if (showMe == false)
            {
                continue;
            }

            ShowPin(pin);
        }
        MapMove.RepositionDoubleMap();
    }

    public void HidePin(MapPin pin)
    {
        // A pin without an object is still removed from VisiblePins and left with a null
        // PinGameObject.
        if (pin.PinGameObject != null)
        {
            bool found = false;
            foreach (GameObjectPool pool in PinPool)
            {
                // PoolDestroy is tried only on pools named like ResourceName; if none accepts the
                // object it is destroyed instead.
                if (pool.gameObject.name.Equals(pin.ResourceName) && pool.PoolDestroy(pin.PinGameObject))
                {
                    pin.PinGameObject.transform.parent = pool.transform;
                    found = true;
                }
            }
            if (!found)            
            {
                Destroy(pin.PinGameObject);
            }
        }
        VisiblePins.Remove(pin);

        pin.PinGameObject = null;
    }

    public void ShowPin(MapPin pin)
    {
        // Added without a duplicate check; RefreshPin and Map_EndMove test VisiblePins.Contains
        // before calling.
        VisiblePins.Add(pin);
        
        // An existing object is reused as is and not moved to pin.Position.
        if (pin.PinGameObject == null)
        {
            foreach (GameObjectPool pool in PinPool)
            {
                if (pool.gameObject.name.Equals(pin.ResourceName))
                {
                    pin.PinGameObject = pool.PoolInstantiate(pin.Position, Quaternion.identity);                    
                }
            }
            if (pin.PinGameObject == null)
            {
                Debug.LogWarning(pin.ResourceName + " OUT OF PIN POOL");
                // Fallback when no pool has that name or the pool returns null: the prefab is
                // loaded from the Resources path rworld/menu/pins/ followed by ResourceName.
                pin.PinGameObject = (GameObject)Instantiate(Resources.Load(String.Format("rworld/menu/pins/{0}", pin.ResourceName)), pin.Position, Quaternion.identity);
            }

            // The object is named after pin.Id and linked back through its PinBase component,
            // which the prefab must carry.
            pin.PinGameObject.transform.parent = MapManager.ActiveMapManager.PinsHolder;
            pin.PinGameObject.GetComponent<PinBase>().MapPin = pin;
            pin.PinGameObject.name = pin.Id;
        }
    }

    public bool IsInMap(float Latitude, float Longitude)
    {
        return MapMove.IsInMap(Latitude, Longitude);
    }

    public bool IsInMap2(float Latitude, float Longitude)
    {
        return MapMove.IsInMap2(Latitude, Longitude);
    }

    public Vector3 CalculateRelativePosition(float Latitude, float Longitude)
    {
        Vector3 Position;

        if (!Polar)
        {
            // Offset from Map1 in world units: e.g. pixel 1500, image center 1000, map width 2000
            // pixels, scale 10 gives (500 / 2000) * 10 = 2.5.
            Position = new Vector3((MapMove.CalculatePixelFromLongitude(Longitude) - MapMove.MapImageCenterStart.x) / MapMove.MapSizePixelsX * MapMove.Map1.transform.localScale.x,
                (MapMove.CalculatePixelFromLatitude(Latitude) - MapMove.MapImageCenterStart.y) / MapMove.MapSizePixelsY * MapMove.Map1.transform.localScale.y);
        }
        else
        {
            // Radius is (center latitude - latitude) / 16, turned by longitude; center 90 and
            // latitude 74 give radius 1, so longitude 90 lands at (1, 0) and longitude 0 at (0,
            // -1).
            Position = new Vector3((MapMove.MapCenterStart.y - Latitude) / 16f * Mathf.Sin(Longitude * Mathf.Deg2Rad),
                -(MapMove.MapCenterStart.y - Latitude) / 16f * Mathf.Cos(Longitude * Mathf.Deg2Rad));
        }

        return Position;
    }

    /// <summary>
    /// Ritorna posizione in world space 
    /// </summary>
    /// <returns>Position</returns>
    public Vector3 CalculatePosition(float Latitude, float Longitude)
    {
        //Set correct map center translating te other image 360 degree
        if (MapMove.MapCenterStart.x < 0 && Longitude > 0)
        {
            // E.g. a start center of -170 with target longitude 175 becomes 190, measuring the
            // target from the copy on its side; this rewrites MapMove's stored centers.
            MapMove.MapCenterStart = new Vector2(MapMove.MapCenterStart.x + 360, MapMove.MapCenterStart.y);
            MapMove.MapImageCenterStart = new Vector2(MapMove.CalculatePixelFromLongitude(MapMove.MapCenterStart.x), MapMove.CalculatePixelFromLatitude(MapMove.MapCenterStart.y));
        }
        else if (MapMove.MapCenterStart.x > 0 && Longitude < 0)
        {
            MapMove.MapCenterStart = new Vector2(MapMove.MapCenterStart.x - 360, MapMove.MapCenterStart.y);            
            MapMove.MapImageCenterStart = new Vector2(MapMove.CalculatePixelFromLongitude(MapMove.MapCenterStart.x), MapMove.CalculatePixelFromLatitude(MapMove.MapCenterStart.y));
        }

        Vector3 RelativePosition = CalculateRelativePosition(Latitude, Longitude);
        Vector3 Position = MapMove.Map1.transform.position + RelativePosition;

        // For the world map the position is taken relative to both Map1 and Map2, and the one
        // nearer the world origin is returned.
        if (MapMove as MapMoveWorld != null)
        {
            Vector3 Position2 = ((MapMoveWorld)MapMove).Map2.transform.position + RelativePosition;

            if (Position.magnitude < Position2.magnitude)
                RelativePosition = Position;
            else
                RelativePosition = Position2;
        }
        else
        {
            RelativePosition = Position;
        }

        return RelativePosition;
    }

    public Vector2 CalculateCoordinates(Vector2 Position)
    {
        // The world point is scaled back to image pixels through Map1's localScale and
        // MapSizePixels and added to CurrentImagePosition, mirroring the non-polar branch of
        // CalculateRelativePosition.
        Vector3 ScreenVectorDiff = camera.ScreenToWorldPoint(new Vector3(Position.x, Position.y, 0));
        return new Vector2(ReformAngle(MapMove.CalculateLongitudeFromPixel(MapMove.CurrentImagePosition.x + ScreenVectorDiff.x / MapMove.Map1.transform.localScale.x * MapMove.MapSizePixelsX)),
                           MapMove.CalculateLatitudeFromPixel(MapMove.CurrentImagePosition.y + ScreenVectorDiff.y / MapMove.Map1.transform.localScale.y * MapMove.MapSizePixelsY));
    }

    /// <summary>
    /// Same as CalculateCoordinates without ReformAngle, so longitude can fall outside -180..180.
    /// </summary>
    public Vector2 CalculateCoordinatesNoReformed(Vector2 Position)
    {
        Vector3 ScreenVectorDiff = camera.ScreenToWorldPoint(new Vector3(Position.x, Position.y, 0));
        return new Vector2(MapMove.CalculateLongitudeFromPixel(MapMove.CurrentImagePosition.x + ScreenVectorDiff.x / MapMove.Map1.transform.localScale.x * MapMove.MapSizePixelsX),
                           MapMove.CalculateLatitudeFromPixel(MapMove.CurrentImagePosition.y + ScreenVectorDiff.y / MapMove.Map1.transform.localScale.y * MapMove.MapSizePixelsY));
    }



    protected float ReformAngle(float Angle)
    {
        // Repeat maps into [0, 360) and values above 180 are shifted down, giving (-180, 180]: 190
        // becomes -170, -190 becomes 170, 540 becomes 180.
        Angle = Mathf.Repeat(Angle, 360);

        if (Angle > 180)
        {
            Angle -= 360f;
        }
        else if (Angle < -180)
        {
            Angle += 360f;
        }

        return Angle;
    }
}
