using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One per game scene: spawns the aircraft, runs the steps of the mission in order and ends it with
/// Win or GameOver.
/// </summary>
public class Level : MonoBehaviour
{
	public static Level ActiveLevel;

	public List<LevelStep> Steps = new List<LevelStep>();
	public int CurrentStepIndex = -1;

	public Aircraft ActiveAircraft;
	public GameObject ActiveCarrier;

	// Start pose, read by Awake when the aircraft is spawned.
	public float StartX, StartY, StartZ, StartRotationY;
	public float StartSpeed;
	public float StartPotenza;
	public eGearState StartCarrello = eGearState.UP;
	public Vector3 RefuelPosition;
	// Seconds of play before LevelTimeOut; 0 means no limit.
	public float TimeLimit;

	public float Score;
	protected float levelTime;
	public bool NewRecord;
	// Localization key of the end text.
	public string EndMessage = string.Empty;
	public float LandingSpeed, LandingVerticalSpeed;
	public bool MapMode;

	public Dictionary<string, SingleControlManager> SingleControls = new Dictionary<string, SingleControlManager>();
	public GameObject MainCamera;
	public GameObject AircraftCamera;
	public GameObject CockpitCamera;
	public GameObject CameraGroup;
	public GameObject Shadow;
	public GameObject Gui;
	public GUIMessage GUIMessage;
	public List<GameObject> ReplayObjectList = new List<GameObject>();

	private SingleControlManager evidenceControl;

	public static GameObject FindGO(GameObject container, string name)
	{
		return Master.FindGO(container, name);
	}

	public LevelStep CurrentStep
	{
		get { return CurrentStepIndex >= 0 && CurrentStepIndex < Steps.Count ? Steps[CurrentStepIndex] : null; }
	}

	public virtual string AircraftModel
	{
		get
		{
			if (Master.SelectedPlayBox != null && !string.IsNullOrEmpty(Master.SelectedPlayBox.aircraft))
				return Master.SelectedPlayBox.aircraft;
			return Master.Aircraft;
		}
	}

	public AircraftItem AircraftItem { get { return Master.SelectedAircraftItem; } }

	public float LevelTime { get { return levelTime; } }

	public virtual bool IsTutorial { get { return false; } }

	public int CameraView { get { return Master.CameraView; } }

	protected virtual void Awake()
	{
		ActiveLevel = this;
		Master.Replay = false;
		ActiveCarrier = GameObject.Find("Carrier");
		// Each level starts from the player's control mode; a tutorial sets its own in InstantiateControls.
		if (StateManager.ActiveStateManager != null) StateManager.ActiveStateManager.ControlModeFull = Master.ControlModeFull;

		GameObject aircraft = (GameObject)Instantiate(Resources.Load(string.Format("Aircrafts/{0}/Aircraft", AircraftModel)), new Vector3(StartX, StartY, StartZ), Quaternion.Euler(0, StartRotationY, 0));
		ActiveAircraft = aircraft.GetComponent<Aircraft>();
		ActiveAircraft.Potenza = StartPotenza;
		ActiveAircraft.LandingGearState = StartCarrello;
		ActiveAircraft.Velocita = StartSpeed;
		if (aircraft.GetComponent<Rigidbody>() != null)
			aircraft.GetComponent<Rigidbody>().velocity = aircraft.transform.forward * StartSpeed;
		// An air start is held at its start pose through the briefing (its FixedUpdate idles in INTRO); StartMission lets it go.
		if (StartSpeed > 0 && aircraft.GetComponent<Rigidbody>() != null)
			aircraft.GetComponent<Rigidbody>().isKinematic = true;
	}

	protected virtual void Start()
	{
		LoadWeatherSet();
		InstantiateControls();
		InitMission();
		StartIntro();
	}

	protected virtual void LoadWeatherSet()
	{
		LoadWeatherSet(Master.WeatherEngine);
	}

	// "random" draws a weather; "settings" and "real" start from the play box weather, which the
	// weather set then follows from the stations when "real".
	protected virtual void LoadWeatherSet(string WeatherSetMode)
	{
		RW_Weather weather = WeatherSetMode == "random" || Master.SelectedPlayBox == null ? RW_Weather.GetRandom() : Master.SelectedPlayBox.weather;
		RW_WeatherSet.instance.LoadWeather(weather, true);
		UpdateWindSetting(weather.Wind, weather.WindDirection);
	}

	public void UpdateWindSetting(float wind, float windDirection)
	{
		// windDirection is where the wind comes from.
		ActiveAircraft.wind = Quaternion.Euler(0, windDirection, 0) * Vector3.back * wind;
	}

	// Builds the full or the simple control panel and collects its controls by object name.
	protected virtual void InstantiateControls()
	{
		bool full = StateManager.ActiveStateManager != null ? StateManager.ActiveStateManager.ControlModeFull : Master.ControlModeFull;
		Object panel = Resources.Load(full ? "Controls/ControlsFull" : "Controls/ControlsSimple");
		GameObject controls = Gui;
		if (panel != null)
		{
			controls = (GameObject)Instantiate(panel);
			if (Gui != null)
				controls.transform.parent = Gui.transform;
		}
		if (controls == null)
			return;
		foreach (SingleControlManager SCM in controls.GetComponentsInChildren<SingleControlManager>(true))
			SingleControls[SCM.gameObject.name] = SCM;
	}

	public virtual void InitMission()
	{
		levelTime = 0;
		CurrentStepIndex = -1;
		// A ground start always has the gear down (see Aircraft.Start).
		if (NetworkMain.IsServer && NetworkMain.instance != null)
			NetworkMain.instance.CallRpcInitializeInputGUI((int)(StartSpeed > 0 ? StartCarrello : eGearState.DOWN), StartPotenza);
	}

	public virtual void StartIntro()
	{
		Master.GameState = eGameState.INTRO;
		MenuMaster.instance.LoadView("Start");
		RemoteView("StartRemote");
		// Under remote control the mission starts when the controller resumes from its start view.
		if (Master.RemoteControlled)
		{
			Master.Paused = true;
			Master.PausedChanged += RemoteStart;
		}
	}

	private void RemoteStart(object sender, System.EventArgs e)
	{
		if (Master.Paused || Master.GameState != eGameState.INTRO)
			return;
		Master.PausedChanged -= RemoteStart;
		StartMission();
	}

	private void OnDestroy()
	{
		Master.PausedChanged -= RemoteStart;
	}

	public void StartMission()
	{
		Master.GameState = eGameState.PLAYING;
		if (ActiveAircraft != null && ActiveAircraft.GetComponent<Rigidbody>() != null && !Master.Replay)
			ActiveAircraft.GetComponent<Rigidbody>().isKinematic = false;
		MenuMaster.instance.LoadView("InGame");
		SetStep(0);
	}

	public virtual void SetStep(int StepIndex)
	{
		CurrentStepIndex = StepIndex;
		LevelStep step = CurrentStep;
		if (step == null)
			return;
		step.Init();

		if (evidenceControl != null)
			evidenceControl.setEvidence(0f, string.Empty);
		evidenceControl = null;
		if (step.Message != null)
		{
			GUIMessage.DisplayMessage(step.Message.text, step.Message.duration, step.Message.delay);
			if (!string.IsNullOrEmpty(step.Message.evidenceTargetName) && SingleControls.TryGetValue(step.Message.evidenceTargetName, out evidenceControl))
			{
				evidenceControl.gameObject.SetActive(true);
				evidenceControl.setEvidence(1f, step.Message.evidenceVerb);
			}
		}
		if (!string.IsNullOrEmpty(step.TargetName) && RW_NavigationManager.instance != null)
			RW_NavigationManager.instance.SetTarget(step.TargetName);
		if (!string.IsNullOrEmpty(step.AudioClipName) && Gui != null && Gui.GetComponentInChildren<AudioRadio>() != null)
			Gui.GetComponentInChildren<AudioRadio>().AddAudioMessage(step.AudioClipName);
	}

	public virtual void NextStep()
	{
		if (CurrentStepIndex < Steps.Count - 1)
			SetStep(CurrentStepIndex + 1);
		else
			Win();
	}

	protected virtual void FixedUpdate()
	{
		if (Master.GameState != eGameState.PLAYING || Master.Replay)
			return;
		levelTime += Time.deltaTime;
		if (CurrentStep != null && CurrentStep.Check())
			NextStep();
		if (TimeLimit > 0 && levelTime >= TimeLimit)
			LevelTimeOut();
	}

	// Only the first end counts: tutorials call Win on every tick once landed.
	public virtual void Win()
	{
		if (Master.GameState != eGameState.PLAYING)
			return;
		Master.GameState = eGameState.WIN;
		EndMessage = "MissionComplete";
		ShowWinSummary();
		RemoteView("EndRemote");
	}

	public virtual void ShowWinSummary()
	{
		MenuMaster.instance.LoadView("Win");
	}

	public virtual void GameOver(string Message)
	{
		if (Master.GameState != eGameState.PLAYING)
			return;
		Master.GameState = eGameState.GAMEOVER;
		EndMessage = Message;
		MenuMaster.instance.LoadView("End");
		RemoteView("EndRemote");
	}

	public void GameOver()
	{
		GameOver(string.Empty);
	}

	public virtual void LevelTimeOut()
	{
		GameOver("msg_timeout");
	}

	// Plays the next play box of the same kind, or goes back to the mission list after the last.
	public virtual void LoadNextLevel()
	{
		int next = PlayBox.PlayBoxes.IndexOf(Master.SelectedPlayBox) + 1;
		if (next > 0 && next < PlayBox.PlayBoxes.Count && PlayBox.PlayBoxes[next].playBoxType == Master.SelectedPlayBox.playBoxType)
		{
			Master.SelectedPlayBox = PlayBox.PlayBoxes[next];
			MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
		}
		else
		{
			Master.ActiveMenu = "Missions";
			MenuMaster.PlaySceneLevel("menu");
		}
	}

	// The remote controller shows its own copy of the intro and end views.
	private static void RemoteView(string ViewName)
	{
		if (NetworkMain.IsServer && NetworkMain.instance != null)
			NetworkMain.instance.CallRpcLoadView(ViewName);
	}

	#region Replay (Level_Replay records and plays back)
	public virtual void InitReplay(int index) { }
	public virtual void StartReplay() { }
	public virtual void PlayPauseReplay() { }
	public virtual void StopReplay() { }
	public virtual void NextReplayCamera() { }
	public virtual void SetReplayCamera(int Index) { }
	public virtual void ResetReplay() { }
	public virtual void ResetCameraCinema() { }
	#endregion
}
