using UnityEngine;

public class MenuMasterMenu : MenuMaster
{
	/// <summary>
	/// Resets state left by gameplay scenes before any menu view loads.
	/// </summary>
	protected override void Start()
	{
		MenuUtils.StopActivityIndicator();
		Time.timeScale = 1;
		Resources.UnloadUnusedAssets();

		Screen.sleepTimeout = SleepTimeout.SystemSetting;

		PlayBox.LoadPlayBoxes();

		//Find the manager objet and instantiate the entity. If it is not attached, do it manually
		if (GameObject.Find("Manager") == null)
		{
			//instantiate manager
			Instantiate(Resources.Load("Menu/Manager"));
		}

		//If active menu is null it goes to the tutorial or the regular StartView. Otherwise, it keeps the active menu view.
		if (string.IsNullOrEmpty(Master.ActiveMenu))
		{
			// The tutorial runs on first start because the preference defaults to "1".
			if (PlayerPrefs.GetString("TutorialOnStart", "1") == "1")
			{
				MenuMaster.instance.LoadViewImmediate("TutorialStart");
			}
			else if (!string.IsNullOrEmpty(StartView))
			{
				LoadViewImmediate(StartView);
			}
		}
		else
		{
			LoadView(Master.ActiveMenu);
		}

		// The intro clip plays only once per run; returning to the menu plays clip 1 only.
		if (!Master.IntroMusicPlayed)
		{
			Master.IntroMusicPlayed = true;
			MenuMusic.instance.PlayClips(0, 1);
		}
		else
		{
			MenuMusic.instance.PlayClip(1);
		}
	}
}
