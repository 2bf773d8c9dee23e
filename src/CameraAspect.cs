/*
 * Forces the attached camera to a fixed aspect ratio on Awake, even in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraAspect : MonoBehaviour
{
	public float Aspect = 1f;

	private void Awake()
	{
		base.GetComponent<Camera>().aspect = this.Aspect;
	}
}
