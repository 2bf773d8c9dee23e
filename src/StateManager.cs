/*
 * On the host, Update copies position, angles, altitude, the vertical flag, the fuel fraction and
 * the level time from the active aircraft every frame. As server it then sends state-enum changes
 * at once and the full snapshot every SendInterval seconds of unscaled time. On the controller
 * Update returns at once, and SetAircraft fills the same fields.
 */
using UnityEngine;

/// <summary>
/// The aircraft state as the instruments see it. On the host it follows the active aircraft and, under remote
/// control, sends it to the controller ten times a second; on the controller NetworkMain fills it.
/// </summary>
public class StateManager : MonoBehaviour
{
	public static StateManager ActiveStateManager;

	public Vector3 AircraftPosition;
	public Vector3 AircraftEulerAngles;
	public float Altitude;
	public float Speed;			// m/s
	public bool Vertical;
	public float FuelLeft;		// FuelLeft / InitialFuel
	public float LevelTime;
	public int IlsState;
	public bool ControlModeFull;
	public bool ControlModeSimulation;
	public Vector3 lastAircraftPosition { get; set; }

	public float SendInterval = 0.1f;
	private float sendTimeLeft;
	/// <summary>
	/// Starting at -1 makes the first server frame send every state.
	/// </summary>
	private int sentStato = -1, sentGear = -1, sentWings = -1;
	private bool sentVertical;

	void Awake()
	{
		ActiveStateManager = this;
		ControlModeFull = Master.ControlModeFull;
		ControlModeSimulation = Master.ControlModeSimulation;
	}

	void OnDestroy()
	{
		if (ActiveStateManager == this) ActiveStateManager = null;
	}

	public void SetAircraft(Vector3 position, Vector3 eulerangles, float speed, float altitude, int ilsState, bool vertical, float fuelLeft, float levelTime)
	{
		// Keeps the previous position before overwriting it with the received one.
		lastAircraftPosition = AircraftPosition;
		AircraftPosition = position;
		AircraftEulerAngles = eulerangles;
		Speed = speed;
		Altitude = altitude;
		IlsState = ilsState;
		Vertical = vertical;
		FuelLeft = fuelLeft;
		LevelTime = levelTime;
	}

	void Update()
	{
		if (NetworkMain.IsClient || Level.ActiveLevel == null || Level.ActiveLevel.ActiveAircraft == null)
			return;
		Aircraft a = Level.ActiveLevel.ActiveAircraft;
		Vector3 position = a.transform.position;
		// lastAircraftPosition moves with the world origin (RW_WorldManager), so the speed is not disturbed.
		if (Time.deltaTime > 0)
			Speed = (position - lastAircraftPosition).magnitude / Time.deltaTime;
		lastAircraftPosition = position;
		AircraftPosition = position;
		AircraftEulerAngles = a.transform.eulerAngles;
		Altitude = a.Altitude;
		Vertical = a.Vertical;
		// With no initial fuel, FuelLeft keeps its last value.
		if (a.InitialFuel > 0)
			FuelLeft = a.FuelLeft / a.InitialFuel;
		LevelTime = Level.ActiveLevel.LevelTime;

		if (!NetworkMain.IsServer || NetworkMain.instance == null)
			return;
		NetworkMain net = NetworkMain.instance;
		if ((int)a.Stato != sentStato) net.CallRpcSetStatoAereo(sentStato = (int)a.Stato);
		if ((int)a.LandingGearState != sentGear) net.CallRpcSetStatoLandingGear(sentGear = (int)a.LandingGearState);
		if ((int)a.WingsState != sentWings) net.CallRpcSetStatoWings(sentWings = (int)a.WingsState);
		// ForceVertical is sent only when vertical turns from off to on.
		if (a.Vertical && !sentVertical) net.CallRpcForceVertical();
		sentVertical = a.Vertical;
		// Unscaled time keeps the snapshots going while the game is paused.
		sendTimeLeft -= Time.unscaledDeltaTime;
		if (sendTimeLeft > 0)
			return;
		sendTimeLeft = SendInterval;
		RW_NavigationState nav = RW_NavigationManager.instance != null ? RW_NavigationManager.instance.NavigationState : new RW_NavigationState();
		// Bit flags: in range and ILS available but not aligned gives 1 | 2 = 3.
		IlsState = (nav.isInRange ? 1 : 0) | (nav.isILSAvailable ? 2 : 0) | (nav.isAlignedForLanding ? 4 : 0);
		net.CallRpcSetAircraft(AircraftPosition, AircraftEulerAngles, a.Velocita, Altitude, IlsState, Vertical, FuelLeft, LevelTime);
		// Target data goes out only when a navigation manager exists.
		if (RW_NavigationManager.instance != null)
			net.CallRpcSetTarget(nav.Ident, nav.Distance, nav.Heading, nav.VAngle, nav.HAngle);
	}
}
