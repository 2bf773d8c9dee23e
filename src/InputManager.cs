/*
 * Collects pilot input each frame into private fields that the read-only properties expose. Update
 * reads tilt from Input.acceleration, then, unless paused, the cockpit sliders and gear switch,
 * and then the keys when keyboard input is on. Every setter stores its value first and, on the
 * controller side, forwards it to the host through NetworkMain, rate-limited by Send. Two
 * dictionaries hold the shared state: seen records the last value each on-screen control showed,
 * and sent records the last value forwarded per channel. Discrete actions (gear, wings, launch,
 * radar, view) are either sent to the host or applied straight to the active aircraft.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pilot input: device tilt, the in-cockpit controls, the keys of InputKeys and the network. On the remote
/// controller every change goes to the host through NetworkMain; on the host under remote control only the
/// network sets the values.
/// </summary>
public class InputManager : MonoBehaviour
{
	/// <summary>
	/// Set by the most recent Awake; OnDestroy clears it only if it still points at this instance.
	/// </summary>
	public static InputManager ActiveInputManager;

	/// <summary>
	/// Pitch in degrees saved by SetCalibration and subtracted in PitchYaw, so the attitude held at
	/// calibration reads as zero.
	/// </summary>
	public float OffsetPitch;
	public float FlapsMax = 40f;	// degrees at full lever

	private float potenza, airbrake, flaps, rudder, realPitch, realYaw, zoom;
	private Vector2 panAngle;
	private eAereoState statoAereo;
	private eGearState statoLandingGear, statoWings;
	/// <summary>
	/// Last value seen per control name. It is written on player movement and also when code shows
	/// a value (ShowOn, SetGearSwitch), so a change made by code is not mistaken for the player
	/// moving the control.
	/// </summary>
	private readonly Dictionary<string, float> seen = new Dictionary<string, float>();
	/// <summary>
	/// Last value forwarded to the host per channel name, used by Send to skip small changes.
	/// </summary>
	private readonly Dictionary<string, float> sent = new Dictionary<string, float>();

	public float Potenza { get { return potenza; } }
	public float Airbrake { get { return airbrake; } }
	public float Flaps { get { return flaps; } }
	public float Rudder { get { return rudder; } }
	public float YawNoSens { get { return realYaw; } }
	// Tilt in degrees (x pitch, z roll) scaled by the sensitivity setting (0..1 gives 0.5x..1.5x).
	public Vector3 PitchYaw { get { float s = 0.5f + Master.Sensitivity; return new Vector3((realPitch - OffsetPitch) * s, 0, realYaw * s); } }
	public Vector2 PanAngle { get { return panAngle; } }
	public float Zoom { get { return zoom; } }

	/// <summary>
	/// True only on a network client whose NetworkMain instance exists, so every CallCmd guarded by
	/// it has a non-null target.
	/// </summary>
	private static bool Client { get { return NetworkMain.IsClient && NetworkMain.instance != null; } }
	private static Aircraft Aereo { get { return Level.ActiveLevel != null ? Level.ActiveLevel.ActiveAircraft : null; } }

	void Awake()
	{
		ActiveInputManager = this;
		// Keyboard input is on for every platform that is not mobile.
		Master.InputKeyboard = !Application.isMobilePlatform;
	}

	void OnDestroy()
	{
		if (ActiveInputManager == this) ActiveInputManager = null;
	}

	void Update()
	{
		// Under remote control only the network sets the values, so nothing local is read, tilt
		// included.
		if (Master.RemoteControlled)
			return;
		Vector3 acc = Input.acceleration;
		// Clamping keeps Asin in its domain when a shake pushes an axis past 1 g; for example
		// acc.z = 0.5 gives 30 degrees.
		setRealPitch(Mathf.Asin(Mathf.Clamp(acc.z, -1, 1)) * Mathf.Rad2Deg);
		setRealYaw(Mathf.Asin(Mathf.Clamp(acc.y, -1, 1)) * Mathf.Rad2Deg);
		// Tilt is read and sent even while paused; only the controls and keys stop.
		if (Master.Paused)
			return;
		ReadControls();
		if (Master.InputKeyboard)
			ReadKeys();
	}

	/// <summary>
	/// The active level's controls come first, then the remote controller's; null when neither
	/// exists.
	/// </summary>
	private static Dictionary<string, SingleControlManager> Controls
	{
		get
		{
			if (Level.ActiveLevel != null) return Level.ActiveLevel.SingleControls;
			return RemoteController.instance != null ? RemoteController.instance.SingleControls : null;
		}
	}

	private static UISlider Slider(string control)
	{
		Dictionary<string, SingleControlManager> c = Controls;
		SingleControlManager scm;
		// Null when there is no control map, the name is missing, the entry is null, or the
		// control holds no UISlider.
		return c != null && c.TryGetValue(control, out scm) && scm != null ? scm.GetComponentInChildren<UISlider>() : null;
	}

	// A control counts only when the player moved it since the last look, so keys and the network are not overwritten.
	private bool Moved(string control, float value)
	{
		float last;
		// On the first sighting TryGetValue fails, so the starting value is only recorded and does
		// not count as a move.
		bool moved = seen.TryGetValue(control, out last) && Mathf.Abs(last - value) > 0.0001f;
		seen[control] = value;
		return moved;
	}

	private void ShowOn(string control, float value)
	{
		UISlider s = Slider(control);
		if (s == null) return;
		s.value = value;
		// Records what the slider ended up holding rather than the argument, so the next Moved
		// call sees no change from this write.
		seen[control] = s.value;
	}

	private void ReadControls()
	{
		UISlider s = Slider("Throttle");
		if (s != null && Moved("Throttle", s.value)) setPotenza(s.value);
		s = Slider("Flaps");
		if (s != null && Moved("Flaps", s.value)) setFlaps(s.value);
		s = Slider("AirBrake");
		if (s != null && Moved("AirBrake", s.value)) setAirbrake(s.value);
		Dictionary<string, SingleControlManager> c = Controls;
		SingleControlManager gear;
		// Only a slider-and-switch control counts as gear; its Checked flag is mapped to 1 or 0 so
		// that Moved can detect a flip.
		if (c != null && c.TryGetValue("Gear", out gear) && gear is SingleControlManager_Slider_And_Switch)
		{
			bool down = ((SingleControlManager_Slider_And_Switch)gear).Checked;
			if (Moved("Gear", down ? 1 : 0))
			{
				if (down) AnimLandingGearDown(); else AnimLandingGearUp();
			}
		}
	}

	private void ReadKeys()
	{
		// Throttle moves at 0.5 per second while held, so going from 0 to 1 takes 2 s; ShowOn
		// moves the slider so ReadControls does not treat the change as player input.
		if (Input.GetKey(InputKeys.KeyThrottleUp)) { setPotenza(Mathf.Clamp01(potenza + Time.deltaTime * 0.5f)); ShowOn("Throttle", potenza); }
		if (Input.GetKey(InputKeys.KeyThrottleDown)) { setPotenza(Mathf.Clamp01(potenza - Time.deltaTime * 0.5f)); ShowOn("Throttle", potenza); }
		// Each press moves the flaps by a quarter, so four presses take them from 0 to 1.
		if (Input.GetKeyDown(InputKeys.KeyFlapsUp)) { setFlaps(Mathf.Clamp01(flaps - 0.25f)); ShowOn("Flaps", flaps); }
		if (Input.GetKeyDown(InputKeys.KeyFlapsDown)) { setFlaps(Mathf.Clamp01(flaps + 0.25f)); ShowOn("Flaps", flaps); }
		// Full airbrake while the key is held, none when it is released.
		if (Input.GetKeyDown(InputKeys.KeyBrake)) setAirbrake(1);
		if (Input.GetKeyUp(InputKeys.KeyBrake)) setAirbrake(0);
		if (Input.GetKeyDown(InputKeys.KeyRadar)) NextRadarTarget();
		Aircraft a = Aereo;
		if (Input.GetKeyDown(InputKeys.KeyGear))
		{
			bool up = a != null ? a.LandingGearState == eGearState.DOWN || a.LandingGearState == eGearState.TODOWN : statoLandingGear == eGearState.DOWN;
			if (up) AnimLandingGearUp(); else AnimLandingGearDown();
		}
		if (Input.GetKeyDown(InputKeys.KeyWings))
		{
			// Wings go down only from UP; any other state raises them.
			bool down = a != null ? a.WingsState == eGearState.UP : statoWings == eGearState.UP;
			if (down) AnimWingsDown(); else AnimWingsUp();
		}
		// Toggles the aircraft's flag, or else the state manager's; with neither, vertical is set
		// to false.
		if (Input.GetKeyDown(InputKeys.KeyVertical))
			SetVertical(a != null ? !a.Vertical : StateManager.ActiveStateManager != null && !StateManager.ActiveStateManager.Vertical);
	}

	// Sends a continuous value to the host only when it changed enough.
	private bool Send(string what, float value)
	{
		float last;
		// Returns false off the client. The first value on a channel is always sent; after that a
		// change below 0.005 is dropped. Example: with 0.500 sent, 0.503 is skipped and 0.506 goes
		// out, because the comparison is always against the last sent value.
		if (!Client || (sent.TryGetValue(what, out last) && Mathf.Abs(last - value) < 0.005f)) return false;
		sent[what] = value;
		return true;
	}

	/// <summary>
	/// Each setter stores the value locally first, so the host and single-player use it directly.
	/// </summary>
	public void setRealPitch(float v) { realPitch = v; if (Send("pitch", v)) NetworkMain.instance.CallCmdSetRealPitch(v); }
	public void setRealYaw(float v) { realYaw = v; if (Send("yaw", v)) NetworkMain.instance.CallCmdSetRealYaw(v); }
	public void setPotenza(float v) { potenza = v; if (Send("potenza", v)) NetworkMain.instance.CallCmdSetPotenza(v); }
	public void setAirbrake(float v) { airbrake = v; if (Send("airbrake", v)) NetworkMain.instance.CallCmdSetAirbrake(v); }
	public void setRudder(float v) { rudder = v; if (Send("rudder", v)) NetworkMain.instance.CallCmdSetRudder(v); }

	// Lever 0..1 → flap degrees on the aircraft.
	public void setFlaps(float v)
	{
		flaps = v;
		if (Send("flaps", v)) NetworkMain.instance.CallCmdSetFlaps(v);
		// The flap lever is applied to the local aircraft whether or not this is a client; for
		// example lever 0.5 × FlapsMax 40 gives 20 degrees.
		if (Aereo != null) Aereo.SetFlaps(v * FlapsMax);
	}

	public void setPanAngle(Vector2 v)
	{
		panAngle = v;
		// The non-short-circuit | makes both Send calls run, so both axes update sent, and the
		// pair goes out if either one changed.
		if (Send("panx", v.x) | Send("pany", v.y)) NetworkMain.instance.CallCmdSetPanAngle(v.x, v.y);
		// Every cockpit touch camera, and the replay camera group when one exists, follows the new
		// angle.
		foreach (CameraCockpitTouch c in FindObjectsOfType<CameraCockpitTouch>()) c.SetPanAngle(v);
		if (Level.ActiveLevel != null && Level.ActiveLevel.CameraGroup != null && Level.ActiveLevel.CameraGroup.GetComponent<CameraGroupReplayController>() != null)
			Level.ActiveLevel.CameraGroup.GetComponent<CameraGroupReplayController>().SetPanAngle(v);
	}

	public void setZoom(float v)
	{
		zoom = v;
		if (Send("zoom", v)) NetworkMain.instance.CallCmdSetZoom(v);
		Level_Replay replay = Level.ActiveLevel as Level_Replay;
		// Zoom reaches the replay camera only in replay mode with a replay level and an active
		// replay camera.
		if (Master.Replay && replay != null && replay.ActiveReplayCamera != null)
			replay.ActiveReplayCamera.SetZoom(v);
	}

	public void AnimLandingGearDown()
	{
		// The controller asks the host; the host, or a single player, moves the gear on the
		// aircraft directly.
		if (Client) NetworkMain.instance.CallCmdSetLandingGearDown();
		else if (Aereo != null) Aereo.AnimLandingGear(true);
	}

	public void AnimLandingGearUp()
	{
		if (Client) NetworkMain.instance.CallCmdSetLandingGearUp();
		else if (Aereo != null) Aereo.AnimLandingGear(false);
	}

	public void AnimWingsDown()
	{
		if (Client) NetworkMain.instance.CallCmdSetWingsDown();
		else if (Aereo != null) Aereo.AnimWingsDown();
	}

	public void AnimWingsUp()
	{
		if (Client) NetworkMain.instance.CallCmdSetWingsUp();
		else if (Aereo != null) Aereo.AnimWingsUp();
	}

	public void SetLancio()
	{
		if (Client) NetworkMain.instance.CallCmdSetLancio();
		else if (Aereo != null) Aereo.Lancio();
	}

	/// <summary>
	/// Zeroes pan and zoom locally and resets every cockpit touch camera and the replay camera
	/// group.
	/// </summary>
	public void ResetView(bool immediate = false)
	{
		panAngle = Vector2.zero;
		zoom = 0;
		if (Client) NetworkMain.instance.CallCmdResetView();
		foreach (CameraCockpitTouch c in FindObjectsOfType<CameraCockpitTouch>())
		{
			c.Reset();
			c.SetPanAngle(Vector2.zero);
		}
		if (Level.ActiveLevel != null && Level.ActiveLevel.CameraGroup != null && Level.ActiveLevel.CameraGroup.GetComponent<CameraGroupReplayController>() != null)
			Level.ActiveLevel.CameraGroup.GetComponent<CameraGroupReplayController>().SetPanAngle(Vector2.zero);
		// The immediate snap happens only when the main camera is a direct child of the camera
		// group, placing it at the group's origin with no rotation.
		if (immediate && Level.ActiveLevel != null && Level.ActiveLevel.MainCamera != null && Level.ActiveLevel.CameraGroup != null
			&& Level.ActiveLevel.MainCamera.transform.parent == Level.ActiveLevel.CameraGroup.transform)
		{
			Level.ActiveLevel.MainCamera.transform.localPosition = Vector3.zero;
			Level.ActiveLevel.MainCamera.transform.localRotation = Quaternion.identity;
		}
	}

	public void NextRadarTarget()
	{
		if (Client) NetworkMain.instance.CallCmdNextRadarTarget();
		else if (RW_NavigationManager.instance != null) RW_NavigationManager.instance.NextTargetTag();
	}

	// Pausing stops the game clock; the host under remote control tells the controller when play resumes.
	public void SetPaused()
	{
		// A client tells the host and also pauses itself; the time scale is left alone in replay
		// mode.
		if (Client) NetworkMain.instance.CallCmdSetPaused();
		Master.Paused = true;
		if (!Master.Replay) Time.timeScale = 0;
	}

	public void SetResumed()
	{
		// The host lets the controller know that play resumed.
		if (Client) NetworkMain.instance.CallCmdSetResumed();
		else if (NetworkMain.IsServer && NetworkMain.instance != null) NetworkMain.instance.CallRpcSetClientResumed();
		Master.Paused = false;
		if (!Master.Replay) Time.timeScale = 1;
	}

	/// <summary>
	/// Only clears the pause flag and leaves the time scale untouched.
	/// </summary>
	public void SetClientResumed()
	{
		Master.Paused = false;
	}

	public void SetViewBase()
	{
		if (Client) NetworkMain.instance.CallCmdSetViewBase();
		else ApplyView();
	}

	// Views: 0 external, 1 and 2 cockpit.
	public void SetViewChanged()
	{
		if (Client) { NetworkMain.instance.CallCmdSetViewChanged(); return; }
		// Cycles 0 → 1 → 2 → 0.
		Master.CameraView = (Master.CameraView + 1) % 3;
		ApplyView();
	}

	/// <summary>
	/// The cockpit camera is active for views 1 and 2, and every target mark re-initialises its
	/// camera after the switch.
	/// </summary>
	private static void ApplyView()
	{
		if (Level.ActiveLevel != null && Level.ActiveLevel.CockpitCamera != null)
			Level.ActiveLevel.CockpitCamera.SetActive(Master.CameraView != 0);
		foreach (GUITargetMark m in FindObjectsOfType<GUITargetMark>())
			m.InitCamera();
	}

	public void SetVertical(bool vertical)
	{
		// The state manager's flag is set on both sides before the request is sent or applied.
		if (StateManager.ActiveStateManager != null) StateManager.ActiveStateManager.Vertical = vertical;
		if (Client) NetworkMain.instance.CallCmdSetVertical(vertical);
		else if (Aereo != null) Aereo.SetVertical(vertical);
	}

	// The host put the aircraft in vertical mode: the controller's switch follows.
	public void ForceVertical()
	{
		// Only ever sets vertical on; turning it off is never mirrored here.
		if (StateManager.ActiveStateManager != null) StateManager.ActiveStateManager.Vertical = true;
		foreach (SingleControlManager_SwitchVertical s in FindObjectsOfType<SingleControlManager_SwitchVertical>())
			s.Checked = true;
	}

	public void SetCalibration()
	{
		// The current pitch becomes zero: with realPitch at 12, PitchYaw.x reads 0 at that tilt
		// from now on.
		OffsetPitch = realPitch;
		if (Client) NetworkMain.instance.CallCmdSetCalibrationServer(OffsetPitch);
	}

	public void setStatoAereo(eAereoState stato) { statoAereo = stato; }

	public void setStatoLandingGear(eGearState stato)
	{
		statoLandingGear = stato;
		SetGearSwitch(stato == eGearState.DOWN || stato == eGearState.TODOWN);
	}

	public void setStatoWings(eGearState stato) { statoWings = stato; }

	public void InitializeInputGUI(int StartCarrello, float StartPotenza)
	{
		potenza = StartPotenza;
		ShowOn("Throttle", StartPotenza);
		statoLandingGear = (eGearState)StartCarrello;
		SetGearSwitch(statoLandingGear == eGearState.DOWN);
	}

	private void SetGearSwitch(bool down)
	{
		Dictionary<string, SingleControlManager> c = Controls;
		SingleControlManager gear;
		if (c != null && c.TryGetValue("Gear", out gear) && gear is SingleControlManager_Slider_And_Switch)
		{
			((SingleControlManager_Slider_And_Switch)gear).Checked = down;
			// Recording the new position in seen stops ReadControls from treating this change as a
			// player flip and echoing it back as a gear command.
			seen["Gear"] = down ? 1 : 0;
		}
	}
}
