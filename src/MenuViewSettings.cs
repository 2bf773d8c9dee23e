/*
 * Each button handler flips or copies one setting and then calls Refresh, which rewrites every
 * label from the current values, not just the changed one. InitView first copies the stored music
 * volume and sensitivity into the sliders so that the labels and sliders start out matching.
 */
using UnityEngine;

// View "Settings": sound, music on/off and volume, control sensitivity, camera view, control modes, radio
// chatter and the tutorial offer on start, each kept through Master's setters or its preference; opens Keys
// and Reset.
public class MenuViewSettings : MenuView
{
	public UILabel LblSound, LblMusic, LblMusicVolume, LblSensitivity, LblCamera, LblControlFull, LblControlSimulation, LblRadio, LblTutorial;
	public UISlider SldMusicVolume, SldSensitivity;

	public override void InitView()
	{
		base.InitView();
		SldMusicVolume.value = Master.MusicVolume;
		SldSensitivity.value = Master.Sensitivity;
		Refresh();
	}

	public void Sound() { Master.SoundOn = !Master.SoundOn; Refresh(); }
	public void Music() { Master.MusicEnabled = !Master.MusicEnabled; Refresh(); }
	public void MusicVolume() { Master.MusicVolume = SldMusicVolume.value; Refresh(); }
	public void Sensitivity() { Master.Sensitivity = SldSensitivity.value; Refresh(); }
	/// <summary>
	/// Steps 0, 1, 2 and back to 0; the label shows it as 1 to 3.
	/// </summary>
	public void CameraView() { Master.CameraView = (Master.CameraView + 1) % 3; Refresh(); }
	public void ControlFull() { Master.ControlModeFull = !Master.ControlModeFull; Refresh(); }
	public void ControlSimulation() { Master.ControlModeSimulation = !Master.ControlModeSimulation; Refresh(); }

	public void Radio()
	{
		Master.AudioRadioEnabled = !Master.AudioRadioEnabled;
		// The radio flag is stored as the string "1" or "0".
		PlayerPrefs.SetString("AudioRadioEnabled", Master.AudioRadioEnabled ? "1" : "0");
		Refresh();
	}

	public void Tutorial()
	{
		// The tutorial flag lives only in PlayerPrefs and defaults to "1" when absent, so the
		// first press turns it off.
		PlayerPrefs.SetString("TutorialOnStart", PlayerPrefs.GetString("TutorialOnStart", "1") == "1" ? "0" : "1");
		Refresh();
	}

	public void Keys() { MenuMaster.instance.LoadView("Keys"); }
	public void Reset() { MenuMaster.instance.LoadView("Reset"); }

	public override void Back()
	{
		// Pending preferences are written out before returning to Home.
		PlayerPrefs.Save();
		MenuMaster.instance.LoadView("Home");
	}

	void Refresh()
	{
		LblSound.text = OnOff(Master.SoundOn);
		LblMusic.text = OnOff(Master.MusicEnabled);
		// Volume and sensitivity are shown as rounded percentages, for example 0.75 as "75%".
		LblMusicVolume.text = string.Format("{0:0}%", Master.MusicVolume * 100);
		LblSensitivity.text = string.Format("{0:0}%", Master.Sensitivity * 100);
		LblCamera.text = (Master.CameraView + 1).ToString();
		LblControlFull.text = OnOff(Master.ControlModeFull);
		LblControlSimulation.text = OnOff(Master.ControlModeSimulation);
		LblRadio.text = OnOff(Master.AudioRadioEnabled);
		LblTutorial.text = OnOff(PlayerPrefs.GetString("TutorialOnStart", "1") == "1");
	}

	static string OnOff(bool on) { return Localization.Get(on ? "ON" : "OFF"); }
}
