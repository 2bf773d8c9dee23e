/*
 * Steps through Master.Aircrafts with wraparound, then redraws the name, the details and a lock
 * marker that shows when the current aircraft is missing from Master.AircraftsAvailable.
 */
using System.Linq;
using UnityEngine;

// Aircraft carousel: Next/Previous set Master.Aircraft (saved only by MenuViewAircrafts.Select).
public class AircraftListManager : MonoBehaviour
{
	public UILabel LblAircraft;
	public UILabel LblDetails;
	public GameObject Locked;

	void OnEnable()
	{
		Refresh();
	}

	public void Next()
	{
		Slide(1);
	}

	public void Previous()
	{
		Slide(-1);
	}

	void Slide(int step)
	{
		int n = Master.Aircrafts.Count;
		int i = Master.Aircrafts.FindIndex(a => a.ID == Master.Aircraft);
		// Double modulo keeps negative steps in range: with n = 4, i = 0 and step -1, ((-1 % 4) +
		// 4) % 4 = 3.
		Master.Aircraft = Master.Aircrafts[((i + step) % n + n) % n].ID;
		Refresh();
	}

	void Refresh()
	{
		LblAircraft.text = Master.SelectedAircraftItem.Name;
		LblDetails.text = Master.SelectedAircraftItem.Details;
		Locked.SetActive(!Master.AircraftsAvailable.Any(a => a.ID == Master.Aircraft));
	}
}
