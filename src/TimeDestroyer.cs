/*
 * Destroys its GameObject once Delay runs out and then raises Destroyed.
 */
using UnityEngine;

public class TimeDestroyer : MonoBehaviour
{
	public float Delay;
	[HideInInspector]
    public OnDestroyed Destroyed;

	private void FixedUpdate()
	{
		if (Delay <= 0)
		{
			GameObject.Destroy(gameObject);
			enabled = false;
            if(Destroyed!=null) Destroyed();
		}
		// In FixedUpdate, Time.deltaTime gives the fixed timestep.
		Delay -= Time.deltaTime;
	}
}
