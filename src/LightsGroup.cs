using UnityEngine;

// A group of lights (its children) that are on at night only; it joins the weather set's list by itself.
public class LightsGroup : MonoBehaviour
{
	void Start()
	{
		if (RW_WeatherSet.instance != null)
		{
			RW_WeatherSet.instance.lightsGroups.Add(this);
			SetNight(RW_WeatherSet.instance.isNight);
		}
	}

	void OnDestroy()
	{
		if (RW_WeatherSet.instance != null)
			RW_WeatherSet.instance.lightsGroups.Remove(this);
	}

	public void SetNight(bool night)
	{
		foreach (Transform light in transform)
			light.gameObject.SetActive(night);
	}
}
