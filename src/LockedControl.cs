/*
 * On each enable, shows the GUIText only when both the lite version and ads flags are set.
 */
using UnityEngine;


public class LockedControl : MonoBehaviour
{
	#region LockedControl functions

	void OnEnable()
	{
		if (Master.LiteVersion && Master.Ads)
			gameObject.GetComponent<GUIText>().enabled = true;
		else
			gameObject.GetComponent<GUIText>().enabled = false;
	}

	#endregion
}
