/*
 * Each physics step, levels this object to keep only its parent's yaw.
 */
using UnityEngine;

public class ArtificialHorizont : MonoBehaviour {

	void FixedUpdate () {
		transform.eulerAngles = new Vector3(0f, transform.parent.eulerAngles.y, 0f);
	}
}
