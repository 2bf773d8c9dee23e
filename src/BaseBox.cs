/*
 * Gives subclasses an overridable OnEnable that does nothing by default.
 */
using UnityEngine;


public class BaseBox : MonoBehaviour
{
	#region BaseBox virtual functions

	virtual public void OnEnable()
	{}

	#endregion
}
