/*
 * Spins this object and, the first time Master.Aircraft equals AircraftID, loads that aircraft's
 * menu model under Container after a 0.4 s delay while the activity indicator shows.
 */
using System.Collections;
using UnityEngine;


public class AircraftMenu : MonoBehaviour
{
	#region Aircraft Menu variables

	public string AircraftID;
	public Transform Container;

	private bool loaded;
	
	#endregion
	#region Aircraft Menu functions

	void Update()
	{
		if (Master.Aircraft == AircraftID && !loaded)
		{
			// Set before the coroutine starts so later frames do not start it again; nothing here
			// resets it.
			loaded = true;

			MenuUtils.StartActivityIndicator();

			StartCoroutine("loadAircraft");
		}

		transform.Rotate(0, 30 * Time.deltaTime, 0, Space.Self);
	}

	IEnumerator loadAircraft()
	{
	
		yield return new WaitForSeconds(0.4f);

		ResourceRequest request = Resources.LoadAsync(string.Format("Aircrafts/{0}/AircraftMenu", AircraftID));
		yield return request;

		GameObject g = Instantiate(request.asset as GameObject);

		g.transform.parent = Container;
		g.transform.localPosition = Vector3.zero;
		g.transform.localEulerAngles = Vector3.zero;

		MenuUtils.StopActivityIndicator();
	}
	
	#endregion
}
