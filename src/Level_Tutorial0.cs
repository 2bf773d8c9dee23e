/*
 * Scripts the first tutorial as a complete carrier-to-airbase flight. LoadWeatherSet fixes the sky
 * position, the date and a clear weather preset. InstantiateControls selects the reduced control
 * mode before the base builds the controls. InitMission registers and hides the View button and
 * locks the radar button. Awake then queues the steps in play order: carrier set-up, full
 * throttle, launch, gear up, radar hints, a flight toward ARP1, throttle down, gear down and a
 * landing at ARP1.
 */
using UnityEngine;

/// <summary>
/// Level.
/// </summary>
public class Level_Tutorial0 : Level_Tutorial
{
	protected override void LoadWeatherSet()
	{
		// clear sky
		TOD_Sky.Instance.World.Latitude=45f;
		TOD_Sky.Instance.World.Longitude=0f;
		TOD_Sky.Instance.Cycle.DateTime = new System.DateTime(2015, 5, 1);
		RW_WeatherSet.instance.LoadWeather(new RW_Weather(16f, RW_WeatherType.Clear, RW_CloudType.Few, 4000f, 0f, 0f), true);
	}
	
	public override void InitMission()
	{
		base.InitMission();
		
		MenuViewInGame MV = MenuMaster.instance.GetView("InGame") as MenuViewInGame;
		// Adds the in-game menu's view button under the key "View" so that lookups by that key
		// find it. The button is hidden straight away.
		SingleControls.Add("View", MV.BtnView);
		SingleControls["View"].gameObject.SetActive(false);
		
		// The radar button is left active but with ControlsDisabled set, whereas View was
		// deactivated.
		SingleControls["RadarButton"].ControlsDisabled = true;
	}
	
	protected override void InstantiateControls()
	{
		// This must be set before base.InstantiateControls runs, so the base builds the reduced
		// mode; Level_Tutorial2 sets it to true instead.
		StateManager.ActiveStateManager.ControlModeFull = false;
		base.InstantiateControls();
	}
	
	/// <summary>
	/// Inits the level.
	/// </summary>
	protected override void Awake()
	{
		// Call base first!!
		base.Awake();
		
		// Init State
		Master.CameraView = 0;
		
		// Setup take-off from carrier
		LevelStep_TakeOffCarrierSetup StepTO = new LevelStep_TakeOffCarrierSetup();
		StepTO.TargetName = "ARP1";
		StepTO.TargetGO = GameObject.Find("CAR");
		StepTO.Distance = 1000f; // feet
		StepTO.Message = TextMessageEntity.CreateLocalized("msg_tutorial00_10", 0f, 8f);
		Steps.Add(StepTO);
		// Steps[Steps.Count-1] is the ThrottleMax step just added.
		Steps.Add(new LevelStep_ThrottleMax());
		Steps[Steps.Count-1].TargetName = "ARP1";
		Steps[Steps.Count-1].TargetGO = GameObject.Find("CAR");
		Steps[Steps.Count-1].Message = TextMessageEntity.CreateLocalized("msg_tutorial00_20", 1f, 2000f, "Throttle", "up");
		Steps[Steps.Count-1].AudioClipName = "takeoffcarrier";
		
		// Setup take-off from carrier
		LevelStep_Launch StepTO2 = new LevelStep_Launch();
		StepTO2.TargetName = "ARP1";
		StepTO2.TargetGO = GameObject.Find("CAR");
		// The launch step uses a Distance of 500 feet, half the 1000 of the set-up step.
		StepTO2.Distance = 500;
		StepTO2.Message = TextMessageEntity.CreateLocalized("msg_tutorial00_30", 1f, 2000f, "Launch", "Background");
		Steps.Add(StepTO2);
		
		Steps.Add(new LevelStep_GearUp(TextMessageEntity.CreateLocalized("msg_tutorial00_50", 1f, 2000f, "Gear", "gear"), "ARP1"));
		
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial00_60", 1f, 8f, "Radar", "Radar"), "ARP1"));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial00_70", 1f, 10f, "Radar", "PointTo"), "ARP1"));
		// This FlyTo has an empty message key but passes the same "Radar", "PointTo" arguments as
		// the message before it.
		Steps.Add(new LevelStep_FlyTo(TextMessageEntity.CreateLocalized(string.Empty, "Radar", "PointTo"), "ARP1"));
		Steps[Steps.Count-1].AudioClipName = "flyairbase";
		// The approach Distance of 12000 feet is far larger than the 5000 used by the challenge
		// levels' airbase FlyTo steps.
		Steps[Steps.Count-1].Distance = 12000;
		
		Steps.Add(new LevelStep_ThrottleLow(TextMessageEntity.CreateLocalized("msg_tutorial00_80", 1f, 2000f, "Throttle", "down"), "ARP1"));
		Steps.Add(new LevelStep_GearDown(TextMessageEntity.CreateLocalized("msg_tutorial00_90", 1f, 2000f, "Gear", "gear"), "ARP1"));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial00_100", 1f, 10f, "Throttle", "slider"), "ARP1"));
		
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial00_110", 1f, 10f), "ARP1"));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial00_120", 1f, 10f), "ARP1"));
		// The landing at ARP1 is the last step added, so it is the final task of the tutorial.
		Steps.Add(new LevelStep_LandingAirbase(TextMessageEntity.CreateLocalized("msg_tutorial00_130", 1f, 10f), "ARP1"));
		Steps[Steps.Count-1].AudioClipName = "landairbase";
	}
}
