/*
 * Frame that adds a second set of Euler angles.
 */
using UnityEngine;

public class ObjectFrame2: ObjectFrame
{
    public Vector3 EulerAngles2;

}
