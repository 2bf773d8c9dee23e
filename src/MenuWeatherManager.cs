/*
 * Writes the weather summary into WeatherText: null weather shows the random-weather text,
 * otherwise three lines with the UTC time, the cloud cover and the weather type. Clear weather
 * uses the NORMAL key.
 */
using UnityEngine;

// Weather summary of the briefing and end screens.
public class MenuWeatherManager : MonoBehaviour
{
	public UILabelWriter WeatherText;

	public void initFromWeatherCondition(RW_Weather w, bool animate)
	{
		if (w == null)
		{
			initRandom(animate);
			return;
		}
		string type = w.WeatherType == RW_WeatherType.Clear ? "NORMAL" : w.WeatherType.ToString().ToUpper();
		// Hours and minutes are padded to two digits, for example 9:05 becomes "09:05".
		WeatherText.setText(string.Format("{0} UTC {1:00}:{2:00}\n{3}\n{4}", Localization.Get("TIME"), w.Date.Hour, w.Date.Minute,
			Localization.Get("meteo_CLOUDS" + w.CloudType.ToString().ToUpper()), Localization.Get("meteo_" + type)), animate);
	}

	public void initRandom(bool animate)
	{
		WeatherText.setText(Localization.Get("meteo_RANDOM"), animate);
	}
}
