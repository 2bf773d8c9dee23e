/*
 * Records a camera rig's pose, plus a predicted aircraft position as an orbit center, and during
 * playback lets the viewer pan the main camera around that center. InitReplay must run first,
 * because it caches the main camera and the timestamp that SetReplayFrame turns into a delta for
 * UpdateCamera. While either pan angle from SetPanAngle is nonzero the camera orbits; once both
 * are zero it eases back to the rig origin for up to TimeBack seconds.
 */
using UnityEngine;

public class CameraGroupReplayController : ReplayObject
{
    [HideInInspector]
    public float AngleX;
    [HideInInspector]
    public float AngleY;

    public float TimeBack;

    /// <summary>
    /// Starts negative so the first idle UpdateCamera snaps the camera home; otherwise it holds the
    /// seconds left for easing back after panning stops.
    /// </summary>
    float timeBack = -1f;
    float currentX;
    float currentY;

    Transform cameraObject;
    float lastUpdateTime = 0f;
    Vector3 rotationCenter;
    public CameraGroupReplayController()
    {
        TimeBack = 3f;
        timeBack = -1f;
        rotationCenter = Vector3.zero;
    }
    public void SetPanAngle(Vector2 PanAngle)
    {
        AngleX = PanAngle.x;
        AngleY = PanAngle.y;
    }
	
    
    public override void InitReplay(ObjectFrame Frame)
    {
        transform.position = Frame.Position;
        transform.eulerAngles = Frame.EulerAngles;
        transform.GetComponent<RotateAR2>().enabled = false;
        transform.GetComponent<CameraSmooth>().enabled = false;

        cameraObject = Level.ActiveLevel.MainCamera.transform;
        lastUpdateTime = Time.timeSinceLevelLoad;

    }
    public override void SetReplayFrame(ObjectFrame Frame)
    {
        ObjectFrameCameraGroup model = (ObjectFrameCameraGroup)Frame;

        transform.position = model.Position;
        transform.eulerAngles = model.EulerAngles;

        rotationCenter = model.RotationCenter;
        UpdateCamera(Time.timeSinceLevelLoad - lastUpdateTime);
        lastUpdateTime = Time.timeSinceLevelLoad;
    }
    public override ObjectFrame RecordReplayFrame()
    {
        ObjectFrameCameraGroup model = new ObjectFrameCameraGroup();

        model.Position = transform.position;
        model.EulerAngles = transform.eulerAngles;
        // Aircraft position pushed one frame of velocity ahead; playback orbits the camera around
        // this point.
        model.RotationCenter =  Level.ActiveLevel.ActiveAircraft.transform.position + Level.ActiveLevel.ActiveAircraft.Velocity * Time.deltaTime;
        model.Events = PendingReplayEvents;
        PendingReplayEvents = string.Empty;
        return model;
    }

    public void UpdateCamera(float localDeltaTime)
    {
        if (AngleX == 0 && AngleY == 0)
        {
            // A countdown that overshoots below zero lands here on the next idle call and snaps
            // home; at exactly zero the camera is left where it is.
            if (timeBack < 0)
            {
                timeBack = 0;
                cameraObject.localPosition = Vector3.zero;
                cameraObject.localRotation = Quaternion.identity;

            }
            else if (timeBack > 0)
            {
                timeBack -= Time.deltaTime;

                currentX = 0;
                cameraObject.localPosition = Vector3.Lerp(cameraObject.localPosition, Vector3.zero, localDeltaTime*3);
                cameraObject.localRotation = Quaternion.Lerp(cameraObject.localRotation, Quaternion.identity, localDeltaTime*3);
            }
        }
        else
        {
            timeBack = TimeBack;

            // Targets are AngleX*180 and AngleY*20 degrees, approached by a fraction
            // localDeltaTime*3 per call; e.g. AngleX 0.5 aims for a 90 degree yaw.
            currentX = Mathf.Lerp(currentX, AngleX * 180, localDeltaTime * 3);
            currentY = Mathf.Lerp(currentY, AngleY * 20, localDeltaTime * 3);

            // Reset first so the two rotations apply from the rest pose instead of stacking on the
            // previous frame's result.
            cameraObject.localPosition = Vector3.zero;
            cameraObject.localRotation = Quaternion.identity;

            cameraObject.RotateAround(rotationCenter, Level.ActiveLevel.ActiveAircraft.transform.right, currentY);
            cameraObject.RotateAround(rotationCenter, transform.up, -currentX);
        }
        
        // Casts down from 100 units above the camera over 200 units on layers 13 and 15; if the
        // hit is above the camera, the camera is lifted to 0.2 units over it.
        Ray ray = new Ray(new Vector3(cameraObject.position.x, cameraObject.position.y + 100, cameraObject.position.z), Vector3.down);
        RaycastHit hit;
        int layerMask = 1 << 13 | 1 << 15;
        if (Physics.Raycast(ray, out hit, 200, layerMask))
        {
            if (hit.point.y > cameraObject.position.y)
            {
                cameraObject.position = new Vector3(cameraObject.position.x, hit.point.y + 0.2f, cameraObject.position.z);
            }
        }
    }
}
