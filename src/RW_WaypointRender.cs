/*
 * Adds one textured quad per waypoint icon through the inherited AddQuad. Each icon's texture
 * rectangle and size factor come from static tables that the first AddWayPoint call fills. Because
 * the tables are static, every instance shares them and they are filled only once.
 */
using System.Collections.Generic;
using System.Linq;
using Helpers;
using UnityEngine;

public class RW_WaypointRender : RQuadsRender
{
    /// <summary>
    /// Entry i of uvStart, uvEnd and size all belong to the same icon. The corners are texture
    /// fractions, in eighths across and thirty-seconds down.
    /// </summary>
    public static List<Vector2> uvStart = new List<Vector2>();
    public static List<Vector2> uvEnd = new List<Vector2>();
    public static List<float> size = new List<float>();
    public static bool init = false;

    void initData()
	{
        //Marker 1 (target waypoint)
        uvStart.Add(new Vector2(3f / 4, 4f / 32f));
        uvEnd.Add(new Vector2(7f / 8, 8f / 32f));

        //Marker 2 (waypoint)
        uvStart.Add(new Vector2(7f / 8, 0f / 32f));
        uvEnd.Add(new Vector2(8f / 8, 4f / 32f));

        //Marker 3 (target waypoint)
        uvStart.Add(new Vector2(7f / 8, 4f / 32f));
        uvEnd.Add(new Vector2(8f / 8, 8f / 32f));

        //APT Marker 1
        uvStart.Add(new Vector2(0, 0 / 32f));
        uvEnd.Add(new Vector2(4f / 8, 16f / 32f));

        //APT Marker 1
        uvStart.Add(new Vector2(0, 16 / 32f));
        uvEnd.Add(new Vector2(4f / 8, 32f / 32f));

        //NDB Marker
        uvStart.Add(new Vector2(3f / 4, 8f / 32));
        uvEnd.Add(new Vector2(8f / 8, 4f / 8));

        //VOR Marker
        uvStart.Add(new Vector2(4f / 8, 8f / 32f));
        uvEnd.Add(new Vector2(6f / 8, 4f / 8));

        size.Add(1f); //Marker 1 (target waypoint)
        size.Add(1.5f); //Marker 2 (waypoint)
        size.Add(0.75f); //Marker 3 (target waypoint)
        size.Add(4f); //APT Marker 1
        size.Add(4f); //APT Marker 1
        size.Add(2f); //NDB Marker
        size.Add(2f); //VOR Marker

        init = true;
	}

    public void AddWayPoint(int iconId, Vector3 position, float sizex, float sizey)
	{
        if (!init)
            initData();
        // Ids are 1-based, so id 4 reads index 3, whose size is 4; a sizex of 10 then gives a side
        // vector of left times 40. Ids past the end of the table are dropped.
        iconId--;
        if (iconId >= size.Count)
            return;
        AddQuad(position, Vector3.left * sizex * size.ElementAt(iconId), Vector3.up * sizey * size.ElementAt(iconId), false, uvStart.ElementAt(iconId), uvEnd.ElementAt(iconId));
    }

}
