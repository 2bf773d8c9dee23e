using System;
using UnityEngine;

/// <summary>
/// Pans and zooms an orthographic camera view of Map1 from touch or mouse input and keeps the
/// current centre and visible latitude/longitude bounds in step with the map transform.
/// </summary>
public class MapMove : MonoBehaviour {
    // ======= GENERIC MAP FUNCTIONS ======= //

    public GameObject Map1;
    public Camera NGuiCamera;
    [HideInInspector]
    public bool Frozen = false;
    public Camera Camera2;

    public float XOffset = 0;

    protected float lastTime;
    protected bool dragging = false;
    protected Rect rectBoundingBox;

    /// <summary>
    /// If the map is in Polar projection
    /// </summary>
    public bool Polar = true;

    /// <summary>
    /// Current Position of the center of the map
    /// </summary>
    [HideInInspector]
    public Vector2 CurrentPosition = Vector2.zero;

    /// <summary>
    /// Current Position in Pixels of the center of the map image
    /// </summary>
    [HideInInspector]
    public Vector2 CurrentImagePosition = Vector2.zero;
    /// <summary>
    /// Current (Latitude, Longitude) of map bound p1
    /// </summary>
    [HideInInspector]
    public Vector2 CurrentBoundP1 = Vector2.zero;
    /// <summary>
    /// Current (Latitude, Longitude) of map bound p2
    /// </summary>
    [HideInInspector]
    public Vector2 CurrentBoundP2 = Vector2.zero;

    /// <summary>
    /// The start position of the map
    /// </summary>
    public Vector2 MapCenterStart = Vector2.zero;

    /// <summary>
    /// The start position in pixels of the center of the map image
    /// </summary>
    public Vector2 MapImageCenterStart = Vector2.zero;

    /// <summary>
    /// Determines the FOV to fill (vertically) or to fit (horizonally) to the screen
    /// </summary>
    public bool FixedHeight = true;

    /// <summary>
    /// The total coverage of the map
    /// </summary>
    public float MapWidth = 360;

    /// <summary>
    /// The total coverage of the map
    /// </summary>
    public float MapHeight = 180;

    /// <summary>
    /// The minimum camera size for zooming.
    /// </summary>
    public float MinCameraSize = 0.025f;

    /// <summary>
    /// The maximum camera size for zooming.
    /// </summary>
    public float MaxCameraSize = 1;

    /// <summary>
    /// The size of the Map image (width).
    /// </summary>
    public int MapSizePixelsX = 512;

    /// <summary>
    /// The size of the Map image (height).
    /// </summary>
    public int MapSizePixelsY = 512;

    /// <summary>
    /// The size of the whole world (width)
    /// </summary>
    public int WorldWidthPixels = 16384;

    /// <summary>
    /// The size of the whole world (height)
    /// </summary>
    public int WorldHeightPixels = 10752;

    protected float maxCameraSize = 1;

    protected Vector2 deltaPos = Vector2.zero;
    protected Vector2 lastPos = Vector2.zero;
    protected int mousedown = -1;
    protected Vector2 touchCenter = Vector2.zero;

    void Awake() {
        if (FixedHeight) {
            maxCameraSize = MaxCameraSize;
        }
        else {
            // When the map fits the width, the size cap is scaled by the aspect ratio of the
            // usable width so a full zoom-out never shows past the left or right edge.
            maxCameraSize = MaxCameraSize * Screen.height / ((Screen.width) * (1 - XOffset));
        }

        // The start pixel is recomputed from MapCenterStart here because UpdateBounds measures
        // everything relative to it.
        this.MapImageCenterStart = new Vector2(this.CalculatePixelFromLongitude(this.MapCenterStart.x), this.CalculatePixelFromLatitude(this.MapCenterStart.y));
        rectBoundingBox = new Rect(0, 0, Screen.width, Screen.height);
    }

    /// <summary>
    /// Sets the map start position to change where the player starts from
    /// </summary>
    /// <param name="Latitude">Latitude.</param>
    /// <param name="Longitude">Longitude.</param>
    public void SetMapCenterStart(float Latitude, float Longitude) {
        // Stored as (longitude, latitude) to match x/y, the reverse of the parameter order.
        this.MapCenterStart = new Vector2(Longitude, Latitude);
        this.MapImageCenterStart = new Vector2(this.CalculatePixelFromLongitude(Longitude), this.CalculatePixelFromLatitude(Latitude));
    }

    void OnEnable() {
        // Resets the gesture state so a button held while disabled does not resume a pan on
        // re-enable.
        this.mousedown = -1;
        dragging = false;
        // Resets the time reference so the first coast step after enabling does not see a large
        // elapsed time.
        lastTime = Time.realtimeSinceStartup;
        this.UpdateBounds();
    }

    /// <summary>
    /// Repositions the map so that it connects on the left and right
    /// </summary>
    public virtual void RepositionDoubleMap() {

    }

    private float totalDragDifference = 0;

    private bool beganOccur = false;
    private bool beganTwoOccur = false;

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected virtual void Update() {
        if (!Master.InputKeyboard) { // MOBILE INPUT
            if (Input.touches.Length == 0) {
                // With no touches, clearing all gesture state means a later single touch must
                // begin afresh before it can pan.
                totalDragDifference = 0;
                dragging = false;
                beganOccur = false; beganTwoOccur = false;
            }
            if (Input.touches.Length == 1) {
                beganTwoOccur = false;
                if (Input.touches[0].phase == TouchPhase.Began) {
                    totalDragDifference = 0;
                    deltaPos = Vector2.zero;
                    // Positions are normalised to 0..1 of the screen, so drag deltas are
                    // independent of resolution.
                    lastPos = new Vector2(Input.touches[0].position.x / Screen.width, Input.touches[0].position.y / Screen.height);
                    // A touch that starts on a UI collider never sets beganOccur, so it cannot pan
                    // the map or send MapTouchUp.
                    if (!checkNGui(Input.touches[0].position.x, Input.touches[0].position.y)) {
                        beganOccur = true;
                        SendMessage("MapTouchDown", new Vector2(Input.touches[0].position.x, Input.touches[0].position.y), SendMessageOptions.DontRequireReceiver);
                    }
                }
                if (Input.touches[0].phase == TouchPhase.Moved && beganOccur) {
                    if (!checkNGui(Input.touches[0].position.x, Input.touches[0].position.y)) {
                        SendMessage("MapTouchMove", new Vector2(Input.touches[0].position.x, Input.touches[0].position.y), SendMessageOptions.DontRequireReceiver);
                        if (!Frozen) {
                            dragging = true;
                            deltaPos = new Vector2(Input.touches[0].position.x / Screen.width, Input.touches[0].position.y / Screen.height) - lastPos;
                            lastPos = new Vector2(Input.touches[0].position.x / Screen.width, Input.touches[0].position.y / Screen.height);
                            totalDragDifference += deltaPos.magnitude;
                        }
                    }
                }
                // A finger held still moves nothing, and leaves nothing to drift on release.
                if (Input.touches[0].phase == TouchPhase.Stationary) {
                    deltaPos = Vector2.zero;
                }
                if (Input.touches[0].phase == TouchPhase.Ended && beganOccur) {
                    beganOccur = false;
                    // Treats a touch as a tap only when the summed normalised drag stays under
                    // 0.03, e.g. about 3% of the screen height.
                    if (totalDragDifference < 0.03f) {
                        if (!checkNGui(Input.touches[0].position.x, Input.touches[0].position.y)) {
                            SendMessage("MapTouchUp", new Vector2(Input.touches[0].position.x, Input.touches[0].position.y), SendMessageOptions.DontRequireReceiver);
                        }
                    }
                }
            }
            if (Input.touches.Length == 2) {
                // Setting 1 marks any two-finger gesture as a drag, so lifting back to one finger
                // is never reported as a tap.
                totalDragDifference = 1;
                if (Input.touches[1].phase == TouchPhase.Began) {
                    if (!checkNGui(Input.touches[0].position.x, Input.touches[0].position.y)) {
                        if (!checkNGui(Input.touches[1].position.x, Input.touches[1].position.y)) {
                            this.lastDistance = Vector2.Distance(new Vector2(Input.touches[0].position.x / Screen.width, Input.touches[0].position.y / Screen.height), new Vector2(Input.touches[1].position.x / Screen.width, Input.touches[1].position.y / Screen.height));
                            beganTwoOccur = true;
                        }
                    }
                }

                if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[1].phase == TouchPhase.Moved) {
                    if (beganTwoOccur) {
                        dragging = true;
                        deltaPos = (new Vector2(Input.touches[0].deltaPosition.x / Screen.width, Input.touches[0].deltaPosition.y / Screen.height) + new Vector2(Input.touches[1].deltaPosition.x / Screen.width, Input.touches[1].deltaPosition.y / Screen.height)) / 2f;

                        float currentDistance = Vector2.Distance(new Vector2(Input.touches[0].position.x / Screen.width, Input.touches[0].position.y / Screen.height), new Vector2(Input.touches[1].position.x / Screen.width, Input.touches[1].position.y / Screen.height));
                        touchCenter = new Vector2((Input.touches[0].position.x + Input.touches[1].position.x) / 2 / Screen.width - 0.5f, (Input.touches[0].position.y + Input.touches[1].position.y) / 2 / Screen.height - 0.5f);

                        // Zoom follows the finger spread ratio: if the fingers move twice as far
                        // apart, the size halves, within MinCameraSize..maxCameraSize.
                        float newCameraSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize / (currentDistance / this.lastDistance), MinCameraSize, maxCameraSize);
                        // Zooming toward touchCenter: the pan is shifted by the centre offset
                        // times the relative size change, keeping the point under the fingers
                        // roughly fixed.
                        float offsetTouch = (newCameraSize - GetComponent<Camera>().orthographicSize) / newCameraSize;
                        this.deltaPos += new Vector2(touchCenter.x * offsetTouch, touchCenter.y * offsetTouch);

                        GetComponent<Camera>().orthographicSize = newCameraSize;

                        if (Camera2 != null) {
                            Camera2.orthographicSize = GetComponent<Camera>().orthographicSize;
                        }

                        UpdateBounds();
                        // Distance is updated each frame so the ratio is incremental rather than
                        // from the gesture start.
                        this.lastDistance = currentDistance;
                    }
                }

                if (Input.touches[0].phase == TouchPhase.Ended || Input.touches[1].phase == TouchPhase.Ended) {
                    if (beganTwoOccur) {
                        // Pins RELOAD
                        SendMessage("Map_EndMove", SendMessageOptions.DontRequireReceiver);
                        deltaPos = Vector2.zero;
                    }
                }
            }



            Vector2 offset = Vector2.zero;
            if (dragging) {
                SendMessage("Map_StartMove", SendMessageOptions.DontRequireReceiver);
                // The x delta is converted by aspect ratio and map scale; y is damped by 0.75
                // while dragging. Both scale with camera size so panning speed matches the zoom
                // level.
                offset += new Vector2(deltaPos.x * Screen.width / Screen.height / Map1.transform.localScale.x * 2, deltaPos.y * 0.75f) * this.GetComponent<Camera>().orthographicSize;
            }
            else if (deltaPos.magnitude > 0.01f) {
                // After release the delta decays toward zero by the real elapsed time, giving
                // drift that fades in about a second.
                deltaPos = Vector2.Lerp(deltaPos, Vector2.zero, Time.realtimeSinceStartup - lastTime);
                offset += new Vector2(deltaPos.x * Screen.width / Screen.height / Map1.transform.localScale.x * 2, deltaPos.y) * this.GetComponent<Camera>().orthographicSize;
            }
            else if (deltaPos != Vector2.zero) {
                // PINS RELOAD
                SendMessage("Map_EndMove", SendMessageOptions.DontRequireReceiver);
                deltaPos = Vector2.zero;
            }

            // Called every frame, even with a zero offset, so position clamping and bounds stay
            // current after zoom changes.
            this.SetOffset(offset);
        }
        else { // DESKTOP INPUT
            if (this.mousedown == -1) {
                // Begin mouse pan or pinch
                if (Input.GetMouseButtonDown(0) && rectBoundingBox.Contains(Input.mousePosition)) {
                    if (!checkNGui(Input.mousePosition.x, Input.mousePosition.y)) {
                        lastPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
                        this.mousedown = 0;
                        SendMessage("MapTouchDown", new Vector2(Input.mousePosition.x, Input.mousePosition.y), SendMessageOptions.DontRequireReceiver);
                    }
                }
                if (Input.GetMouseButtonDown(1) && rectBoundingBox.Contains(Input.mousePosition)) {
                    if (!checkNGui(Input.mousePosition.x, Input.mousePosition.y)) {
                        touchCenter = new Vector2(Input.mousePosition.x / Screen.width - 0.5f, Input.mousePosition.y / Screen.height - 0.5f);

                        dragging = true;
                        lastPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
                        this.mousedown = 1;
                    }
                }
            }
            else {
                // End mouse pan or pinch
                if (Input.GetMouseButtonUp(0)) {
                    this.mousedown = -1;
                    SendMessage("MapTouchUp", new Vector2(Input.mousePosition.x, Input.mousePosition.y), SendMessageOptions.DontRequireReceiver);
                    if (dragging) {
                        dragging = false;
                        // Ending with little motion stops at once; a larger delta is left to
                        // drift, which sends Map_EndMove when it settles.
                        if (deltaPos.magnitude < 0.01f) {
                            SendMessage("Map_EndMove", SendMessageOptions.DontRequireReceiver);
                            deltaPos = Vector2.zero;
                        }
                    }
                }
                if (Input.GetMouseButtonUp(1)) {
                    this.mousedown = -1;
                    if (dragging) {
                        dragging = false;
                        // Pins RELOAD after zoom
                        deltaPos = Vector2.zero;
                    }
                    SendMessage("Map_EndMove", SendMessageOptions.DontRequireReceiver);
                }

                // Handle mouse pan
                if (this.mousedown == 0) {
                    SendMessage("MapTouchMove", new Vector2(Input.mousePosition.x, Input.mousePosition.y), SendMessageOptions.DontRequireReceiver);

                    if (!Frozen) {
                        deltaPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height) - lastPos;

                        if (deltaPos.magnitude > 0) {
                            dragging = true;
                        }
                    }
                }
                // Handle mouse pinch (for webplayer)
                else if (this.mousedown == 1) {
                    // Right-drag zoom: moving the mouse left grows the camera size by the
                    // normalised x distance, moving right shrinks it.
                    float newCameraSize = Mathf.Clamp(GetComponent<Camera>().orthographicSize + (lastPos.x - Input.mousePosition.x / Screen.width), MinCameraSize, maxCameraSize);
                    float offsetTouch = (newCameraSize - GetComponent<Camera>().orthographicSize) / newCameraSize;
                    this.deltaPos = new Vector2(touchCenter.x * offsetTouch, touchCenter.y * offsetTouch);

                    GetComponent<Camera>().orthographicSize = newCameraSize;

                    if (Camera2 != null) {
                        Camera2.orthographicSize = GetComponent<Camera>().orthographicSize;
                    }

                    UpdateBounds();
                }
                // Updated every frame while a button is held so the next delta is per frame.
                lastPos = new Vector2(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height);
            }

            Vector2 offset = Vector2.zero;
            if (dragging) {
                SendMessage("Map_StartMove", SendMessageOptions.DontRequireReceiver);
                offset += new Vector2(deltaPos.x * Screen.width / Screen.height / Map1.transform.localScale.x * 2, deltaPos.y * 0.75f) * this.GetComponent<Camera>().orthographicSize;
            }
            else if (deltaPos.magnitude > 0.01f) {
                deltaPos = Vector2.Lerp(deltaPos, Vector2.zero, Time.realtimeSinceStartup - lastTime);
                offset += new Vector2(deltaPos.x * Screen.width / Screen.height / Map1.transform.localScale.x * 2, deltaPos.y) * this.GetComponent<Camera>().orthographicSize;
            }
            else if (deltaPos != Vector2.zero) {
                // Pins RELOAD
                SendMessage("Map_EndMove", SendMessageOptions.DontRequireReceiver);
                deltaPos = Vector2.zero;
            }

            this.SetOffset(offset);
        }




        lastTime = Time.realtimeSinceStartup;
    }

    public virtual void SetOffset(Vector2 offset) {
        if (offset != Vector2.zero) {
            // Vertical step is limited to half of (2 - camera size) of the map height per call.
            offset = new Vector2(offset.x, Mathf.Clamp(offset.y, -(2 - GetComponent<Camera>().orthographicSize) / 2, (2 - GetComponent<Camera>().orthographicSize) / 2));
            Map1.transform.Translate(new Vector2(offset.x * Map1.transform.localScale.x, offset.y * Map1.transform.localScale.y));
        }
        // Keeps the view inside the map image: the allowed range shrinks as the camera size grows,
        // and the right limit is widened by XOffset of the screen.
        Map1.transform.position = new Vector3(
            Mathf.Clamp(Map1.transform.position.x, -(1 - (float)Screen.width / Screen.height * GetComponent<Camera>().orthographicSize) / 2 * Map1.transform.localScale.x, (1 - (float)Screen.width / Screen.height * GetComponent<Camera>().orthographicSize) / 2 * Map1.transform.localScale.x + XOffset * Map1.transform.localScale.x * GetComponent<Camera>().orthographicSize * Screen.width / Screen.height),
            Mathf.Clamp(Map1.transform.position.y, -(1 - GetComponent<Camera>().orthographicSize) / 2 * Map1.transform.localScale.y, (1 - GetComponent<Camera>().orthographicSize) / 2 * Map1.transform.localScale.y),
            0);
        UpdateBounds();
    }

    public virtual void UpdateBounds() {
        // Map movement is converted back to image pixels; moving the map right moves the view
        // centre left, hence the subtraction.
        this.CurrentImagePosition = new Vector2(CalculatePixelFromLongitude(this.MapCenterStart.x) - Map1.transform.position.x * MapSizePixelsX / Map1.transform.localScale.x, CalculatePixelFromLatitude(this.MapCenterStart.y) - Map1.transform.position.y * MapSizePixelsY / Map1.transform.localScale.y);
        this.CurrentPosition = new Vector2(CalculateLongitudeFromPixel(CurrentImagePosition.x), CalculateLatitudeFromPixel(CurrentImagePosition.y));
        // Longitudes are wrapped into -180..180 so the bounds stay valid when the view crosses the
        // date line.
        this.CurrentBoundP1 = new Vector2(ReformAngle(CalculateLongitudeFromPixel(CurrentImagePosition.x - MapSizePixelsX / Map1.transform.localScale.x * GetComponent<Camera>().orthographicSize * Screen.width / Screen.height)), CalculateLatitudeFromPixel(CurrentImagePosition.y - MapSizePixelsY / Map1.transform.localScale.y * GetComponent<Camera>().orthographicSize));
        this.CurrentBoundP2 = new Vector2(ReformAngle(CalculateLongitudeFromPixel(CurrentImagePosition.x + MapSizePixelsX / Map1.transform.localScale.x * GetComponent<Camera>().orthographicSize * Screen.width / Screen.height)), CalculateLatitudeFromPixel(CurrentImagePosition.y + MapSizePixelsY / Map1.transform.localScale.y * GetComponent<Camera>().orthographicSize));

        SendMessage("Map_Updated", SendMessageOptions.DontRequireReceiver);
    }

    protected float lastDistance = 0;

    // ======= PIN FUNCTIONS ======= //

    /// <summary>
    /// Checks whether a screen point lies over a UI collider seen by the NGui camera.
    /// </summary>
    /// <returns><c>true</c>, if the point hits a UI collider, <c>false</c> otherwise.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="y">The y coordinate.</param>
    private bool checkNGui(float x, float y) {
        // Without a UI camera nothing counts as UI and all input reaches the map.
        if (NGuiCamera == null) { return false; }

        Vector3 v = NGuiCamera.ScreenToWorldPoint(new Vector3(x, y, 0));
        // Casts from z 20 back toward the camera plane with 200 units length, so it only hits
        // colliders within that depth.
        Ray r = new Ray(new Vector3(v.x, v.y, 20), Vector3.back);

        if (Physics.Raycast(r, 200)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reforms the angle which changes when values are larger than 180 or less than -180. Angle is replaced with the appropriate value between -180 and 180
    /// </summary>
    /// <returns>The angle.</returns>
    /// <param name="Angle">Angle.</param>
    protected float ReformAngle(float Angle) {
        // Mathf.Repeat yields 0..360, so only the above-180 case applies; e.g. 190 becomes -170.
        Angle = Mathf.Repeat(Angle, 360);
        if (Angle > 180) {
            Angle -= 360;
        }
        else if (Angle < -180) {
            Angle += 360;
        }
        return Angle;
    }

    /// <summary>
    /// Checks if the given location is in map.
    /// </summary>
    /// <returns><c>true</c>, if in map could be determined, <c>false</c> otherwise.</returns>
    /// <param name="Latitude">Latitude.</param>
    /// <param name="Longitude">Longitude.</param>
    public bool IsInMap(float Latitude, float Longitude) {
        // Polar maps treat any latitude within 16 degrees of the start latitude as visible,
        // whatever the longitude.
        if (this.Polar && Math.Abs(this.MapCenterStart.y - Latitude) < 16) {
            return true;
        }

        Vector2 TestPosition = new Vector2(Longitude, Latitude);
        // When P2 lies west of P1 the view crosses the date line and is tested as two rectangles,
        // P1..180 and -180..P2.
        if (this.CurrentBoundP2.x > this.CurrentBoundP1.x) {
            Rect Bound = new Rect(this.CurrentBoundP1.x, this.CurrentBoundP1.y, this.CurrentBoundP2.x - this.CurrentBoundP1.x, this.CurrentBoundP2.y - this.CurrentBoundP1.y);
            return Bound.Contains(TestPosition);
        }
        else {
            Rect Bound1 = new Rect(this.CurrentBoundP1.x, this.CurrentBoundP1.y, 180 - this.CurrentBoundP1.x, this.CurrentBoundP2.y - this.CurrentBoundP1.y);
            Rect Bound2 = new Rect(-180, this.CurrentBoundP1.y, this.CurrentBoundP2.x + 180, this.CurrentBoundP2.y - this.CurrentBoundP1.y);

            return Bound1.Contains(TestPosition) || Bound2.Contains(TestPosition);
        }
    }

    /// <summary>
    /// Checks if the given location is in map always uses set values.
    /// </summary>
    /// <returns><c>true</c>, if in map was determined, <c>false</c> otherwise.</returns>
    /// <param name="Latitude">Latitude.</param>
    /// <param name="Longitude">Longitude.</param>
    public bool IsInMap2(float Latitude, float Longitude) {
        Vector2 TestPosition = new Vector2(Longitude, Latitude);
        // Ignores the current view; tests only the fixed MapWidth x MapHeight area around the
        // start centre.
        Rect Bound = new Rect(this.MapCenterStart.x - MapWidth / 2, this.MapCenterStart.y - MapHeight / 2, MapWidth, MapHeight);
        return Bound.Contains(TestPosition);
    }

    /// <summary>
    /// Calculates the pixel row on the map image for a latitude
    /// </summary>
    /// <returns>The pixel y coordinate.</returns>
    /// <param name="lat">Latitude.</param>
    public float CalculatePixelFromLatitude(float lat) {
        // Mercator y: the world width over 2π times ln((1+sin φ)/cos φ). At latitude 0 it gives
        // WorldHeightPixels/2; at ±90 the cosine is zero and the result is not finite.
        return this.WorldHeightPixels / 2 + this.WorldWidthPixels * 0.5f / Mathf.PI * Mathf.Log((1 + Mathf.Sin(lat * Mathf.PI / 180)) / Mathf.Cos(lat * Mathf.PI / 180));
    }

    /// <summary>
    /// Calculates the latitude of a point on the map image
    /// </summary>
    /// <returns>The latitude.</returns>
    /// <param name="y">The y coordinate.</param>
    public float CalculateLatitudeFromPixel(float y) {
        // Inverse of the Mercator mapping above: asin(tanh(y offset / radius in pixels)), giving
        // degrees.
        return Mathf.Asin((float)System.Math.Tanh((y - this.WorldHeightPixels / 2) / (this.WorldWidthPixels / (2 * Mathf.PI)))) * 180 / Mathf.PI;
    }

    /// <summary>
    /// Calculates the pixel column on the map image for a longitude
    /// </summary>
    /// <returns>The pixel x coordinate.</returns>
    /// <param name="lon">Longitude.</param>
    public float CalculatePixelFromLongitude(float lon) {
        // Linear: -180 maps to 0, 0 to half the width, and 180 to WorldWidthPixels.
        return ((180 + lon) / 360) * this.WorldWidthPixels;
    }

    /// <summary>
    /// Calculates the longitude of a point on the map image
    /// </summary>
    /// <returns>The longitude.</returns>
    /// <param name="x">The x coordinate.</param>
    public float CalculateLongitudeFromPixel(float x) {
        // The parameter is a horizontal pixel; the inverse of
        // CalculatePixelFromLongitude.
        return -180 + (x / this.WorldWidthPixels) * 360;
    }
}
