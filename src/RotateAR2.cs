/*
 * After a one-second delay from enabling, places this object near the active aircraft once and
 * disables its CameraSmooth. It then orbits the aircraft each frame, kept at least 5 units above
 * raycast ground and looking at it.
 */
using UnityEngine;

public class RotateAR2 : MonoBehaviour {
    bool started;
	float timeleft = 1.0f;

    void OnEnable()
    {
        // Reset on each enable so the delay and one-time placement repeat.
        timeleft = 1.0f;
        started = false;
    }
    void Update () {
		if(timeleft > 0){
			timeleft -= Time.deltaTime;
		}
		else{
			if(!started){
                if (Master.GameState == eGameState.WIN)
                {
                    // On a win it starts 20 ahead and 4 up; otherwise 30 ahead and 30 up.
                    transform.position = Level.ActiveLevel.ActiveAircraft.transform.position + Level.ActiveLevel.ActiveAircraft.transform.forward * 20f + Vector3.up * 4f;
                }
                else
                {
                    Vector3 Location = Level.ActiveLevel.ActiveAircraft.transform.position + Level.ActiveLevel.ActiveAircraft.transform.forward * 30f + Vector3.up * 30f;
                    float groundHeight = 0f;
                    // Casts up from height 0; with no hit within 10000 units, ground counts as 0.
                    Ray FindDistance = new Ray(new Vector3(Location.x, 0, Location.z), Vector3.up);
                    RaycastHit hit;
                    if (Physics.Raycast(FindDistance, out hit, 10000))
                    {
                        groundHeight = hit.point.y;
                    }
                    if (Location.y < groundHeight + 5)
                    {
                        Location = new Vector3(Location.x, groundHeight + 5, Location.z);
                    }
                    transform.position = Location;
                }
                transform.GetComponent<CameraSmooth>().enabled = false;
				started = true;
			}
			// Orbits at 30 degrees per second around world up.
			transform.RotateAround(Level.ActiveLevel.ActiveAircraft.transform.position, Vector3.up, 30 * Time.deltaTime);

			float groundHeight2 = 0f;
			Ray FindDistance2 = new Ray( new Vector3(transform.position.x, 0, transform.position.z), Vector3.up);
			RaycastHit hit2;
			if (Physics.Raycast(FindDistance2, out hit2, 10000))
			{
				groundHeight2 = hit2.point.y;
			}
			if (transform.position.y < groundHeight2 + 5)
			{
				transform.position = new Vector3(transform.position.x, groundHeight2 + 5, transform.position.z);
			}
			transform.LookAt(Level.ActiveLevel.ActiveAircraft.transform.position);
		}
	}
}
