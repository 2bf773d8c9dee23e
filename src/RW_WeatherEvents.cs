using UnityEngine;

// Precipitation and lightning of the current weather: one effect object each, at most one running.
public class RW_WeatherEvents : MonoBehaviour
{
	public GameObject Rain;
	public GameObject Snow;
	public GameObject Storm;

	[HideInInspector]
	public bool IsRaining;
	[HideInInspector]
	public bool IsSnowing;
	[HideInInspector]
	public bool IsStorming;

	public void RainStart() { Set(true, false, false); }
	public void SnowStart() { Set(false, true, false); }
	// A storm rains too.
	public void StormStart() { Set(true, false, true); }
	public void EventsEnd() { Set(false, false, false); }

	// A replay starts over: the running effects are restarted from empty.
	public void InitReplay()
	{
		bool raining = IsRaining, snowing = IsSnowing, storming = IsStorming;
		EventsEnd();
		Set(raining, snowing, storming);
	}

	void Set(bool rain, bool snow, bool storm)
	{
		IsRaining = rain;
		IsSnowing = snow;
		IsStorming = storm;
		if (Rain != null) Rain.SetActive(rain);
		if (Snow != null) Snow.SetActive(snow);
		if (Storm != null) Storm.SetActive(storm);
	}
}
