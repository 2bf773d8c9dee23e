/*
 * Lets the player pick the weather source and, for manual weather, time of day, cloud cover,
 * weather type and wind. The sliders are loaded from Master.WeatherEngine and PlayerPrefs in
 * InitView, and Home writes them back. The cloud and type handlers keep the two sliders
 * consistent: rain, storm or snow forces full overcast, and any thinner cloud resets those types
 * to normal. Mode enables the detail sliders only while the mode slider is at 0.
 */
using UnityEngine;

public class MenuViewMeteo : MenuView {

	public UISlider SldMode;
	public UISlider SldTime;
	public UISlider SldClouds;
	public UISlider SldType;
	public UISlider SldWind;
	public UILabel LblMeteoTime;
	public UILabel LblMeteoClouds;
	public UILabel LblMeteoType;
	public UIPanel PanelOff;

	public override void InitView(){

		base.InitView ();

		// Only "settings" and "random" move the mode slider. Any other engine value leaves it
		// where it was.
		switch (Master.WeatherEngine) {

		case "settings":

			SldMode.value = 0.0f;

			break;

		case "random":

			SldMode.value = 1.0f;

			break;

		}


		SldTime.value = PlayerPrefs.GetFloat("weathertime", 0.5f);
		SldClouds.value = PlayerPrefs.GetFloat("weatherclouds", 0.2f);
		SldType.value = PlayerPrefs.GetFloat("weathertype", 0.0f);
		SldWind.value = PlayerPrefs.GetFloat("weatherwind", 0.0f);

	}

	public void Home(){

		// Any nonzero position counts as "random", so saving replaces whatever engine value was
		// set before.
		if(SldMode.value == 0.0f){
			Master.WeatherEngine = "settings";
		}else{
			Master.WeatherEngine = "random";
		}

		PlayerPrefs.SetString("weatherengine", Master.WeatherEngine);
		PlayerPrefs.SetFloat("weathertime", SldTime.value);
		PlayerPrefs.SetFloat("weatherclouds", SldClouds.value);
		PlayerPrefs.SetFloat("weathertype", SldType.value);
		PlayerPrefs.SetFloat("weatherwind", SldWind.value);

		// Play boxes are rebuilt after the prefs are saved, so they pick up the new weather.
		PlayBox.LoadPlayBoxes ();

		MenuMaster.instance.Back ();

	}

	public void Mode(){

		// The detail sliders accept input only in manual ("settings") mode.
		SldTime.enabled = SldMode.value == 0.0f;
		SldClouds.enabled = SldMode.value == 0.0f;
		SldType.enabled = SldMode.value == 0.0f;
		SldWind.enabled = SldMode.value == 0.0f;

		if(SldMode.value == 1.0f){
			PanelOff.alpha = 0.6f;
		}else{
			PanelOff.alpha = 1.0f;
		}

	}

	public void MeteoClouds(){

		// The slider is snapped to five steps. For example, the default 0.2 gives 0.8, which
		// rounds to 1 ("few").
		switch (Mathf.RoundToInt(SldClouds.value * 4.0f)) {

		case 0:

			LblMeteoClouds.text = Localization.Get("meteo_CLOUDSNONE");

			// Precipitation types (slider above 0.25, so step 2 or higher) need overcast skies, so
			// they fall back to normal. Fog (0.25, step 1) is kept.
			if(SldType.value > 0.25f){
				SldType.value = 0.0f;
			}

			break;

		case 1:

			LblMeteoClouds.text = Localization.Get("meteo_CLOUDSFEW");

			if(SldType.value > 0.25f){
				SldType.value = 0.0f;
			}

			break;

		case 2:

			LblMeteoClouds.text = Localization.Get("meteo_CLOUDSSCATTERED");

			if(SldType.value > 0.25f){
				SldType.value = 0.0f;
			}

			break;

		case 3:

			LblMeteoClouds.text = Localization.Get("meteo_CLOUDSBROKEN");

			if(SldType.value > 0.25f){
				SldType.value = 0.0f;
			}

			break;

		case 4:

			LblMeteoClouds.text = Localization.Get("meteo_CLOUDSOVERCAST");

			break;

		}

	}

	public void MeteoType(){

		switch (Mathf.RoundToInt(SldType.value * 4.0f)) {

		case 0:
			
			LblMeteoType.text = Localization.Get("meteo_NORMAL");
			
			break;

		case 1:
			
			LblMeteoType.text = Localization.Get("meteo_FOG");
			
			break;

		case 2:
			
			LblMeteoType.text = Localization.Get("meteo_RAIN");
			// Precipitation forces overcast. MeteoClouds then keeps the type, because step 4 does
			// not reset it.
			SldClouds.value = 1.0f;
			
			break;

		case 3:
			
			LblMeteoType.text = Localization.Get("meteo_STORM");
			SldClouds.value = 1.0f;
			
			break;

		case 4:
			
			LblMeteoType.text = Localization.Get("meteo_SNOW");
			SldClouds.value = 1.0f;
			
			break;

		}

	}

	public void MeteoTime(){

		// The slider maps to whole UTC hours. For example, 0.5 gives 12, shown as "12:00", and 1.0
		// gives 24.
		LblMeteoTime.text = string.Format(
			"{0} UTC {1:00}:00",
			Localization.Get("TIME"),
			Mathf.RoundToInt(SldTime.value * 24)
		);

	}
		
}
