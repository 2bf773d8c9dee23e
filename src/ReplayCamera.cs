/*
 * Makes its object the replay viewpoint when enabled. The main camera is reparented to it at zero
 * local offset and given its field of view, near clip, full culling mask and shadow distance. The
 * aircraft camera is hidden, and an open replay menu shows this camera's name. Subclasses can
 * override OnEnable, AnimationStep and SetZoom.
 */
using UnityEngine;

public class ReplayCamera : MonoBehaviour {

    public string ReplayCameraName = string.Empty;
    public float ReplayShadowDistance = 100;
    public bool AlwaysInclude;
    public bool Important;
    public float InitialNearClipPlane = 1f;
    public float InitialFieldOfView = 60f;

    protected virtual void OnEnable()
    {
        Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView;
        Level.ActiveLevel.AircraftCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView;

        Level.ActiveLevel.MainCamera.GetComponent<Camera>().nearClipPlane = 0.7f;
        Level.ActiveLevel.MainCamera.transform.parent = transform;
        Level.ActiveLevel.MainCamera.transform.localPosition = Vector3.zero;
        Level.ActiveLevel.MainCamera.transform.localEulerAngles = Vector3.zero;
        Level.ActiveLevel.MainCamera.GetComponent<Camera>().cullingMask = Manager.instance.MainCameraFullMask;
        Level.ActiveLevel.MainCamera.GetComponent<ShadowsQualityCamera>().value = ReplayShadowDistance;

        Level.ActiveLevel.AircraftCamera.SetActive(false);
        MenuViewReplay menu = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
        if (menu != null)
        {
            menu.CameraTitle.text = ReplayCameraName.ToUpper();
        }
    }

    public virtual void AnimationStep()
    {

    }
    public virtual void SetZoom(float Zoom)
    {
        if (Level.ActiveLevel.MainCamera.activeSelf)
            Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView + Mathf.Min(0, Zoom * InitialFieldOfView / 3);
    }
}
