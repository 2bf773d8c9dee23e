/*
 * Drives four wake particle emitters from trigger contact with the collider named Ocean. All four
 * are cleared and switched off at start, switched on on entry, retuned on every stay callback from
 * the active aircraft's speed, and switched off on exit. The main trail is also held at world Y
 * 0.2 while in contact.
 */
using UnityEngine;

public class AircraftBoatTrail : MonoBehaviour {

	public GameObject BoatTrail;
	public GameObject BoatTrail1;
	public GameObject BoatTrail2;
	public GameObject BoatTrail3;

	public void Start () {
		BoatTrail.GetComponent<ParticleEmitter>().ClearParticles();
		BoatTrail.GetComponent<ParticleEmitter>().emit = false;
		BoatTrail1.GetComponent<ParticleEmitter>().ClearParticles();
		BoatTrail1.GetComponent<ParticleEmitter>().emit = false;
		BoatTrail2.GetComponent<ParticleEmitter>().ClearParticles();
		BoatTrail2.GetComponent<ParticleEmitter>().emit = false;
		BoatTrail3.GetComponent<ParticleEmitter>().ClearParticles();
		BoatTrail3.GetComponent<ParticleEmitter>().emit = false;
	}

	void OnTriggerEnter(Collider other)
	{
		// The match is on the exact object name, so any other water collider is ignored.
		if (other.name == "Ocean")
		{
			BoatTrail.GetComponent<ParticleEmitter>().emit = true;
			BoatTrail.transform.position = new Vector3(BoatTrail.transform.position.x, 0.2f, BoatTrail.transform.position.z);
			BoatTrail1.GetComponent<ParticleEmitter>().emit = true;
			BoatTrail2.GetComponent<ParticleEmitter>().emit = true;
			BoatTrail3.GetComponent<ParticleEmitter>().emit = true;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.name == "Ocean")
		{
			Aircraft aircraft = Level.ActiveLevel.ActiveAircraft;
			// Factor runs from 0.1 at zero speed up to 1.1 at or above stall speed, because the
			// Max clamps the ratio at zero once Velocita reaches StallSpeed; e.g. StallSpeed 100
			// and Velocita 50 give 0.1 + (1 - 0.5) = 0.6.
			float factor = 0.1f + (1f - Mathf.Max(0f, (aircraft.StallSpeed - aircraft.Velocita) / aircraft.StallSpeed));

			BoatTrail.GetComponent<ParticleEmitter>().minEmission = 18f * factor;
			// With factor 0.6 this gives a main-trail emission range of 10.8 to 15.8.
			BoatTrail.GetComponent<ParticleEmitter>().maxEmission = 5f + 18f * factor;

			// The three side trails only run above speed 10, so they stop when the aircraft slows
			// on the water even though contact continues.
			if (aircraft.Velocita > 10f)
			{
				BoatTrail1.GetComponent<ParticleEmitter>().emit = true;
				BoatTrail2.GetComponent<ParticleEmitter>().emit = true;
				BoatTrail3.GetComponent<ParticleEmitter>().emit = true;
				BoatTrail1.GetComponent<ParticleEmitter>().minEmission = 20f * factor;
				BoatTrail2.GetComponent<ParticleEmitter>().minEmission = 20f * factor;
				BoatTrail3.GetComponent<ParticleEmitter>().minEmission = 20f * factor;
				// With factor 0.6 the side trails emit between 12 and 23.
				BoatTrail1.GetComponent<ParticleEmitter>().maxEmission = 5f + 30f * factor;
				BoatTrail2.GetComponent<ParticleEmitter>().maxEmission = 5f + 30f * factor;
				BoatTrail3.GetComponent<ParticleEmitter>().maxEmission = 5f + 30f * factor;
			}
			else
			{
				BoatTrail1.GetComponent<ParticleEmitter>().emit = false;
				BoatTrail2.GetComponent<ParticleEmitter>().emit = false;
				BoatTrail3.GetComponent<ParticleEmitter>().emit = false;
			}

			// Only the height is reset, so X and Z still follow the parent.
			BoatTrail.transform.position = new Vector3(BoatTrail.transform.position.x, 0.2f, BoatTrail.transform.position.z);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.name == "Ocean")
		{
			BoatTrail.GetComponent<ParticleEmitter>().emit = false;
			BoatTrail1.GetComponent<ParticleEmitter>().emit = false;
			BoatTrail2.GetComponent<ParticleEmitter>().emit = false;
			BoatTrail3.GetComponent<ParticleEmitter>().emit = false;
		}
	}
}
