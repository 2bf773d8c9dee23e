/*
 * Draws the flight plan as line segments on the map, once for each horizontal copy of the map from
 * fromMapIndex to toMapIndex. It rebuilds the mesh when the route changes, and after map movement
 * when the camera zoom has changed.
 */
using UnityEngine;
using System.Linq;

public class RW_Route : MonoBehaviour
{
    public int fromMapIndex = -1;
    public int toMapIndex = 1;

    public Transform Map1;

    public MapManager mapManager;
    public RLineRender lineRendererMap1;
    private float lastCameraSize = -1;

    // Use this for initialization
    void Start()
    {
        DrawRoute();
    }

    public void DrawRoute()
    {
        lineRendererMap1.Clear();

        // At least two points are needed; otherwise the renderer is cleared and an empty mesh is
        // built.
        if (RW_Main.FlightPlan.Points.Count > 1)
        {
            for (int i = fromMapIndex; i <= toMapIndex; i++)
            {
                bool first = true;
                Vector2 prevCoord;
                Vector2 Coord = RW_Main.FlightPlan.Points.First().Coordinate;
                Vector3 start_pos = getTransformedPoint(Coord, i);
                for (int j = 1; j < RW_Main.FlightPlan.Points.Count; j++)
                {
                    prevCoord = Coord;
                    Coord = RW_Main.FlightPlan.Points.ElementAt(j).Coordinate;

                    Vector2 EndCoord = Coord;
                    // A segment crossing the ±180 longitude line ends at the shifted copy of its
                    // end point when that is nearer. From -170 to 170, -190 is 20 away instead of
                    // 340, so the line ends at -190.
                    if (prevCoord.x < -100 && Coord.x > 100)
                    {
                        if (Mathf.Abs(prevCoord.x - (Coord.x - 360)) < Mathf.Abs(prevCoord.x - Coord.x))
                            EndCoord = Coord - new Vector2(360, 0);
                    }
                    else if (prevCoord.x > 100 && Coord.x < -100)
                    {
                        if (Mathf.Abs(prevCoord.x - (Coord.x + 360)) < Mathf.Abs(prevCoord.x - Coord.x))
                            EndCoord = Coord + new Vector2(360, 0);
                    }

                    Vector3 end_pos = getTransformedPoint(EndCoord, i);
                    // Width grows with the camera's orthographic size, so size 2 gives 0.205. The
                    // last argument is false only for each copy's first segment.
                    lineRendererMap1.AddLine(start_pos, end_pos, 0.005f + 0.1f * mapManager.GetComponent<Camera>().orthographicSize, !first);
                    if (first)
                        first = false;

                    // The next segment starts from the unshifted point, so a wrapped segment is
                    // not continued on the far side.
                    start_pos = getTransformedPoint(Coord, i);
                }
            }
        }

        lineRendererMap1.BuildMesh();
        lastCameraSize = mapManager.GetComponent<Camera>().orthographicSize;
    }

    public Vector3 getTransformedPoint(Vector2 LonLat, int lato)
    {
        // x of the Vector2 is longitude and y is latitude. Each copy is offset by 4 units per map
        // index along X, and the result is moved 5 back in the renderer's local space.
        return lineRendererMap1.transform.InverseTransformPoint(Vector3.right * lato * 4 + Map1.transform.position + mapManager.CalculateRelativePosition(LonLat.y, LonLat.x)) + Vector3.back*5;
    }

    public void Map_EndMove()
    {
        // Redraws only when the zoom changed, since line width depends on it.
        if(lastCameraSize != mapManager.GetComponent<Camera>().orthographicSize)
        {
            DrawRoute();
        }
    }

    public void RouteChanged()
    {
        DrawRoute();
    }
}
