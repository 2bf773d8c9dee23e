using UnityEngine;

public class EngineFire : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Speed divided by 0.514444 (the knots-to-m/s factor), then a tenth of that as particle
		// start speed; e.g. 51.4444 gives 100, then 10.
		float speed = StateManager.ActiveStateManager.Speed/0.514444f;
		GetComponent<ParticleSystem>().startSpeed = speed/10f;
	}
}
