/*
 * Holds a building's name, heading and offset; the offset starts at the origin.
 */
using Helpers;
using UnityEngine;

public partial class World_building
{
    public string Name;
    public float Heading;
    public Vector3 Offset;

    public World_building()
    {
        Offset = Vector3.zero;
    }

}
