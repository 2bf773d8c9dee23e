/*
 * Drives the start panel shown before a level. StartLoading captures a blurred screen texture,
 * opens the panel and hides the menu view beneath it. In the menu scene, Back fades the panel out
 * and restores the menu. From another scene, Back picks the menu to return to and loads the menu
 * scene. Play and Continue set the selected box's Continue flag, fade the panel out while loading
 * text fades in, apply input calibration and load the box's scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;


public class Loading : MonoBehaviour
{
	#region Loading variables

	public StartPanelManager startPanelManager;
	public GameObject FirstControlFocus;
	public UIWidget LoadingText;
	public UIButton backButton;
	public UIButton startButton;

	#endregion
	#region Loading functions

	public void StartLoading()
	{
		// The blur component is optional; without one Master.LoadingTexture is left as it was.
		ScreenBlurBase blur = GetComponentInChildren<ScreenBlurBase>();
		if (blur != null)
			Master.LoadingTexture = blur.GetBlurredTexture();

		// Re-enabled here because Back and StartPlay disable both buttons while they fade.
		startButton.isEnabled = true;
		backButton.isEnabled = true;

		if (FirstControlFocus != null && Master.InputKeyboard)
		{
			UICamera.currentScheme = UICamera.ControlScheme.Controller;
			UICamera.selectedObject = FirstControlFocus;
		}

		startPanelManager.gameObject.SetActive(true);
		startPanelManager.gameObject.SendMessage("StartFade", SendMessageOptions.DontRequireReceiver);
		startPanelManager.init(true);

		showMenuUnder(false);
	}

	public void Back()
	{
		if (SceneManager.GetActiveScene().name == "menu")
		{
			backButton.isEnabled = false;
			startButton.isEnabled = false;
			StartCoroutine(hide());
		}
		else
		{
			// Returning from scene6 opens the FlightSimulator menu; any other scene returns to
			// Career.
			if (Master.SelectedPlayBox.sceneName == "scene6")
				Master.ActiveMenu = "FlightSimulator";
			else
				Master.ActiveMenu = "Career";

			Master.SelectedPlayBox = null;
			MenuMaster.PlaySceneLevel("menu");
		}
	}

	IEnumerator hide()
	{
		float startTime = Time.realtimeSinceStartup;
		float progress = 0;
		// 0.25 s fade on real time, so it is unaffected by timeScale; progress is clamped to 1,
		// which ends the loop.
		while (progress < 1)
		{
			progress = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / 0.25f);
			startPanelManager.gameObject.transform.GetComponent<UIPanel>().alpha = (1 - progress);
			yield return new WaitForSeconds(1 / 30f);
		}
		showMenuUnder(true);
		startPanelManager.gameObject.SetActive(false);
		this.gameObject.SetActive(false);
	}

	void showMenuUnder(bool show)
	{
		MenuMaster.instance.ActiveMenuView.gameObject.SetActive(show);
		if (MenuMaster.instance.ActiveMenuView.Main != null)
			MenuMaster.instance.ActiveMenuView.Main.SetActive(show);
	}

	public void Play()
	{
		Master.SelectedPlayBox.Continue = false;
		StartCoroutine(StartPlay());
	}

	public void Continue()
	{
		Master.SelectedPlayBox.Continue = true;
		StartCoroutine(StartPlay());
	}

	IEnumerator StartPlay()
	{
		// Both buttons are disabled first, so no further click starts another fade or load during
		// the 0.25 s fade.
		backButton.isEnabled = false;
		startButton.isEnabled = false;
		float startTime = Time.realtimeSinceStartup;
		float progress = 0;

		LoadingText.color = new Color(1, 1, 1, 0);
		LoadingText.gameObject.SetActive(true);

		while (progress < 1)
		{
			progress = Mathf.Clamp01((Time.realtimeSinceStartup - startTime) / 0.25f);
			LoadingText.color = new Color(1, 1, 1, progress);
			startPanelManager.gameObject.transform.GetComponent<UIPanel>().alpha = (1 - progress);
			yield return new WaitForSeconds(1 / 30f);
		}
		startPanelManager.gameObject.SetActive(false);

		InputManager.ActiveInputManager.SetCalibration();
		MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
	}

	#endregion
}
