/*
 * Scripts the tutorial for the throttle, air brake and gear. InstantiateControls selects the full
 * control mode, InitMission hides those controls and several others, and Awake queues fifteen
 * message steps. SetStep runs after the base and unlocks or locks one control per step index, so
 * the player can use only the control being taught. While playing, FixedUpdate watches the
 * aircraft and stops the current GUI message once that step's condition holds: passing 400 knots,
 * dropping below 400, dropping below 300, lowering the gear, then raising it. Those steps, 4, 5,
 * 8, 11 and 13, are exactly the ones built with 2000f as the third message argument.
 */
using UnityEngine;

/// <summary>
/// Level.
/// </summary>
public class Level_Tutorial2 : Level_Tutorial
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
		SingleControls["View"].gameObject.SetActive(false);
		
		// Flaps and the two rudders are not touched again in this class. Throttle, AirBrake and
		// Gear are handled step by step in SetStep.
		SingleControls["Flaps"].gameObject.SetActive(false);
		SingleControls["Gear"].gameObject.SetActive(false);
		SingleControls["AirBrake"].gameObject.SetActive(false);
		SingleControls["Throttle"].gameObject.SetActive(false);
		SingleControls["LeftRudder"].gameObject.SetActive(false);
		SingleControls["RightRudder"].gameObject.SetActive(false);
		
		SingleControls["RadarButton"].ControlsDisabled = true;
		
		// Disable aircraft controls
		ActiveAircraft.ControlsDisabled = true;
	}
	
	protected override void InstantiateControls()
	{
		// This is set before base.InstantiateControls, in contrast to Level_Tutorial0, which sets
		// it to false. InitMission then expects keys such as "Flaps", "AirBrake" and the rudders
		// to exist in SingleControls.
		StateManager.ActiveStateManager.ControlModeFull = true;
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
		ActiveAircraft.NoLoop = true;
		
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_10", "Help", "Background"), "ARP1"));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_20", 1f, 8f)));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_30", 1f, 8f)));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_40", 1f, 7f, "Throttle", "slider")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_50", 1f, 2000f, "Throttle", "up")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_60", 1f, 2000f, "Throttle", "down")));
		
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_70", 1f, 8f)));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_80", 1f, 7f, "AirBrake", "brake")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_90", 1f, 2000f, "AirBrake", "down")));
		
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_100", 1f, 8f)));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_110", 1f, 7f, "Gear", ".")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_120", 1f, 2000f, "Gear", "gear")));

		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_130", 1f, 8f)));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_140", 1f, 2000f, "Gear", "gear")));
		Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial02_150", 1f, 10f, "Flaps", "slider")));
	}
	
	public override void SetStep(int StepIndex)
	{
		// Set base
		base.SetStep(StepIndex);
		
		switch (StepIndex)
		{
		// Each control follows the same cycle. At "start" it is marked startDisabled and locked
		// while it is introduced. At "enable" it is unlocked while its 2000f message waits for the
		// action. At "force" it is locked again.
		case 3:	// Throttle start
			SingleControls["Throttle"].startDisabled = true;
			SingleControls["Throttle"].ControlsDisabled = true;
			break;
		case 4:	// Throttle enable
			SingleControls["Throttle"].ControlsDisabled = false;
			break;
		case 6:	// Throttle force
			SingleControls["Throttle"].ControlsDisabled = true;
			// The throttle value is set to 0.2 through the input manager, and "Start" is then sent
			// to the control object. With DontRequireReceiver, no error is raised if no component
			// has that method.
			InputManager.ActiveInputManager.setPotenza(0.2f);
			SingleControls["Throttle"].SendMessage("Start", SendMessageOptions.DontRequireReceiver);
			break;
		case 7:	// AirBrake start
			SingleControls["AirBrake"].startDisabled = true;
			SingleControls["AirBrake"].ControlsDisabled = true;
			break;
		case 8:	// AirBrake enable
			SingleControls["AirBrake"].ControlsDisabled = false;
			break;
		case 9:	// AirBrake force
			SingleControls["AirBrake"].ControlsDisabled = true;
			SingleControls["AirBrake"].SendMessage("Start", SendMessageOptions.DontRequireReceiver);
			break;
		case 10: // Gear start
			SingleControls["Gear"].startDisabled = true;
			SingleControls["Gear"].ControlsDisabled = true;
			break;
		case 11: // Gear enable
			SingleControls["Gear"].ControlsDisabled = false;
			break;
		case 12: // Gear force
			SingleControls["Gear"].ControlsDisabled = true;
			break;
		// Gear is unlocked twice: at 11 to lower it and at 13 to raise it, with a lock at 12 in
		// between.
		case 13: // Gear enable
			SingleControls["Gear"].ControlsDisabled = false;
			break;
		case 14: // Gear force
			SingleControls["Gear"].ControlsDisabled = true;
			break;
		}
	}
	
	protected override void FixedUpdate ()
	{
		// Call base update
		base.FixedUpdate ();
		
		// These checks run only while the game state is PLAYING; in any other state no message is
		// stopped here.
		if (Master.GameState == eGameState.PLAYING)
		{
			switch(CurrentStepIndex)
			{
			case 4:
				// Dividing Velocita by 0.514444, the number of metres per second in one knot,
				// gives knots if Velocita is in m/s. At step 4 the message ends above 400 knots;
				// for example, 210 / 0.514444 ≈ 408.
				if ((ActiveAircraft.Velocita/0.514444f)>400f)
				{
					Level.ActiveLevel.GUIMessage.Stop();
				}
				break;
			case 5:
				// Step 5 ends when the speed falls below 400 knots, about 205.8 m/s.
				if ((ActiveAircraft.Velocita/0.514444f)<400f)
				{
					Level.ActiveLevel.GUIMessage.Stop();
				}
				break;
			case 8:
				// At step 8, with the air brake, the target is below 300 knots, about 154.3 m/s.
				if ((ActiveAircraft.Velocita/0.514444f)<300f)
				{
					Level.ActiveLevel.GUIMessage.Stop();
				}
				break;
			case 11:
				// Steps 11 and 13 end on the landing gear state rather than on speed: DOWN first,
				// then UP.
				if (ActiveAircraft.LandingGearState== eGearState.DOWN)
				{
					Level.ActiveLevel.GUIMessage.Stop();
				}
				break;
			case 13:
				if (ActiveAircraft.LandingGearState== eGearState.UP)
				{
					Level.ActiveLevel.GUIMessage.Stop();
				}
				break;
			}
		}
	}
}
