/*
 * City marker whose scale follows the camera size only up to ZoomDetailLimit: size 0.6 gives 0.35
 * and 0.2 gives 0.2. It does not call the base Update.
 */
using UnityEngine;

public class PinCity : PinBase
{
    protected override void Update()
    {
        float size = Mathf.Min(ZoomDetailLimit, MapManager.ActiveMapManager.GetComponent<Camera>().orthographicSize);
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
