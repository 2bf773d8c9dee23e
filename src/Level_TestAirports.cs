using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Level.
/// </summary>
public class Level_TestAirports : Level_Replay
{
	/// <summary>
	/// Any value above -1 restarts the cycle from this airport index and resets the phase to
	/// take-off; -1 keeps the progress saved in PlayerPrefs.
	/// </summary>
	public int StartFromIndex;
	private int index;
	/// <summary>
	/// This is the phase for the current airport: 0 is take-off from the runway, 1 is free flight
	/// already airborne.
	/// </summary>
	private int test;
	
	public override string AircraftModel	{ get{ return Master.Aircraft; } }
	
	/// <summary>
	/// Inits the level.
	/// </summary>
	protected override void Awake()
	{
		// These start values must be set before base.Awake(), which reads them when it places the
		// aircraft.
		StartCarrello = eGearState.DOWN;
		
		if (StartFromIndex>-1)
		{
			PlayerPrefs.SetInt("TestAirportIndex_test", 0);
			PlayerPrefs.SetInt("TestAirportIndex", StartFromIndex);
		}
		
		// Get saved next level
		index = PlayerPrefs.GetInt("TestAirportIndex", 0);
		test = PlayerPrefs.GetInt("TestAirportIndex_test", 0);
		// Saved phases above 1 are clamped to 1, so a bad stored value still gives the airborne
		// start.
		if (test>1)
		{
			test = 1;
		}
		if (test==1)
		{
			StartCarrello = eGearState.UP;
			// The airborne phase starts with gear up, speed 200 and throttle at 1 so the aircraft
			// does not stall when it appears.
			StartSpeed = 200f;
			StartPotenza = 1f;
		}
		
		// Call base first!!
		base.Awake();
		
		// Get airport data
		RW_Airport APInfo = RW_Main.Airports[index];
		
		// Force load world here
		// The world is loaded at the airport's coordinates before any steps are built, so the
		// terrain around it exists.
		RW_WorldManager.instance.LoadWorld(APInfo.Latitude, APInfo.Longitude);
		
		// Init steps here
		if (test==0)
		{
			// Setup take-off from airbase
			LevelStep_TakeOff StepTO = new LevelStep_TakeOff();
			// This step sets no TargetGO or StartPosition, unlike the mission levels; the airport
			// here is known only by its ident.
			StepTO.TargetName = APInfo.Ident;
			StepTO.MessageBriefing = Localization.Get("msg_takeoffairbase");
			StepTO.Message = TextMessageEntity.CreateLocalized("msg_takeoffairbase");
			StepTO.Distance = 1000f; // feet
			Steps.Add(StepTO);
		}
		else
		{
			LevelStep_FreeFlight StepFR = new LevelStep_FreeFlight();
			StepFR.TargetName = APInfo.Ident;
			StepFR.MessageBriefing = Localization.Get("msg_freeflight");
			StepFR.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
			Steps.Add(StepFR);
		}
	
	}
	
	public void OnGUI()
	{
		// Each press moves one phase forward: index N phase 0, then index N phase 1, then index
		// N+1 phase 0. The scene is reloaded so Awake reads the new PlayerPrefs values.
		if (GUI.Button(new Rect(0,0,200f,100f),"NEXT"+index.ToString()))
		{
			if (test==1)
			{
				PlayerPrefs.SetInt("TestAirportIndex_test", 0);
				// Past the last entry of RW_Main.Airports the cycle starts again from the first.
				PlayerPrefs.SetInt("TestAirportIndex", (index+1) % RW_Main.Airports.Count);
			}
			else
			{
				PlayerPrefs.SetInt("TestAirportIndex_test", test+1);
			}
			SceneManager.LoadScene(SceneManager.GetActiveScene().name);
		}
	}
	
	/// <summary>
	/// Start intro sequence.
	/// </summary>
	public override void StartIntro()
	{
		// Calibrate input
		InputManager.ActiveInputManager.SetCalibration();
		
		// Start Mission!
		StartMission();
		
		// Resume input
		InputManager.ActiveInputManager.SetResumed();
		
		// The pitch is set after StartMission so the mission start does not reset it. In the
		// airborne phase the aircraft starts pointing 88 degrees nose-down.
		if (test==1)
		{
			// Start pitch
			ActiveAircraft.transform.eulerAngles = new Vector3(88f,0,0);
		}
	}
}
