/*
 * Serializable catapult settings for launch position, angle and acceleration, defaulting to the
 * origin and 21.
 */
using UnityEngine;

[System.Serializable]
public partial class CarrierCatapult {
	public Vector3 CatapultPosition;
	public float CatapultAngle;
	public float CatapultAccel;

	public CarrierCatapult () {
		CatapultPosition = Vector3.zero;
		CatapultAccel = 21f;
	}
}
