/*
 * Links a client acting as a remote control with the simulator server over UnityEngine.Networking.
 * The client sends flight inputs, menu requests and replay requests as Commands, and the server
 * sends aircraft state, the navigation target and UI state back as ClientRpcs. One instance
 * outlives scene loads and is reached through the static instance field. Start reads this object's
 * network role and sets the static role flags and Master options to match. Each handler forwards
 * to whichever manager singleton is live and does nothing when that manager is null, so a message
 * that arrives while another scene is loaded is dropped.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class NetworkMain : NetworkBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened NetworkMain.
    /// </summary>
    public static NetworkMain instance;

    /// <summary>
    /// Start sets these from this object's isClient and isServer, and at most one of them ends up
    /// true.
    /// </summary>
    public static bool IsClient;
    public static bool IsServer;

    /// <summary>
    /// Guards Start so that the role setup runs at most once per object.
    /// </summary>
    bool initialized;

    void Awake()
    {
        instance = this;
        // Keeps this object, and so instance, valid after MenuMaster or the Command handlers load
        // a level scene.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// When the networked object goes away on this side, the client connection is stopped through
    /// RNetworkManager.
    /// </summary>
    public override void OnNetworkDestroy()
    {
        RNetworkManager.instance.RStopClient();
    }

    void Start()
    {
        if (!initialized)
        {
            this.initialized = true;

            // This branch is for a pure client only, the device that sends Commands.
            if (this.isClient && !this.isServer)
            {
                IsClient = true;
                IsServer = false;
                // On the client, sound and ads are turned off, remote control is marked false, and
                // the menu opens on the "Home" view.
                Master.RemoteControlled = false;
                Master.SetSoundOff();
                Master.Ads = false;
                MenuMaster.instance.LoadView("Home");
            }

            // A host is both client and server. It skips the client block, so on a host IsServer
            // ends true and IsClient ends false, with its sound and menu left as they are.
            if (this.isServer)
            {
                IsServer = true;
                IsClient = false;
                // Once a client has connected to this server, LAN broadcasting stops, so other
                // devices can no longer discover it.
                RNetworkManager.instance.GetComponent<LANBroadcastService>().StopBroadCasting();
                Master.RemoteControlled = true;
                Master.Ads = false;
            }
        }


    }

    /// <summary>
    /// Runs on the client and asks the server to start a level. The aircraft and flight plan come
    /// from the caller, and the weather and control mode come from this device's PlayerPrefs.
    /// </summary>
    public void StartServerLevel(string PlayboxID, string Aircraft, float InitialFuel, string FlightPlanSerialized)
    {
        Debug.Log(Aircraft);
        Debug.Log("Client CmdStartLevel");
        // Each PlayerPrefs read falls back to its default when the key is missing. For example,
        // with no "weathertime" stored, 0.5 is sent. Settings go out first so that the server has
        // set Master.Aircraft, the weather prefs and the flight plan before CmdStartLevel picks
        // the play box and loads its scene.
        CallCmdSetSettings(Aircraft, Master.WeatherEngine, PlayerPrefs.GetString("ControlModeSimulation", "0"), PlayerPrefs.GetFloat("weathertime", 0.5f), PlayerPrefs.GetFloat("weatherclouds", 0.2f), PlayerPrefs.GetFloat("weathertype", 0), PlayerPrefs.GetFloat("weatherwind", 0), FlightPlanSerialized);
        CallCmdStartLevel(PlayboxID, InitialFuel);
    }

    #region Senders

    // No code weaver here: these carry a Cmd to the server and an Rpc to the clients.
    public void CallCmdSetSettings(string Aircraft, string WeatherEngine, string ControlModeSimulation, float weathertime, float weatherclouds, float weathertype, float weatherwind, string FlightPlanSerialized) { SendCommand("CmdSetSettings", Aircraft, WeatherEngine, ControlModeSimulation, weathertime, weatherclouds, weathertype, weatherwind, FlightPlanSerialized); }
    /// <summary>
    /// Private, so a level can only be started through StartServerLevel, which sends the settings
    /// first.
    /// </summary>
    void CallCmdStartLevel(string PlayboxID, float InitialFuel) { SendCommand("CmdStartLevel", PlayboxID, InitialFuel); }
    public void CallCmdEndClient() { SendCommand("CmdEndClient"); }
    public void CallCmdLoadNetworkMenuServer() { SendCommand("CmdLoadNetworkMenuServer"); }
    public void CallCmdLoadReplayServer() { SendCommand("CmdLoadReplayServer"); }
    public void CallCmdReplayBackServer() { SendCommand("CmdReplayBackServer"); }
    public void CallCmdReplayRestartServer() { SendCommand("CmdReplayRestartServer"); }
    public void CallCmdReplayPlayPauseServer() { SendCommand("CmdReplayPlayPauseServer"); }
    public void CallCmdReplayViewServer() { SendCommand("CmdReplayViewServer"); }
    public void CallCmdSetRealPitch(float v) { SendCommand("CmdSetRealPitch", v); }
    public void CallCmdSetRealYaw(float v) { SendCommand("CmdSetRealYaw", v); }
    public void CallCmdSetPotenza(float v) { SendCommand("CmdSetPotenza", v); }
    public void CallCmdSetAirbrake(float v) { SendCommand("CmdSetAirbrake", v); }
    public void CallCmdSetFlaps(float v) { SendCommand("CmdSetFlaps", v); }
    public void CallCmdSetRudder(float v) { SendCommand("CmdSetRudder", v); }
    public void CallCmdSetPanAngle(float x, float y) { SendCommand("CmdSetPanAngle", x, y); }
    public void CallCmdSetZoom(float v) { SendCommand("CmdSetZoom", v); }
    public void CallCmdSetCalibrationServer(float OffsetPitch) { SendCommand("CmdSetCalibrationServer", OffsetPitch); }
    public void CallCmdSetLandingGearDown() { SendCommand("CmdSetLandingGearDown"); }
    public void CallCmdSetLancio() { SendCommand("CmdSetLancio"); }
    public void CallCmdResetView() { SendCommand("CmdResetView"); }
    public void CallCmdSetLandingGearUp() { SendCommand("CmdSetLandingGearUp"); }
    public void CallCmdSetWingsDown() { SendCommand("CmdSetWingsDown"); }
    public void CallCmdSetWingsUp() { SendCommand("CmdSetWingsUp"); }
    public void CallCmdNextRadarTarget() { SendCommand("CmdNextRadarTarget"); }
    public void CallCmdSetResumed() { SendCommand("CmdSetResumed"); }
    public void CallCmdSetPaused() { SendCommand("CmdSetPaused"); }
    public void CallCmdSetViewBase() { SendCommand("CmdSetViewBase"); }
    public void CallCmdSetViewChanged() { SendCommand("CmdSetViewChanged"); }
    public void CallCmdSetVertical(bool Vertical) { SendCommand("CmdSetVertical", Vertical); }
    public void CallRpcLoadView(string ViewName) { SendRpc("RpcLoadView", ViewName); }
    /// <summary>
    /// The server's per-update aircraft snapshot for the client display, matching RpcSetAircraft
    /// argument for argument.
    /// </summary>
    public void CallRpcSetAircraft(Vector3 position, Vector3 eulerangles, float speed, float altitude, int ilsState, bool vertical, float fuelLeft, float levelTime) { SendRpc("RpcSetAircraft", position, eulerangles, speed, altitude, ilsState, vertical, fuelLeft, levelTime); }
    public void CallRpcSetTarget(string Ident, float Distance, float Heading, float VAngle, float HAngle) { SendRpc("RpcSetTarget", Ident, Distance, Heading, VAngle, HAngle); }
    public void CallRpcSetStatoAereo(int v) { SendRpc("RpcSetStatoAereo", v); }
    public void CallRpcSetStatoLandingGear(int v) { SendRpc("RpcSetStatoLandingGear", v); }
    public void CallRpcSetStatoWings(int v) { SendRpc("RpcSetStatoWings", v); }
    /// <summary>
    /// Sent as plain ints and floats. The receiving Rpc hands them to
    /// InputManager.InitializeInputGUI.
    /// </summary>
    public void CallRpcInitializeInputGUI(int StartCarrello, float StartPotenza) { SendRpc("RpcInitializeInputGUI", StartCarrello, StartPotenza); }
    public void CallRpcForceVertical() { SendRpc("RpcForceVertical"); }
    public void CallRpcSetClientResumed() { SendRpc("RpcSetClientResumed"); }

    #endregion




    #region Menu

    //Called on Client, executed on Server
    [Command]
    public void CmdSetSettings(string Aircraft, string WeatherEngine, string ControlModeSimulation, float weathertime, float weatherclouds, float weathertype, float weatherwind, string FlightPlanSerialized)
    {
        Debug.Log(Aircraft);
        // Accepts the aircraft ID only if some entry in Master.Aircrafts has exactly that ID.
        if (Master.Aircrafts.Where(a => a.ID == Aircraft).Count() > 0)
        {
            Master.Aircraft = Aircraft;
        }
        else
        {
            // An unknown or empty ID, such as "X99", falls back to "F18", so the server never
            // keeps an aircraft it does not list.
            Master.Aircraft = "F18";
        }

        Master.WeatherEngine = WeatherEngine;
        // The client's values are written into the server's own PlayerPrefs, so they persist there
        // and are what the server reads later.
        PlayerPrefs.SetString("ControlModeSimulation", ControlModeSimulation);
        PlayerPrefs.SetFloat("weathertime", weathertime);
        PlayerPrefs.SetFloat("weatherclouds", weatherclouds);
        PlayerPrefs.SetFloat("weathertype", weathertype);
        PlayerPrefs.SetFloat("weatherwind", weatherwind);


        // The flight plan travels as one serialized string and is rebuilt on the server by
        // LoadData.
        RW_Main.FlightPlan.LoadData(FlightPlanSerialized);
    }

    [Command]
    void CmdStartLevel(string PlayboxID, float InitialFuel)
    {
        Debug.Log(PlayboxID);
        // Keeps the server's screen awake for the flight. This is set even when the play box
        // lookup below fails.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // FirstOrDefault gives null when no play box has this ID. If several share the ID, the
        // first in the list wins.
        Master.SelectedPlayBox = PlayBox.PlayBoxes.Where(a => a.ID == PlayboxID).FirstOrDefault();

        // With no matching play box, nothing is loaded and the server stays where it is.
        if (Master.SelectedPlayBox != null)
        {
            // Fuel is applied to the play box's aircraft item before its scene loads.
            Master.SelectedPlayBox.AircraftItem.SetSettingFuelKg(InitialFuel);
            MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
        }
    }

    [Command]
    public void CmdEndClient()
    {
        // Each menu and replay command forwards to RNetworkManager and is ignored when no manager
        // instance exists.
        if (RNetworkManager.instance != null)
        {
            RNetworkManager.instance.EndClient();
        }
    }

    [Command]
    public void CmdLoadNetworkMenuServer()
    {
        if (RNetworkManager.instance != null)
        {
            RNetworkManager.instance.LoadNetworkMenuServer();
        }
    }

    [Command]
    public void CmdLoadReplayServer()
    {
        if (RNetworkManager.instance != null)
        {
            RNetworkManager.instance.LoadReplayServer();
        }
    }

    [Command]
    public void CmdReplayBackServer()
    {
        if (RNetworkManager.instance != null)
        {
            RNetworkManager.instance.ReplayBackServer();
        }
    }


    [Command]
    public void CmdReplayRestartServer()
    {
        if (RNetworkManager.instance != null)
        {
            RNetworkManager.instance.ReplayRestartServer();
        }
    }

    [Command]
    public void CmdReplayPlayPauseServer()
    {
        if (RNetworkManager.instance != null)
        {
            RNetworkManager.instance.ReplayPlayPauseServer();
        }
    }

    [Command]
    public void CmdReplayViewServer()
    {
        if (RNetworkManager.instance != null)
        {
            RNetworkManager.instance.ReplayViewServer();
        }
    }

    [ClientRpc]
    public void RpcLoadView(string ViewName)
    {
        // Runs on clients. The view is skipped when no MenuMaster is present, for example during a
        // level scene.
        if (MenuMaster.instance != null)
        {
            MenuMaster.instance.LoadView(ViewName);
        }
    }

    [ClientRpc]
    public void RpcLoadViewImmediate(string ViewName)
    {
        if (MenuMaster.instance != null)
        {
            MenuMaster.instance.LoadViewImmediate(ViewName);
        }
    }
    #endregion


    #region nvScene

    /// <summary>
    /// This and the other high-rate updates below (target data and the continuous control values)
    /// use channel 1. The one-shot commands and state changes use the default channel.
    /// </summary>
    [ClientRpc(channel = 1)]
    public void RpcSetAircraft(Vector3 position, Vector3 eulerangles, float speed, float altitude, int ilsState,
        bool vertical, float fuelLeft, float levelTime)
    {
        // Dropped when no StateManager is active, so snapshots that arrive before the level scene
        // is up are ignored.
        if (StateManager.ActiveStateManager != null)
            StateManager.ActiveStateManager.SetAircraft(position, eulerangles, speed, altitude, ilsState, vertical, fuelLeft, levelTime);
    }

    [ClientRpc(channel = 1)]
    public void RpcSetTarget(string Ident, float Distance, float Heading, float VAngle, float HAngle)
    {
        if (RW_NavigationManager.instance != null)
        {
            // The five target values are written field by field into the live NavigationState.
            // Nothing is stored when no navigation manager exists.
            RW_NavigationManager.instance.NavigationState.Ident = Ident;
            RW_NavigationManager.instance.NavigationState.Distance = Distance;
            RW_NavigationManager.instance.NavigationState.Heading = Heading;
            RW_NavigationManager.instance.NavigationState.VAngle = VAngle;
            RW_NavigationManager.instance.NavigationState.HAngle = HAngle;
        }
    }
    /// <summary>
    /// Each continuous control value from the client is passed straight to the server's active
    /// InputManager. A value that arrives with no InputManager present is discarded.
    /// </summary>
    [Command(channel = 1)]
    public void CmdSetRealPitch(float clientRealPitch)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setRealPitch(clientRealPitch);
    }
    [Command(channel = 1)]
    public void CmdSetRealYaw(float clientRealYaw)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setRealYaw(clientRealYaw);
    }
    [Command(channel = 1)]
    public void CmdSetPotenza(float clientPotenza)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setPotenza(clientPotenza);
    }
    [Command(channel = 1)]
    public void CmdSetAirbrake(float clientAirbrake)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setAirbrake(clientAirbrake);
    }
    [Command(channel = 1)]
    public void CmdSetFlaps(float clientFlaps)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setFlaps(clientFlaps);
    }
    [Command(channel = 1)]
    public void CmdSetRudder(float clientRudder)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setRudder(clientRudder);
    }
    [Command(channel = 1)]
    public void CmdSetPanAngle(float clientPanAngleX, float clientPanAngleY)
    {
        // The two pan components travel as separate floats and are rebuilt into a Vector2 on the
        // server.
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setPanAngle(new Vector2(clientPanAngleX, clientPanAngleY));
    }
    [Command(channel = 1)]
    public void CmdSetZoom(float zoom)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setZoom(zoom);
    }

    [Command]
    public void CmdSetCalibrationServer(float OffsetPitch)
    {
        // The offset is saved on the server even without an active InputManager, so it persists
        // there. A live InputManager also gets it at once.
        PlayerPrefs.SetFloat("OffsetPitch", OffsetPitch);

        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.OffsetPitch = OffsetPitch;
    }

    /// <summary>
    /// Discrete actions like the gear, wings, radar, pause and view changes below go on the default
    /// channel, each calling one InputManager method.
    /// </summary>
    [Command]
    public void CmdSetLandingGearDown()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.AnimLandingGearDown();
    }

    [Command]
    public void CmdSetLancio()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.SetLancio();
    }

    [Command]
    public void CmdResetView()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.ResetView();
    }

    [Command]
    public void CmdSetLandingGearUp()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.AnimLandingGearUp();
    }

    [Command]
    public void CmdSetWingsDown()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.AnimWingsDown();
    }

    [Command]
    public void CmdSetWingsUp()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.AnimWingsUp();
    }

    [Command]
    public void CmdNextRadarTarget()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.NextRadarTarget();
    }

    [Command]
    public void CmdSetResumed()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.SetResumed();
    }

    [Command]
    public void CmdSetPaused()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.SetPaused();
    }

    [Command]
    public void CmdSetViewBase()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.SetViewBase();
    }

    [Command]
    public void CmdSetViewChanged()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.SetViewChanged();
    }

    /// <summary>
    /// The client reports the vertical setting, and the server passes it to
    /// InputManager.SetVertical.
    /// </summary>
    [Command]
    public void CmdSetVertical(bool Vertical)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.SetVertical(Vertical);
    }



    [ClientRpc]
    public void RpcSetStatoAereo(int serverStatoAereo)
    {
        // The state arrives as an int and is cast back to eAereoState. The sender passes the
        // enum's integer value.
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setStatoAereo((eAereoState)serverStatoAereo);
    }

    [ClientRpc]
    public void RpcSetStatoLandingGear(int serverStatoLandingGear)
    {
        // The same int-to-enum round trip is used for the landing gear state, cast to eGearState.
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setStatoLandingGear((eGearState)serverStatoLandingGear);
    }

    [ClientRpc]
    public void RpcSetStatoWings(int serverStatoWings)
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.setStatoWings((eGearState)serverStatoWings);
    }


    [ClientRpc]
    public void RpcInitializeInputGUI(int StartCarrello, float StartPotenza)
    {
        // Gives the client's input GUI the starting values for StartCarrello and StartPotenza.
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.InitializeInputGUI(StartCarrello, StartPotenza);
    }

    [ClientRpc]
    public void RpcResetView()
    {
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.ResetView();
    }

    [ClientRpc]
    public void RpcForceVertical()
    {
        // Lets the server push the vertical setting onto the client, the reverse direction of
        // CmdSetVertical.
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.ForceVertical();
    }

    [ClientRpc]
    public void RpcSetClientResumed()
    {
        // Tells the client's InputManager to resume, the server-to-client counterpart of
        // CmdSetResumed.
        if (InputManager.ActiveInputManager != null)
            InputManager.ActiveInputManager.SetClientResumed();
    }



    #endregion
}
