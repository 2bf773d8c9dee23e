/*
 * Shows the menu model of the aircraft named by Master.Aircraft under Container and spins this
 * object. On each enable it reloads only when the current child's name differs; the loader names
 * the new child after the aircraft so the next enable can match it.
 */
using System.Collections;
using UnityEngine;


public class AircraftHome : MonoBehaviour
{
	#region IL-2 Home variables

	public Transform Container;
	public bool Rotate = true;

	protected string loadedAircraft;
	
	#endregion
	#region IL-2 Home functions

	void OnEnable()
	{
		// Empty when Container has no child, so any non-empty aircraft name starts a load.
		string crtName = string.Empty;
		if (Container.childCount > 0)
			crtName = Container.GetChild(0).name;

		if (Master.Aircraft != crtName)
		{
			if (Container.childCount > 0)
				Destroy(Container.GetChild(0).gameObject);

			MenuUtils.StartActivityIndicator();

			StartCoroutine("loadAircraft");
		}
	}
	
	void Update()
	{
		// 30 degrees per second, scaled by deltaTime so the speed does not depend on frame rate.
		if (Rotate)
			transform.Rotate(0, 30 * Time.deltaTime, 0, Space.Self);
	}
	
	IEnumerator loadAircraft()
	{
		yield return new WaitForSeconds(0f);
		var request = Resources.LoadAsync(string.Format("Aircrafts/{0}/AircraftMenu", Master.Aircraft));
		yield return request;
		
		// With no resource at that path nothing is added, but the indicator is still stopped.
		if (request.asset != null)
		{
			GameObject g = Instantiate(request.asset as GameObject);
			g.name = Master.Aircraft;
			g.transform.parent = Container;
			g.transform.localPosition = Vector3.zero;
			g.transform.localEulerAngles = Vector3.zero;
		}
		MenuUtils.StopActivityIndicator();
	}
	
	#endregion
}
