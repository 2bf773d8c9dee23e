/*
 * Turns the object each frame so that its forward axis points back toward the main camera, or
 * along the camera's view if reverseFace is set. Its up is the chosen axis rotated by the camera's
 * rotation.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
	public enum Axis
	{
		up,
		down,
		left,
		right,
		forward,
		back
	}

	public bool reverseFace;

	public CameraFacingBillboard.Axis axis;

	public Vector3 GetAxis(CameraFacingBillboard.Axis refAxis)
	{
		switch (refAxis)
		{
		case CameraFacingBillboard.Axis.down:
			return Vector3.down;
		case CameraFacingBillboard.Axis.forward:
			return Vector3.forward;
		case CameraFacingBillboard.Axis.back:
			return Vector3.back;
		case CameraFacingBillboard.Axis.left:
			return Vector3.left;
		case CameraFacingBillboard.Axis.right:
			return Vector3.right;
		}
		// Axis.up falls through to here.
		return Vector3.up;
	}

	private void Update()
	{
		Camera main = Camera.main;
		Vector3 position = base.transform.position + main.transform.rotation * (this.reverseFace ? Vector3.forward : Vector3.back);
		Vector3 worldUp = main.transform.rotation * this.GetAxis(this.axis);
		base.transform.LookAt(position, worldUp);
	}
}
