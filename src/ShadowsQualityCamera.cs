using UnityEngine;

// Shadow distance used while this camera renders.
public class ShadowsQualityCamera : MonoBehaviour
{
	public float value = 150f;

	void LateUpdate()
	{
		if (GetComponent<Camera>() == null || GetComponent<Camera>().enabled)
			QualitySettings.shadowDistance = value;
	}
}
