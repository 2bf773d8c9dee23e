using UnityEngine;

// The map shown during a flight: picking a pin makes it the navigation target.
public class MapInGame : MonoBehaviour
{
	public static MapInGame instance;

	[HideInInspector]
	public MapPin SelectedPin;

	void Awake()
	{
		instance = this;
	}

	public void MapSelectionChanged(MapPin pin)
	{
		SelectedPin = pin;
		if (pin != null && RW_NavigationManager.instance != null)
			RW_NavigationManager.instance.SetTarget(pin.Id);
	}
}
