/*
 * Fires explosions at random intervals of MinElapsed to MaxElapsed seconds, logging each as a
 * replay event, damaging the active aircraft within 500 units and bursting child emitters. In
 * replay, scheduling is cancelled and explosions come from recorded frame events. While playing
 * within 3000 units, FailureTime counts down and, on expiry, empties fuel and reports failure
 * once.
 */
using UnityEngine;

public class ExplosionRandomTime : ReplayObject
{
	/// <summary>
	/// Seconds of live play within 3000 units of the aircraft before failure; Update decrements it.
	/// </summary>
	public float FailureTime = 20f;

	public float MinElapsed = 1f;

	public float MaxElapsed = 15f;

	private bool didfailure;

	protected override void Start()
	{
		base.Start();
		Invoke("Explosion", Random.Range(MinElapsed, MaxElapsed));
	}

	private void Explosion()
	{
		AddPendingReplayEvents("explosion");
		if (Vector3.Distance(base.transform.position, Level.ActiveLevel.ActiveAircraft.transform.position) < 500f)
		{
			Level.ActiveLevel.ActiveAircraft.Collisione(string.Empty);
		}
		ParticleEmitter[] emitters = GetComponentsInChildren<ParticleEmitter>();
		for (int i = 0; i < emitters.Length; i++)
		{
			emitters[i].Emit();
		}
		if (!Master.Replay)
		{
			// Only live play reschedules, so replayed explosions come solely from frame events and
			// aren't doubled.
			Invoke("Explosion", Random.Range(MinElapsed, MaxElapsed));
		}
	}

	public override void InitReplay(ObjectFrame Frame)
	{
		CancelInvoke();
	}

	public override void SetReplayFrame(ObjectFrame Frame)
	{
		if (Frame.Events.Contains("explosion"))
		{
			Explosion();
		}
	}

	private void Update()
	{
		if (Master.GameState == eGameState.PLAYING && !Master.Replay && Vector3.Distance(base.transform.position, Level.ActiveLevel.ActiveAircraft.transform.position) < 3000f)
		{
			FailureTime -= Time.deltaTime;
			if (FailureTime < 0f)
			{
				failure();
			}
		}
	}
	private void failure()
	{
		// Update keeps calling this once FailureTime is negative, so the flag limits the effects
		// to one run.
		if (!didfailure)
		{
			didfailure = true;
			Level.ActiveLevel.ActiveAircraft.FuelLeft = -1f;
			GUIFuel[] fuelGauges = Level.ActiveLevel.Gui.GetComponentsInChildren<GUIFuel>();
			foreach (GUIFuel fuelGauge in fuelGauges)
			{
				fuelGauge.UpdateImmediate();
			}
			Level.ActiveLevel.GUIMessage.DisplayMessage(Localization.Get("msg_vulcanofailure"), 8f);
			Level.ActiveLevel.Gui.GetComponentInChildren<AudioRadio>().AddAudioMessage("failure");
		}
	}
}
