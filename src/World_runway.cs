/*
 * Holds one runway record. RunwayGenerator reads its Offset, its Heading in degrees about the up
 * axis, and its Lenght; Type defaults to "1".
 */
using Helpers;
using UnityEngine;

public partial class World_runway
{

    public string Name;
    public string HEIdent;
    public string LEIdent;

    public float Lenght;
    public float Heading;
    public Vector3 Offset;
    
    public bool Platform;


    public string Type;


    public World_runway()
    {
        HEIdent = string.Empty;
        LEIdent = string.Empty;
        Offset = Vector3.zero;
        Type = "1";

    }
}
