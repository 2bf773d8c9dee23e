/*
 * Scripts a tutorial that only explains the screen, with every on-screen control hidden and
 * aircraft input disabled. Awake queues message steps about time, speed, altitude and the radar,
 * then a View message and three SwitchView steps that ask for views 1 and 2 and then back to 0.
 * SetStep reacts to step indices 11 and 12 to prepare and then unlock the View control for those
 * last steps. The weather preset and the fixed sky position are the same as in Level_Tutorial0.
 */
using UnityEngine;

/// <summary>
/// Level.
/// </summary>
public class Level_Tutorial1 : Level_Tutorial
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
		
		// Add view button
		MenuViewInGame MV = MenuMaster.instance.GetView("InGame") as MenuViewInGame;
		SingleControls.Add("View", MV.BtnView);
		
		// Disable all controls
		foreach(SingleControlManager SC in Level.ActiveLevel.SingleControls.Values)
		{
			SC.gameObject.SetActive(false);
		}
		
		// Disable aircraft controls
		ActiveAircraft.ControlsDisabled = true;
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
		// NoLoop is set right after base.Awake, so ActiveAircraft must already exist by that
		// point.
		ActiveAircraft.NoLoop = true;
		
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_10", "Help", "Background"), "ARP1"));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_20", 1f, 8f)));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_30", 1f, 8f, "Time", "Value")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_40", 1f, 8f, "Speed", "Value")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_50", 1f, 8f, "Altitude", "Value")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_60", 1f, 8f, "Radar", "Radar")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_70", 1f, 8f, "Radar", "TargetName")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_80", 1f, 8f, "Radar", "TargetDistance")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_90", 1f, 8f, "Radar", "PointTo")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_100", 1f, 8f, "Radar", "TargetOrientation")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_110", 1f, 8f, "Radar", "Radar")));
		
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial01_120", 1f, 8f, "View", "View")));
		// Each SwitchView asks for a view number: 1, then 2, then 0. The sequence ends back on the
		// view that Master.CameraView was set to in Awake.
		Steps.Add(new LevelStep_SwitchView(TextMessageEntity.CreateLocalized("msg_tutorial01_130", 1f, 2000f, "View", "Button"), string.Empty, 1));
		Steps.Add(new LevelStep_SwitchView(TextMessageEntity.CreateLocalized("msg_tutorial01_140", 0f, 2000f, "View", "Button"), string.Empty, 2));
		Steps.Add(new LevelStep_SwitchView(TextMessageEntity.CreateLocalized("msg_tutorial01_150", 0f, 2000f, "View", "Button"), string.Empty, 0));
	}
	
	public override void SetStep(int StepIndex)
	{
		// Set base
		base.SetStep(StepIndex);
		
		// Counting the Steps added in Awake from zero, index 11 is the msg_tutorial01_120 View
		// message and 12 is the first SwitchView. View is therefore marked startDisabled while it
		// is being explained, and its input is enabled when the switching begins. base.SetStep
		// runs before this.
		switch (StepIndex)
		{
		case 11:	// View start
			SingleControls["View"].startDisabled = true;
			break;
		case 12:	// View enable
			SingleControls["View"].ControlsDisabled = false;
			break;
		}
	}
}
