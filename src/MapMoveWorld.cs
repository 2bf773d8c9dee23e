/*
 * Adds a second map copy so the world wraps horizontally. SetOffset moves Map1, clamps only its
 * vertical position and shifts far-off pins by one map width. It then places Map2 beside Map1 on
 * the uncovered side and swaps the two when Map2 crosses the origin. After that, UpdateBounds
 * refreshes the visible bounds. Each nonzero offset is stored in PlayerPrefs and reported to
 * mapDetail as movement.
 */
using UnityEngine;

public class MapMoveWorld : MapMove {
    public GameObject Map2;
    public MapDetail mapDetail;

    public override void RepositionDoubleMap() {
        Camera cam = this.GetComponent<Camera>();
        Transform Pins = MapManager.ActiveMapManager.PinsHolder;
        foreach (Transform pin in Pins) {
            Vector2 p = cam.WorldToScreenPoint(pin.position);

            // Pins more than 20% of the screen width past either edge jump by one map width. On an
            // 800-pixel screen that means past x 960 or before -160.
            if (p.x > Screen.width * 1.2f) {
                pin.position -= new Vector3(Map1.transform.lossyScale.x, 0, 0);
            }
            else if (p.x < -Screen.width * 0.2f) {
                pin.position += new Vector3(Map1.transform.lossyScale.x, 0, 0);
            }
        }
    }

    public override void SetOffset(Vector2 offset) {
        if (offset != Vector2.zero) {
            Camera cam = this.GetComponent<Camera>();
            this.mapDetail.isMapMoving(true);
            PlayerPrefs.SetFloat("MapMoveWorld_x", offset.x);
            PlayerPrefs.SetFloat("MapMoveWorld_y", offset.y);
            offset = new Vector2(offset.x, Mathf.Clamp(offset.y, -(2 - cam.orthographicSize) / 2, (2 - cam.orthographicSize) / 2));
            Map1.transform.Translate(new Vector2(offset.x * Map1.transform.localScale.x, offset.y * Map1.transform.localScale.y));
            // Unlike the base class, x is left unclamped so the map can scroll without end; y
            // stays within the camera's vertical range.
            Map1.transform.position = new Vector3(
                Map1.transform.position.x,
                Mathf.Clamp(Map1.transform.position.y, -(1 - cam.orthographicSize) / 2 * Map1.transform.localScale.y, (1 - cam.orthographicSize) / 2 * Map1.transform.localScale.y),
                0);

            this.RepositionDoubleMap();

            Transform Pins = MapManager.ActiveMapManager.PinsHolder;
            // With Map1 left of the origin, Map2 goes one width to its right, and if Map2 is also
            // left of the origin it becomes Map1; the else branch mirrors this.
            if (Map1.transform.position.x < 0) {
                Map2.transform.position = Map1.transform.position + new Vector3(Map1.transform.localScale.x, 0, 0);
                if (Map2.transform.position.x < 0) {
                    // Pins are detached and reattached so they stay children of whichever copy is
                    // Map1.
                    Pins.parent = null;
                    GameObject temp = Map1;
                    Map1 = Map2;
                    Map2 = temp;
                    Pins.parent = Map1.transform;
                }
            }
            else {
                Map2.transform.position = Map1.transform.position - new Vector3(Map1.transform.localScale.x, 0, 0);
                if (Map2.transform.position.x > 0) {
                    Pins.parent = null;
                    GameObject temp = Map1;
                    Map1 = Map2;
                    Map2 = temp;
                    Pins.parent = Map1.transform;
                }
            }
        }
        else {
            this.mapDetail.isMapMoving(false);
        }

        this.UpdateBounds();
    }

}
