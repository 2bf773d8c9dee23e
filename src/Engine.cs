using UnityEngine;

/// <summary>
/// One engine of a multi-engine aircraft (child of the EnginesManager): its output follows the requested
/// power while it runs and is lost when it breaks.
/// </summary>
public class Engine : MonoBehaviour
{
	public float balanceFactor;		// side of the engine for the asymmetric thrust, e.g. -1 left, 1 right
	public float requestPower;
	public float SpoolRate = 0.5f;	// output change per second
	public bool Running = true;

	private float power;

	void FixedUpdate()
	{
		power = Mathf.MoveTowards(power, Running ? requestPower : 0, SpoolRate * Time.deltaTime);
	}

	public float getResultPower()
	{
		return power;
	}

	public void FireEngine()
	{
		Running = true;
	}

	public void BrokeEngine()
	{
		Running = false;
	}
}
