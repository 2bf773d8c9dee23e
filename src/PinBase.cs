/*
 * Base map marker. Assigning a MapPin fills the Title and Description text meshes and shows and
 * sizes the Area object. Each frame Main is scaled by the map camera's orthographic size.
 * zoomDetailed is true while that size is at or below ZoomDetailLimit, for example 0.3 with the
 * default limit of 0.35, and false at 0.6.
 */
using UnityEngine;

public class PinBase : MonoBehaviour
{
    public GameObject Main;
    public GameObject Area;

    public float AreaSize;

    public GameObject Title;
    public GameObject Description;

    public float ZoomDetailLimit = 0.35f;

    MapPin mapPin;

    protected bool zoomDetailed;

    public MapPin MapPin
    {
        get
        {
            return mapPin;
        }

        // Assigning the same pin again does nothing; a new pin is used immediately, so it must
        // carry the title, description and area values.
        set
        {
            if (value != mapPin)
            {
                mapPin = value;

                if (Title != null)
                    Title.GetComponent<TextMesh>().text = mapPin.Title;
                if (Description != null)
                    Description.GetComponent<TextMesh>().text = mapPin.Description;

                if (Area != null)
                {
                    AreaSize = mapPin.AreaSize;
                    Area.SetActive(true);
                    // On assignment the area is drawn 1.2 times the pin's AreaSize, e.g. 10 gives
                    // 12, while Awake uses AreaSize unscaled.
                    Area.transform.localScale = new Vector3(AreaSize * 1.2f, AreaSize * 1.2f, 1);
                }
            }
        }
    }

    protected virtual void Awake()
    {
        if (Area != null)
        {
            // An AreaSize of zero hides the area until a MapPin assignment shows it again.
            if (AreaSize == 0)
            {
                Area.SetActive(false);
            }
            else
            {
                Area.transform.localScale = new Vector3(AreaSize, AreaSize, 1);
            }
        }

        // Runs the virtual Update once so scale and zoomDetailed are already set before the first
        // frame; subclasses' Update overrides run here too.
        Update();
    }

    /// <summary>
    /// Reads MapPin.Angle, so a MapPin has to be assigned before Start runs.
    /// </summary>
    protected virtual void Start()
    {
        Main.transform.eulerAngles = new Vector3(0, 0, -MapPin.Angle);
    }

    protected virtual void Update()
    {
        Main.transform.localScale = new Vector3(MapManager.ActiveMapManager.GetComponent<Camera>().orthographicSize, MapManager.ActiveMapManager.GetComponent<Camera>().orthographicSize, 1);

        if (MapManager.ActiveMapManager.GetComponent<Camera>().orthographicSize > ZoomDetailLimit)
        {
            zoomDetailed = false;
        }
        else
        {
            zoomDetailed = true;
        }
    }
}
