/*
 * Frame record of one object: position, Euler angles and an event string, empty by default.
 */
using UnityEngine;

public class ObjectFrame
{
    public string Events = string.Empty;
    public Vector3 Position;
    public Vector3 EulerAngles;

}
