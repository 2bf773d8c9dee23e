/*
 * Puffs smoke once per landing. The script arms when the aircraft reaches the INVOLO state, and on
 * the next ATERRA state it emits for 0.5 seconds and disarms; in replay it also disables the wheel
 * collider.
 */
using UnityEngine;

public class WheelSmoke : MonoBehaviour
{
	private WheelCollider wheelCollider;

	private ParticleEmitter smokeParticleEmitter;

	private float timeLeft;

	private bool armed;

	private void Awake()
	{
		this.smokeParticleEmitter = base.transform.GetComponentInChildren<ParticleEmitter>();
		this.wheelCollider = base.transform.GetComponent<WheelCollider>();
	}

	private void Update()
	{
		// The emit countdown runs before the state check, so a puff still stops when play is not
		// running.
		if (this.smokeParticleEmitter.emit)
		{
			if (this.timeLeft <= 0f)
			{
				this.smokeParticleEmitter.emit = false;
			}
			else
			{
				this.timeLeft -= Time.deltaTime;
			}
		}
		if (Master.GameState != eGameState.PLAYING && !Master.Replay)
		{
			return;
		}
		if (!this.armed)
		{
			if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.INVOLO)
			{
				this.armed = true;
				return;
			}
		}
		else if (this.armed)
		{
			if (Master.Replay)
			{
				if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.ATERRA)
				{
					this.timeLeft = 0.5f;
					this.smokeParticleEmitter.emit = true;
					this.armed = false;
					this.wheelCollider.enabled = false;
				}
			}
			else if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.ATERRA)
			{
				this.timeLeft = 0.5f;
				this.smokeParticleEmitter.emit = true;
				this.armed = false;
			}
		}
	}
}
