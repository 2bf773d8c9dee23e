/*
 * On Awake, keeps this object active only when Master.LiteVersion is set.
 */
using UnityEngine;


public class LiteControl : MonoBehaviour
{
	#region LiteControl functions

	void Awake()
	{
		gameObject.SetActive(Master.LiteVersion);
	}
	
	#endregion
}
