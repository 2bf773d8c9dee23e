using UnityEngine;

/// <summary>
/// Swings the canopy about local X between 0 and 30 degrees at 15 degrees per second, disabling
/// itself on arrival.
/// </summary>
public class CockpitMove : MonoBehaviour {
	
	protected float xtarget;
	

	// Use this for initialization
	public void Open () {
		xtarget = 30f;
		enabled = true;
		GetComponent<AudioSource>().Play();
	}
	
	public void Close () {
		xtarget = 0f;
		enabled = true;
		GetComponent<AudioSource>().Play();
	}

	public void SetOpen () {
		transform.localEulerAngles = new Vector3(30f, 0f, 0f);
	}
	
	
	public void SetClose () {
		transform.localEulerAngles = new Vector3(0f, 0f, 0f);
	}
	
	// Update is called once per frame
	void Update () {
		// Movement only happens while playing and not paused; otherwise the sound is paused.
		if (Master.GameState == eGameState.PLAYING && !Master.Paused)
		{
			if (!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().UnPause();
			}
			
			if (xtarget==0f)
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x - Time.deltaTime*15f,0f,0f);
				// Snaps within 1 degree of the target; euler X read back wraps to about 360 below
				// zero, so it is taken as the signed angle from zero.
				if (Mathf.DeltaAngle(0f, transform.localEulerAngles.x)<1f)
				{
					transform.localEulerAngles = new Vector3(0f,0f,0f);
					enabled=false;
				}
			}
			else
			{
				transform.localEulerAngles = new Vector3(transform.localEulerAngles.x + Time.deltaTime*15f,0f,0f);
				if (transform.localEulerAngles.x>29f)
				{
					transform.localEulerAngles = new Vector3(30f,0f,0f);
					enabled = false;
				}
			}
		}
		else
		{
			if (GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().Pause();
			}
		}
	}
}
