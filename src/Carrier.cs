/*
 * Plays carrier catapult launch effects and records the carrier for replay. Each launch method
 * adds a named event, plays a sound and starts its particle group. RecordReplayFrame packs the
 * carrier pose, the separate ship rotation and the pending events into an ObjectFrame2, then
 * empties the events. On playback, InitReplay turns off the live motion components and clears
 * particles, and SetReplayFrame re-fires the recorded launches before setting the ship rotation.
 */
using UnityEngine;

public class Carrier : ReplayObject {

	public GameObject CarrierShip;
	public float DeckHeight = 22.3f;
	public CarrierCatapult[] CarrierCatapults;


	public Vector3 TaxiPosition;
	public float TaxiAngle;

	public AudioSource LaunchAudio;
	public AudioSource LaunchAudio2;

	public ParticleSystem[] LaunchParticleSystems0;
	public ParticleSystem[] LaunchParticleSystems1;
	public ParticleSystem[] LaunchParticleSystems2;

	public GameObject People;


	public Carrier() {
		TaxiPosition = Vector3.zero;
	}

	public void Launch0() {
		AddPendingReplayEvents ("launch0");
		LaunchAudio.Play ();

		foreach (ParticleSystem p in LaunchParticleSystems0) {
			p.Play ();
		}
	}

	public void Launch1() {
		AddPendingReplayEvents ("launch1");
		LaunchAudio.Play ();

		foreach (ParticleSystem p in LaunchParticleSystems1) {
			p.Play ();
		}
	}

	/// <summary>
	/// Unlike the other two launches, this one plays the second audio source.
	/// </summary>
	public void Launch2() {
		AddPendingReplayEvents ("launch2");
		LaunchAudio2.Play ();

		foreach (ParticleSystem p in LaunchParticleSystems2) {
			p.Play ();
		}
	}

	public override void SetReplayFrame(ObjectFrame Frame) {
		base.SetReplayFrame(Frame);
		if (Frame.Events.Contains("launch0")) {
			Launch0();
		}
		if (Frame.Events.Contains("launch1")) {
			Launch1();
		}
		if (Frame.Events.Contains("launch2")) {
			Launch2();
		}

		// Assumes an ObjectFrame2 like those RecordReplayFrame makes; with any other frame type
		// the cast yields null.
		ObjectFrame2 ship_frame = Frame as ObjectFrame2;
		CarrierShip.transform.eulerAngles = ship_frame.EulerAngles2;
	}


	public override void InitReplay(ObjectFrame Frame) {
		// Turns off the trajectory and RollioBeccheggio components so they stop updating while
		// replay frames set the transforms.
		GetComponent<TrajectoryControllerSimple>().enabled = false;
		CarrierShip.GetComponent<RollioBeccheggio>().enabled = false;

		foreach (ParticleSystem p in LaunchParticleSystems0) {
			p.Clear ();
		}
		foreach (ParticleSystem p in LaunchParticleSystems1) {
			p.Clear ();
		}
		foreach (ParticleSystem p in LaunchParticleSystems2) {
			p.Clear ();
		}

		base.InitReplay(Frame);


		ObjectFrame2 ship_frame = Frame as ObjectFrame2;
		CarrierShip.transform.eulerAngles = ship_frame.EulerAngles2;
	}

	public override ObjectFrame RecordReplayFrame() {
		ObjectFrame2 Frame = new ObjectFrame2 ();
		Frame.Position = this.transform.position;
		Frame.EulerAngles = this.transform.eulerAngles;
		Frame.EulerAngles2 = CarrierShip.transform.eulerAngles;

		Frame.Events = PendingReplayEvents;
		// Clearing here means each event is stored in one frame only.
		PendingReplayEvents = string.Empty;

		return Frame;
	}
}
