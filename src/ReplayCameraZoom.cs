/*
 * Replay camera that shows the GUICameraGuide overlay's texts and textures only while it is
 * enabled. Each frame it sets the main camera's near clip and field of view from the distance to
 * the aircraft, and SetZoom has no effect.
 */
using UnityEngine;

public class ReplayCameraZoom : ReplayCamera {
	
	protected GameObject GUICameraGuide;
	
	public ReplayCameraZoom() {
		
	}
	
	protected void Awake() {
		GUICameraGuide = GameObject.Find("GUICameraGuide");
		// Calling the disable path here hides the overlay until the camera is enabled.
		OnDisable();
	}
	
	protected override void OnEnable() {
		base.OnEnable();
		if (GUICameraGuide != null) {
			foreach(GUIText text in GUICameraGuide.GetComponentsInChildren<GUIText>()) {
				text.enabled = true;
			}
			foreach(GUITexture texture in GUICameraGuide.GetComponentsInChildren<GUITexture>()) {
				texture.enabled = true;
			}
		}
	}
	
	protected void OnDisable() {
		if (GUICameraGuide != null) {
			foreach(GUIText text in GUICameraGuide.GetComponentsInChildren<GUIText>()) {
				text.enabled = false;
			}
			foreach(GUITexture texture in GUICameraGuide.GetComponentsInChildren<GUITexture>()) {
				texture.enabled = false;
			}
		}
	}
	
	void Update() {
		Level.ActiveLevel.MainCamera.GetComponent<Camera>().nearClipPlane = Mathf.Max(2,-600+Mathf.Min(Vector3.Distance(transform.position,Level.ActiveLevel.ActiveAircraft.transform.position),1000));
		// Field of view is 41 minus 30 times the quartic-eased ratio of distance, capped at 1000,
		// to 1000.
		Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = 41 - 30*Easing.EaseOut(Mathf.Min(Vector3.Distance(transform.position,Level.ActiveLevel.ActiveAircraft.transform.position),1000)/1000f, EasingType.Quartic);
	}
	
	public override void SetZoom(float Zoom) {
		
	}
}
