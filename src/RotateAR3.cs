using UnityEngine;
public partial class RotateAR3 : MonoBehaviour {
	void Update () {
        // Speed is in degrees per second, scaled by frame time.
        transform.localEulerAngles += Speed * Time.deltaTime;
	}
}
