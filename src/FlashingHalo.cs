/*
 * While enabled, this advances a step counter at a fixed rate and shows RenderTarget at a position
 * stepped from 'from' toward 'to' only when the main camera faces against this object's forward
 * direction.
 */
using UnityEngine;


public partial class FlashingHalo : MonoBehaviour 
{
	public float updateEvery = 0.25f;
	
	public int numberOfStep;
	
	public GameObject RenderTarget;

	public Vector3 from;

	public Vector3 to;

	
	private int step;
	
	
	protected virtual void OnEnable()
	{
		// Random.Range with ints gives 0 to 99, so this adds 0 to 0.0198 seconds, which offsets
		// halos from each other.
		InvokeRepeating("UpdateEvery", 0, updateEvery + Random.Range(0, 100)/5000f);
	}
	
	
	protected virtual void OnDisable()
	{
		CancelInvoke("UpdateEvery");
	}
	
	
	protected virtual void UpdateEvery()
	{
		float cosAngle = Vector3.Dot(Camera.main.transform.forward, transform.forward);

		step ++;
		
		// Wraps step so it cycles through 0 to numberOfStep - 1.
		if(step == numberOfStep)
			step = 0;
		
			
		// arccos(-0.2) is about 101.5 degrees, so the target is shown only beyond that angle; step
		// still advances while hidden.
		if(cosAngle >= - 0.2)
			RenderTarget.SetActive(false);
		
		else
		{
			RenderTarget.SetActive(true);
			
			// Example: with numberOfStep 5, step 0 is at from, step 2 is halfway, and step 4 is at
			// to.
			RenderTarget.transform.localPosition = from + (to - from) /(float) (numberOfStep - 1) * (float) step;
		}
	}
} 
