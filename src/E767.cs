/*
 * Moves forward along local Z at Speed per second during unpaused play.
 */
using UnityEngine;

public class E767 : ReplayObject {

	public float Speed = 150f;

	void FixedUpdate() {
		if (Master.GameState == eGameState.PLAYING && !Master.Paused) {
			transform.Translate(new Vector3(0,0,Speed * Time.deltaTime), Space.Self);
		}
	}
}
