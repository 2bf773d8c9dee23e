/*
 * Spawns a random count of bits copies here at start, each flung with a random local-space
 * velocity.
 */
using UnityEngine;

public class RubbleCreater : MonoBehaviour
{
	public Rigidbody bits;

	public bool useUp;

	public float vel = 3f;

	public float up = 3f;

	public int amount = 15;

	public int amountRandom = 5;

	private void Start()
	{
		CreateObject();
	}

	public void CreateObject()
	{
		int fragments;
		if (QualitySettings.GetQualityLevel() >= 3)
		{
			// Integer Random.Range excludes the max: amount 15, amountRandom 5 gives 10 to 19; low
			// quality gives 2 to 5.
			fragments = amount + Random.Range(-amountRandom, amountRandom);
		}
		else
		{
			fragments = 4 + Random.Range(-2, 2);
		}
		for (int i = 0; i < fragments; i++)
		{
			Rigidbody fragment = Object.Instantiate(bits, base.transform.position, base.transform.rotation);
			float velocityX = Random.Range(-vel, vel);
			float velocityZ = Random.Range(-vel, vel);
			if (useUp)
			{
				// With useUp, vertical speed is up/2 to up, so fragments always rise.
				fragment.GetComponent<Rigidbody>().velocity = base.transform.TransformDirection(velocityX, Random.Range(up / 2f, up), velocityZ);
			}
			else
			{
				fragment.GetComponent<Rigidbody>().velocity = base.transform.TransformDirection(velocityX, Random.Range(-up, up), velocityZ);
			}
		}
	}
}
