/*
 * Holds a grid of PinFixedGroup cells. part is set back to 1 before the loop, so only cell [0, 0]
 * is created, and every add and search goes to that one group.
 */
using UnityEngine;

public class PinFixedGroupManager {

    public PinFixedGroup[,] groups;
    int part;
    float maxSize, areaSize;

    public PinFixedGroupManager(int _part, float _maxSize)
    {
        part = _part;
        maxSize = _maxSize;
        areaSize = maxSize / part;

        groups = new PinFixedGroup[part, part];
        part = 1;
        for (int y = 0; y < part; y++)
            for (int x = 0; x < part; x++)
                groups[x, y] = new PinFixedGroup();
    }

    int getPart(float p)
    {
        return 0;
    }

    public void Add(MapPin pin)
    {
        groups[0, 0].lists.Add(pin);
    }

    public MapPin nearAt(Vector3 position, float minDistance)
    {
        return groups[0, 0].nearAt(position, minDistance);
    }
}
