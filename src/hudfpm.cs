/*
 * While playing, eases a HUD marker each physics step toward the screen point of a far spot along
 * the active aircraft's velocity.
 */
using UnityEngine;

public class hudfpm : MonoBehaviour
{
	private void FixedUpdate()
	{
		if (Master.GameState == eGameState.PLAYING) {
			Vector3 screenPoint;
			if (Level.ActiveLevel.ActiveAircraft.Velocity.magnitude > 1f) {
				screenPoint = Level.ActiveLevel.CockpitCamera.GetComponent<Camera>().WorldToScreenPoint(Level.ActiveLevel.ActiveAircraft.transform.position + Level.ActiveLevel.ActiveAircraft.Velocity.normalized * 30000f);
				screenPoint = new Vector3(screenPoint.x, screenPoint.y, 0f);
			} else {
				// At speeds of 1 or less the marker aims at screen centre.
				screenPoint = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
			}
			// Offsets from screen centre to local position; with a 0.02 s step, each call closes a
			// tenth of the gap.
			transform.localPosition = Vector3.Lerp(transform.localPosition, screenPoint - new Vector3(Screen.width / 2, Screen.height / 2, 0f), Time.deltaTime * 5f);

		}

	}

}
