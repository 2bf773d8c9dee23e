using UnityEngine;

// Chase camera group: follows the aircraft position and eases its rotation toward the aircraft's.
public class CameraSmooth : MonoBehaviour
{
	public float RotationSpeed = 3f;

	void LateUpdate()
	{
		if (Level.ActiveLevel == null || Level.ActiveLevel.ActiveAircraft == null)
			return;
		Transform target = Level.ActiveLevel.ActiveAircraft.transform;
		transform.position = target.position;
		transform.rotation = Quaternion.Slerp(transform.rotation, target.rotation, Mathf.Clamp01(Time.deltaTime * RotationSpeed));
	}
}
