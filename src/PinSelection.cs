/*
 * Selection marker whose scale follows the camera size but is clamped between ZoomDetailUpLimit
 * and ZoomDetailLimit: 0.01 gives 0.02 and 0.6 gives 0.35.
 */
using UnityEngine;

public class PinSelection : PinBase
{
    public float ZoomDetailUpLimit = 0.02f;

    protected override void Update()
    {
        float size = Mathf.Max(Mathf.Min(ZoomDetailLimit, MapManager.ActiveMapManager.GetComponent<Camera>().orthographicSize), ZoomDetailUpLimit);
        Main.transform.localScale = new Vector3(size, size, 1);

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
