/*
 * Replay camera kept at a fixed world offset (-50, 10, 30) from the aircraft and aimed at it, with
 * SetZoom widening the field of view by Zoom × InitialFieldOfView / 1.5.
 */
using UnityEngine;

public class ReplayCameraSide : ReplayCamera {
	
	public ReplayCameraSide() {
		
	}
	
	void Update() {
		transform.position = Level.ActiveLevel.ActiveAircraft.transform.position + new Vector3(-50,10,30);
		transform.LookAt(Level.ActiveLevel.ActiveAircraft.transform);
	}
	
	public override void SetZoom(float Zoom) {
		if (Level.ActiveLevel.MainCamera.activeSelf) {
			Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView + Zoom * InitialFieldOfView/1.5f;
		}
	}
	
}
