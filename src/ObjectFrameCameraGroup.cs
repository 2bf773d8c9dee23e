/*
 * Frame that adds the rotation centre of a camera group.
 */
using UnityEngine;

public class ObjectFrameCameraGroup : ObjectFrame
{
    public Vector3 RotationCenter;

}
