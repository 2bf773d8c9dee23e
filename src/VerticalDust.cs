/*
 * Shows a dust cloud under the aircraft while it is low, Vertical and above half power. It places
 * the emitter on the ground found by a downward ray and fades the dust with height; otherwise it
 * pauses and clears the particles.
 */
using UnityEngine;

public class VerticalDust : MonoBehaviour
{
	private Aircraft aircraft;

	public LayerMask layermask = 40960;

	private void Awake()
	{
		this.aircraft = base.transform.parent.GetComponent<Aircraft>();
	}

	private void Update()
	{
		if (this.aircraft.Altitude < 30f && this.aircraft.Vertical && this.aircraft.Potenza > 0.5f && this.aircraft.Stato != eAereoState.ESPLOSO && this.aircraft.Stato != eAereoState.COLLISIONETERRA)
		{
			if (!base.GetComponent<ParticleSystem>().isPlaying)
			{
				base.GetComponent<ParticleSystem>().Play();
			}
			// The ray starts 10 units above the aircraft and reaches 50 units; with no hit the
			// emitter sits at local height -30.
			Ray ray = new Ray(new Vector3(base.transform.parent.position.x, base.transform.parent.position.y + 10f, base.transform.parent.position.z), Vector3.down);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray, out raycastHit, 50f, this.layermask))
			{
				base.transform.position = new Vector3(base.transform.position.x, raycastHit.point.y + 0.3f, base.transform.position.z);
			}
			else
			{
				base.transform.localPosition = new Vector3(base.transform.localPosition.x, -30f, base.transform.localPosition.z);
			}
			// Size and alpha come from the local height: at -18 the size is 3.6 and alpha is
			// 1-(18-3)/30 = 0.5.
			base.GetComponent<ParticleSystem>().startSize = Mathf.Clamp(Mathf.Abs(base.transform.localPosition.y / 5f), 1f, 5f);
			base.GetComponent<ParticleSystem>().startColor = new Color(1f, 1f, 1f, 1f - Mathf.Clamp((Mathf.Abs(base.transform.localPosition.y) - 3f) / 30f, 0f, 1f));
		}
		else if (base.GetComponent<ParticleSystem>().isPlaying)
		{
			base.GetComponent<ParticleSystem>().Pause();
			base.GetComponent<ParticleSystem>().Clear();
		}
	}
}
