/*
 * Plain record for a placed element; its string fields start empty rather than null.
 */
using UnityEngine;

public class World_element 
{
    public string Id = string.Empty;
    public float Latitude;
    public float Longitude;
    public string ResourceName = string.Empty;
    public string Description = string.Empty;
    public float heading;

    public World_element()
    {
    }
}
