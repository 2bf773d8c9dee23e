/*
 * Each physics step while the game is playing, this eases its rotation toward the active
 * aircraft's rotation. When IsCamera is set, it also shifts its first child away from that child's
 * starting position, in proportion to the aircraft's acceleration. It turns emission of every
 * child particle system on or off whenever the precipitation state changes. Start must run first
 * to set Target, initPos and emitters.
 */
using UnityEngine;

public class CockpitOrientation : MonoBehaviour {

	public bool IsCamera;

	public float SmoothFactor1 = 10;
	public float SmoothFactor2 = 20;
	public float SmoothFactor3 = 30;

	public Transform Target;

	private bool isRaining;

	ParticleSystem[] emitters;

	private Vector3 initPos = Vector3.zero;


	// Use this for initialization
	public void Start () {

		this.Target = Level.ActiveLevel.ActiveAircraft.transform;
		// The first child's starting local position is the rest point for the acceleration offset,
		// so a child must exist.
		this.initPos = this.transform.GetChild (0).localPosition;

		emitters = GetComponentsInChildren<ParticleSystem> (true);

	}

	public void OnEnable(){

		transform.rotation = Level.ActiveLevel.ActiveAircraft.transform.rotation;

	}
	
	void FixedUpdate () {
	
		if (Master.GameState == eGameState.PLAYING) {

			// Saccadic camera movement:

			Vector3 accel = Level.ActiveLevel.ActiveAircraft.transform.InverseTransformPoint(Level.ActiveLevel.ActiveAircraft.transform.position + Level.ActiveLevel.ActiveAircraft.Accel);

			// accel is the aircraft's acceleration in its own local axes; dividing by 1500 means a
			// local acceleration of (0,0,30) moves the child 0.02 units.
			if(IsCamera){
				transform.rotation = Quaternion.Lerp(transform.rotation, Target.transform.rotation, SmoothFactor3 * Time.deltaTime);
				transform.GetChild(0).localPosition = Vector3.Lerp(transform.GetChild(0).localPosition, initPos+accel/1500 , SmoothFactor1 * Time.deltaTime);
			}
			else
				transform.rotation = Quaternion.Lerp(transform.rotation, Target.transform.rotation, SmoothFactor2 * Time.deltaTime);

			if ((RW_WeatherSet.instance != null) && QualitySet.CockpitRain) {
				// Emitters change only when the state flips; isRaining starts false, so the first
				// rain, snow or storm plays them.
				if ((RW_WeatherSet.instance.WeatherEvents.IsRaining || RW_WeatherSet.instance.WeatherEvents.IsSnowing || RW_WeatherSet.instance.WeatherEvents.IsStorming ) != isRaining) {
					isRaining = RW_WeatherSet.instance.WeatherEvents.IsRaining || RW_WeatherSet.instance.WeatherEvents.IsSnowing || RW_WeatherSet.instance.WeatherEvents.IsStorming;
					if (isRaining) {
						foreach (ParticleSystem emitter in emitters) {
							emitter.enableEmission = true;
							emitter.Play ();
						}
					} else {
						foreach (ParticleSystem emitter in emitters) {
							// Only emission is switched off, without Stop, so particles already
							// emitted can finish.
							emitter.enableEmission = false;
						}
					}
				}
			}

		}
	}
}
