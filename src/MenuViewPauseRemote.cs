/*
 * Pause menu for a remote-input session: resume, calibrate, exit the network client, or restart
 * the level. In competition boxes, restart is allowed only during the first 10 seconds of level
 * time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuViewPauseRemote : MenuView {

	public UIButton GoRestart;

	public override void InitView(){

		base.InitView ();

		GoRestart.isEnabled = !(Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition && StateManager.ActiveStateManager.LevelTime >= 10.0f);

	}

	public void Resume(){

		InputManager.ActiveInputManager.SetResumed ();

	}

	public void Exit(){

		RNetworkManager.instance.EndClient ();

	}

	public void Restart(){

		// Sets normal time scale before reloading, so the new scene does not inherit the current
		// scale.
		Time.timeScale = 1.0f;

		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition) {

			MenuMaster.PlaySceneLevel (Master.SelectedPlayBox.sceneName);

		} else {

			SceneManager.LoadScene (SceneManager.GetActiveScene ().name);

		}
			
	}

	public void Calibrate(){

		InputManager.ActiveInputManager.SetCalibration ();

		// Resumes right after calibration is requested.
		Resume ();

	}

}
