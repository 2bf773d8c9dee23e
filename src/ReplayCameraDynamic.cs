/*
 * Replay camera that circles a point ahead of the aircraft's path while aiming the main camera at
 * the aircraft. Reset picks a random anchor, radius, orbit speed and direction, zoom and hold
 * time, then schedules itself again through Invoke after that hold time. AnimationStep advances
 * the orbit angle and lifts the position clear of ground found by a downward ray, and Update moves
 * CameraHolder there each frame, points it at the aircraft and sets field of view and near clip
 * from the distance.
 */
using UnityEngine;

public class ReplayCameraDynamic : ReplayCamera {
	
	//variables
	public UnityEngine.Transform CameraHolder;
	public float currentFieldOfView;
	public bool Zoom = true;
	
	// To randomize camera position
	
	private float speed = 10.0f;
	
	private float lastUpdateTime = 0.0f;
	private float angle = 0.0f;
	private float direction = 1;
	private float angleStart;
	private float distance = 250.0f;
	private float view = 15.0f;
	private Vector3 position;
	private Vector3 initialPosition;
	/// <summary>
	/// Raycasts only hit layers 13 and 15.
	/// </summary>
	private int layermask = (1 << 13) + (1 << 15);
	
	public ReplayCameraDynamic() {
		this.position = Vector3.zero;
	}
	
	protected override void OnEnable() {
		Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView;
		Level.ActiveLevel.AircraftCamera.GetComponent<Camera>().fieldOfView = InitialFieldOfView;
		// The main camera is parented under CameraHolder at zero local offset, so moving and
		// turning the holder moves the camera.
		Level.ActiveLevel.MainCamera.transform.parent = CameraHolder;
		Level.ActiveLevel.MainCamera.transform.localPosition = Vector3.zero;
		Level.ActiveLevel.MainCamera.transform.localEulerAngles = Vector3.zero;
		this.currentFieldOfView = InitialFieldOfView;
		
		Level.ActiveLevel.MainCamera.GetComponent<Camera>().cullingMask = Manager.instance.MainCameraFullMask;
		Level.ActiveLevel.AircraftCamera.SetActive(false);
		
		MenuViewReplay MVR = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
		if (MVR != null) {
			MVR.CameraTitle.text = ReplayCameraName.ToUpper();
		}
		
		this.lastUpdateTime = Time.timeSinceLevelLoad;
		// CancelInvoke drops any Reset still pending from an earlier enable before this Reset
		// schedules the next one.
		CancelInvoke();
		Reset();
	}
	
	/// <summary>
	/// While disabled this does nothing and schedules no further Reset, so a pending call after
	/// disabling ends the cycle.
	/// </summary>
	public void Reset() {
		// randomize positioning
		if (this.enabled) {
			// reset initial position and distance
			float holdTime = UnityEngine.Random.Range(5,15);
			// Integer arguments give a hold of 5 to 14 whole seconds. The anchor is offset from
			// this object's position along the aircraft's forward by holdTime × 0.7–1.0 ×
			// Velocita; for example 10 × 0.8 × 50 = 400 units.
			this.initialPosition = this.transform.position + Level.ActiveLevel.ActiveAircraft.transform.forward * holdTime * UnityEngine.Random.Range(0.7f,1.0f) * Level.ActiveLevel.ActiveAircraft.Velocita;
			Ray ray = new Ray(new Vector3(this.initialPosition.x,10000,this.initialPosition.z), Vector3.down);
			RaycastHit hitInfo;
			// Casts down from height 10000; when the hit point plus 100 is above the anchor, the
			// anchor rises to 100 over it. Either way it never goes below 50.
			if (Physics.Raycast(ray, out hitInfo, 15000, layermask) && hitInfo.point.y+100 > this.initialPosition.y) {
				this.initialPosition = new Vector3(this.initialPosition.x, Mathf.Max(50,hitInfo.point.y+100), this.initialPosition.z);
			} else {
				this.initialPosition = new Vector3(this.initialPosition.x, Mathf.Max(50,this.initialPosition.y), this.initialPosition.z);
			}
			
			// reset target fov
			this.currentFieldOfView = UnityEngine.Random.Range(5,60);
			
			// reset rotation
			this.angleStart = UnityEngine.Random.Range(0,360)*Mathf.Deg2Rad;
			this.angle = 0.0f;
			
			// leave the camera here for some time		
			Invoke("Reset", holdTime);
			
			// random velocity and rotation direction for the camera
			this.speed = UnityEngine.Random.Range(5,20);
			if (UnityEngine.Random.value > 0.5f) this.direction *= -1;
			
			// random viewing distance
			this.distance = UnityEngine.Random.Range(100,400);
			// Integer ranges: distance 100–399, view 1–11, speed 5–19 degrees per second.
			this.view = UnityEngine.Random.Range(1,12);
		}
	}
	
	void Update() {
		if (Level.ActiveLevel != null && Level.ActiveLevel.ActiveAircraft != null) {
			CameraHolder.position = this.position;
			CameraHolder.LookAt(Level.ActiveLevel.ActiveAircraft.transform);
			if (Zoom) {
				// Distance is capped at 1000 before easing, and view is added as a base. Near clip
				// is that distance minus 600, at least 2: at 800 units it is 200, at 602 or less
				// it is 2.
				Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView = view + currentFieldOfView - currentFieldOfView*Easing.EaseOut(Mathf.Min(Vector3.Distance(CameraHolder.position,Level.ActiveLevel.ActiveAircraft.transform.position),1000)/1000f, EasingType.Cubic);
				Level.ActiveLevel.AircraftCamera.GetComponent<Camera>().fieldOfView = Level.ActiveLevel.MainCamera.GetComponent<Camera>().fieldOfView;
				Level.ActiveLevel.MainCamera.GetComponent<Camera>().nearClipPlane = Mathf.Max(2,-600+Mathf.Min(Vector3.Distance(CameraHolder.position,Level.ActiveLevel.ActiveAircraft.transform.position),1000));
			}
		}
	}
	
	// Animation step
	public override void AnimationStep() {
		// While the aircraft is in the ESPLOSO state the camera stops moving.
		if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.ESPLOSO)
			return;
		
		// Elapsed time is measured from the previous step, or from OnEnable for the first one.
		// Example: speed 10 over 1 s turns the orbit by 10 degrees.
		float DeltaTime = Time.timeSinceLevelLoad - lastUpdateTime;
		this.lastUpdateTime = Time.timeSinceLevelLoad;
		
		// update camera angle (rotation along y axis)
		angle += Mathf.Deg2Rad*DeltaTime*speed*direction;
		
		// update camera position
		this.position = initialPosition + new Vector3(distance*Mathf.Sin(angleStart+angle),0,distance*Mathf.Cos(angleStart+angle));
		
		// randomize positioning
		Ray ray = new Ray(new Vector3(this.position.x,10000,this.position.z), Vector3.down);
		RaycastHit hitInfo;
		if (Physics.Raycast(ray, out hitInfo, 15000, layermask) && hitInfo.point.y+100 > this.position.y) {
			// obstacle detected, move upwards
			this.position = new Vector3(this.position.x, Mathf.Max(50,hitInfo.point.y+100), this.position.z);
		} else {
			this.position = new Vector3(this.position.x, Mathf.Max(50,this.position.y), this.position.z);
		}
		
		this.CameraHolder.position = this.position;
	}
	
	public override void SetZoom(float Zoom) {
		if (Level.ActiveLevel.MainCamera.activeSelf) {
			// Only while the main camera is active; example: InitialFieldOfView 30 and Zoom 0.5
			// give 45.
			currentFieldOfView = InitialFieldOfView + Zoom * InitialFieldOfView;
		}
	}
	
}
