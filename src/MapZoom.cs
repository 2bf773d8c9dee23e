/*
 * Animates the map camera over half a second of real time: it eases its orthographic size toward a
 * target while panning the map so a latitude/longitude ends up in view. A Zoom call hands control
 * from MapMove to this component, sends "Map_StartMove" and enables it, so Update only runs during
 * an animation. Each Update moves the map and camera a quartic-eased step. On the last step it
 * snaps to the target, gives control back to MapMove and sends "Map_EndMove". ZoomImmediate
 * applies the same size and position in one step, without those messages or handing over control.
 */
using UnityEngine;

public class MapZoom : MonoBehaviour
{
    public GameObject Background;
    public Camera Camera2;

    /// <summary>
    /// Orthographic size the animation ends at; Camera2 is kept equal to the main camera's size
    /// throughout.
    /// </summary>
    private float zoomTarget = 0.6f;
    /// <summary>
    /// Target map position: the negated map-relative position of the requested point, shifted by
    /// the XOffset term, so moving the map there brings the point into place.
    /// </summary>
    Vector3 coordinate = Vector2.zero;

    /// <summary>
    /// Seconds of real time left in the current animation; it starts at 0.5 and the animation ends
    /// once it drops below zero.
    /// </summary>
    float timeLeft;
    float lastTime;
    MapMove MapMove;

    /// <summary>
    /// Set by ZoomAndReset; when the animation finishes it clears the active MapManager's
    /// FirstMoved flag once.
    /// </summary>
    bool reset;

    /// <summary>
    /// Disabled at start so Update does nothing until a Zoom call enables it.
    /// </summary>
    void Awake()
    {
        MapMove = GetComponent<MapMove>();
        enabled = false;
    }

    public void ZoomAndReset(float Latitude, float Longitude)
    {
        reset = true;
        Zoom(Latitude, Longitude, GetComponent<Camera>().orthographicSize);
    }

    public void Zoom(float Latitude, float Longitude)
    {
        Zoom(Latitude, Longitude, GetComponent<Camera>().orthographicSize);
    }

    /// <summary>
    /// Pans and zooms together; Zoom(lat, lon) and ZoomAndReset pass the current size here, so they
    /// only pan.
    /// </summary>
    public void Zoom(float Latitude, float Longitude, float ZoomTarget)
    {
        // On the world map, longitudes beyond ±90 are shifted by 360 to match the side Map1 sits
        // on, e.g. -120 becomes 240 while Map1 is at negative x.
        if (MapMove as MapMoveWorld != null)
        {
            if (MapMove.Map1.transform.position.x < 0 && Longitude < -90)
                Longitude += 360;
            else if (MapMove.Map1.transform.position.x > 0 && Longitude > 90)
                Longitude -= 360;
        }

        this.zoomTarget = ZoomTarget;

        // MapMove is switched off so its own movement does not fight the animation; Update
        // switches it back on at the end.
        MapMove.enabled = false;
        SendMessage("Map_StartMove", SendMessageOptions.DontRequireReceiver);

        coordinate = MapManager.ActiveMapManager.CalculateRelativePosition(Latitude, Longitude);
        // orthographicSize * width / height is half the visible width, so the x shift is XOffset
        // times a quarter of the view width; at size 0.6 on a 16:9 screen that is about 0.53 *
        // XOffset.
        coordinate = new Vector3(-coordinate.x + MapMove.XOffset * GetComponent<Camera>().orthographicSize * Screen.width / Screen.height / 2, -coordinate.y, 0);
        timeLeft = 0.5f;
        // realtimeSinceStartup is used, so the half-second timing does not depend on
        // Time.timeScale.
        lastTime = Time.realtimeSinceStartup;

        enabled = true;
    }

    /// <summary>
    /// Zooms without panning: coordinate keeps the value from the last pan, so Update moves the map
    /// toward that same point.
    /// </summary>
    public void Zoom(float ZoomTarget)
    {
        reset = false;
        this.zoomTarget = ZoomTarget;

        MapMove.enabled = false;
        SendMessage("Map_StartMove", SendMessageOptions.DontRequireReceiver);

        timeLeft = 0.5f;
        lastTime = Time.realtimeSinceStartup;

        enabled = true;
    }

    /// <summary>
    /// Sets the size at once and refreshes MapMove's bounds, with no animation and no start or end
    /// messages.
    /// </summary>
    public void ZoomImmediate(float ZoomTarget)
    {
        zoomTarget = ZoomTarget;
        GetComponent<Camera>().orthographicSize = ZoomTarget;

        if (Camera2 != null)
        {
            Camera2.orthographicSize = GetComponent<Camera>().orthographicSize;
        }

        MapMove.UpdateBounds();
    }

    /// <summary>
    /// Does nothing when there is no MapMove. It uses the MapManager on this object rather than
    /// ActiveMapManager, and it leaves zoomTarget unchanged.
    /// </summary>
    public void ZoomImmediate(float Latitude, float Longitude, float ZoomTarget)
    {
        if (MapMove == null)
            return;

        GetComponent<Camera>().orthographicSize = ZoomTarget;

        if (Camera2 != null)
        {
            Camera2.orthographicSize = GetComponent<Camera>().orthographicSize;
        }

        coordinate = GetComponent<MapManager>().CalculateRelativePosition(Latitude, Longitude);
        coordinate = new Vector3(-coordinate.x + MapMove.XOffset * GetComponent<Camera>().orthographicSize * Screen.width / Screen.height / 2, -coordinate.y, 0);

        // The gap between Map1 and the target is divided by Map1's scale before it goes to
        // SetOffset, the same conversion Update uses.
        Vector3 delta = coordinate - MapMove.Map1.transform.position;
        MapMove.SetOffset(new Vector2(delta.x / MapMove.Map1.transform.localScale.x, delta.y / MapMove.Map1.transform.localScale.y));
    }

    public void ZoomImmediate(float Latitude, float Longitude)
    {
        ZoomImmediate(Latitude, Longitude, GetComponent<Camera>().orthographicSize);
    }

    void Update()
    {
        // Progress is 1 - timeLeft / 0.5: it runs from 0 at the start to 1 at the end, e.g. 0.5
        // with 0.25 s left, and the quartic ease-in keeps the early steps small.
        timeLeft -= Time.realtimeSinceStartup - lastTime;
        lastTime = Time.realtimeSinceStartup;
        float per = Easing.EaseIn(1 - (timeLeft / 0.5f), EasingType.Quartic);

        Vector3 delta;

        // On the world map, when Map1 is more than 512 units from the target horizontally, the
        // target moves by Screen.width times Map1's x scale toward Map1. The vertical branches
        // only run when the horizontal gap is within 512, and they log a warning.
        if (MapMove as MapMoveWorld != null)
        {
            delta = MapMove.Map1.transform.position - coordinate;

            if (delta.x > 512)
            {
                coordinate.x += UnityEngine.Screen.width * MapMove.Map1.transform.localScale.x;
            }
            else if (delta.x < -512)
            {
                coordinate.x -= UnityEngine.Screen.width * MapMove.Map1.transform.localScale.x;
            }
            else if (coordinate.y > 0 && coordinate.x > 512)
            {
                Debug.LogWarning("coordinate.y > 0 " + coordinate.y);
            }
            else if (coordinate.y > 512)
            {
                coordinate.y -= UnityEngine.Screen.width * MapMove.Map1.transform.localScale.y;
                Debug.LogWarning("coordinate.y > 512 " + coordinate.y);
            }
            else if (coordinate.y < -512)
            {
                coordinate.y += UnityEngine.Screen.width * MapMove.Map1.transform.localScale.y;
                Debug.LogWarning("coordinate.y < -512 " + coordinate.y);
            }
        }

        // Each frame lerps from Map1's current position, not the start position, so the remaining
        // gap shrinks faster than the eased fraction alone. Lerp clamps the fraction, so a
        // negative timeLeft gives a full step.
        delta = Vector3.Lerp(MapMove.Map1.transform.position, coordinate, per) - MapMove.Map1.transform.position;
        MapMove.SetOffset(new Vector2(delta.x / MapMove.Map1.transform.localScale.x, delta.y / MapMove.Map1.transform.localScale.y));

        GetComponent<Camera>().orthographicSize = Mathf.Lerp(GetComponent<Camera>().orthographicSize, zoomTarget, per);

        if (Camera2 != null)
        {
            Camera2.orthographicSize = GetComponent<Camera>().orthographicSize;
        }

        // After the last step the size is set exactly, MapMove is re-enabled, its bounds are
        // refreshed and Map_EndMove is sent; enabled = false stops further Updates.
        if (timeLeft < 0f)
        {
            enabled = false;
            GetComponent<Camera>().orthographicSize = zoomTarget;

            if (Camera2 != null)
            {
                Camera2.orthographicSize = GetComponent<Camera>().orthographicSize;
            }

            MapMove.enabled = true;
            MapMove.UpdateBounds();
            SendMessage("Map_EndMove", SendMessageOptions.DontRequireReceiver);

            if (reset)
            {
                reset = false;
                MapManager.ActiveMapManager.FirstMoved = false;
            }
        }
    }
}
