/*
 * Each LateUpdate, copies this camera's camera-to-world matrix into the global shader property
 * _Camera2World.
 */
using UnityEngine;


public class CameraToWorld : MonoBehaviour
{
	void LateUpdate ()
	{
		Shader.SetGlobalMatrix ("_Camera2World", GetComponent<Camera>().cameraToWorldMatrix);
	}
}
