using UnityEngine;

/// <summary>
/// Classe che gestisce la camera attaccata all'areo
/// </summary>
public class AircraftCamera : MonoBehaviour {
	
	public float FieldOfView = 60f;

	// Use this for initialization
	public void Init () {
		Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = FieldOfView;
		Level.ActiveLevel.AircraftCamera.GetComponent<Camera>().fieldOfView = FieldOfView;
		
		Level.ActiveLevel.MainCamera.transform.parent = transform;
		Level.ActiveLevel.MainCamera.transform.localPosition = Vector3.zero;
		Level.ActiveLevel.MainCamera.transform.localEulerAngles = Vector3.zero;
	}
	
}
