/*
 * Picks a map pin near a coordinate. Repeated calls near the same spot step through the close pins
 * in order of distance.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PinFixedGroup
{
    public List<MapPin> lists = new List<MapPin>();
    
    RW_Coordinate lastPoint = new RW_Coordinate(new Vector2(-180, -180));
    float lastGroupDistance = -1;

    public MapPin nearAt(Vector2 Coordinate, float minDistance)
    {
        // The grouping radius is 80% of minDistance but at least 5, e.g. minDistance 10 gives 8
        // and 4 gives 5.
        float minDescDistance = Mathf.Max(minDistance * 0.8f, 5);
        RW_Coordinate coord = new RW_Coordinate(Coordinate);

        // Moving farther than the grouping radius, or changing it, restarts the cycle at -1, so
        // the increment below selects the nearest pin first.
        if (coord - lastPoint > minDescDistance || lastGroupDistance != minDescDistance)
        {
            cicles = -1;
        }

        lastPoint = coord;
        lastGroupDistance = minDescDistance;

        float distance = minDistance;

        List<MapPinSearch> resLists = new List<MapPinSearch>();

        // While no pin is within the grouping radius, each closer pin replaces the list, so only
        // the nearest within minDistance is kept. Once the radius is reached, every further pin
        // within it is added, e.g. pins at 9, 7 and 6 with radius 8 end as [7, 6].
        foreach (var pin in lists)
        {
            float dist = coord - (RW_Coordinate)pin;
            if (dist <= distance)
            {
                Debug.Log(string.Format("Enter: dist:{0} near:{1} id:{2} groupDist:{3}", dist, distance, pin.Id, minDescDistance));

                if (distance > minDescDistance)
                    resLists = new List<MapPinSearch>();

                resLists.Add(new MapPinSearch(pin, dist));
                distance = Mathf.Max(dist, minDescDistance);
            }
        }

        cicles++;

        if (resLists.Count == 0)
            return null;

        resLists = resLists.OrderBy((MapPinSearch a) => { return a.distance; }).ToList();

        Debug.Log("Founded:" + resLists.Count);
        return resLists[cicles % resLists.Count].pin;
    }

    class MapPinSearch
    {
        public MapPin pin;
        public float distance;

        public MapPinSearch(MapPin _pin, float d)
        {
            pin = _pin;
            distance = d;
        }
    }

    /// <summary>
    /// Static, so the cycle position is shared by every PinFixedGroup instance.
    /// </summary>
    public static int cicles = 0;
}
