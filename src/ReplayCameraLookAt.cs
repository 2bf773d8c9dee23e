/*
 * Replay camera fixed at this object's position that turns to face the aircraft each frame, with
 * the main camera parented here at zero offset and the aircraft camera switched off. On enable it
 * applies ReplayShadowDistance to the main camera's ShadowsQualityCamera and shows the camera name
 * in the replay menu.
 */
using UnityEngine;

public class ReplayCameraLookAt : ReplayCamera {
	
	//variables
	public float currentFieldOfView;
	public bool Zoom = true;
	
	public ReplayCameraLookAt() {
		
	}
	
	protected override void OnEnable() {
		Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView;
		Level.ActiveLevel.AircraftCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView;
		Level.ActiveLevel.MainCamera.transform.parent = this.transform;
		Level.ActiveLevel.MainCamera.transform.localPosition = Vector3.zero;
		Level.ActiveLevel.MainCamera.transform.localEulerAngles = Vector3.zero;
		this.currentFieldOfView = InitialFieldOfView;
		Level.ActiveLevel.MainCamera.GetComponent<Camera>().cullingMask = Manager.instance.MainCameraFullMask;
		Level.ActiveLevel.MainCamera.GetComponent<ShadowsQualityCamera>().value = this.ReplayShadowDistance;
		Level.ActiveLevel.AircraftCamera.SetActive(false);
		
		MenuViewReplay MVR = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
		if (MVR != null) {
			MVR.CameraTitle.text = ReplayCameraName.ToUpper();
		}
	}
	
	void Update() {
		if (Level.ActiveLevel != null && Level.ActiveLevel.ActiveAircraft != null) {
			transform.LookAt(Level.ActiveLevel.ActiveAircraft.transform);
			if (Zoom) {		
				// The zoom uses a base of 1 and a quartic ease on the distance capped at 1000.
				// Near clip is that distance minus 600, never below 2.
				Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = 1 + currentFieldOfView - currentFieldOfView*Easing.EaseOut(Mathf.Min(Vector3.Distance(transform.position,Level.ActiveLevel.ActiveAircraft.transform.position),1000)/1000f, EasingType.Quartic);
				Level.ActiveLevel.AircraftCamera.GetComponent<Camera>().fieldOfView = Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView;
				Level.ActiveLevel.MainCamera.GetComponent<Camera>().nearClipPlane = Mathf.Max(2,-600+Mathf.Min(Vector3.Distance(transform.position,Level.ActiveLevel.ActiveAircraft.transform.position),1000));
			}
		}
	}
	
	public override void SetZoom(float Zoom) {
		if (Level.ActiveLevel.MainCamera.activeSelf) {
			// Ignored while the main camera is inactive; otherwise currentFieldOfView becomes
			// InitialFieldOfView × (1 + Zoom).
			currentFieldOfView = InitialFieldOfView + Zoom * InitialFieldOfView;
		}
	}
}
