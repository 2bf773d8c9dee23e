/*
 * Spins the object each frame by Speed degrees per second per axis.
 */
using UnityEngine;
public partial class RotateAR3 : MonoBehaviour {
	public Vector3 Speed;
	void Update () {
        transform.localEulerAngles += Speed * Time.deltaTime;
	}
}
