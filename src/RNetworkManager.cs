/*
 * Extends Unity's legacy networking NetworkManager to link a host with a remote-controller client
 * over a LAN on fixed port 25000, using the LANBroadcastService on the same object to announce the
 * host or discover it. The user-facing actions share one pattern: when NetworkMain.IsClient is set
 * they forward to a NetworkMain command call, otherwise they act on the local level or replay
 * menu. A disconnect on either side clears Master.RemoteControlled, restores Master.Ads from
 * Master.OriginalAds and reloads the "menu" scene on the Settings view.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;  

using UnityEngine.SceneManagement;

public class RNetworkManager : NetworkManager
{
    [HideInInspector]
    public string clientIP = String.Empty; 
 
    [HideInInspector]
    public string ServerIP = String.Empty;

    /// <summary>
    /// The as cast yields null when the running singleton is not an RNetworkManager.
    /// </summary>
    public static new RNetworkManager instance
    {
        get
        {
            return singleton as RNetworkManager;
        }
    }


    /// <summary>
    /// Broadcasting is stopped before announcing starts, so any search or earlier announcement is
    /// replaced.
    /// </summary>
    public void RStartServer()
    {
        networkAddress = "localhost";
        networkPort = 25000; 
        StartServer();
        GetComponent<LANBroadcastService>().StopBroadCasting();
        GetComponent<LANBroadcastService>().StartAnnounceBroadCasting();
    }

    /// <summary>
    /// Also reached from OnServerDisconnect, so a lost client sends the host back to the Settings
    /// menu.
    /// </summary>
    public void RCloseServer()
    {
        StopServer();
        GetComponent<LANBroadcastService>().StopBroadCasting();
        clientIP = String.Empty;
        Master.Ads = Master.OriginalAds;
        Master.RemoteControlled = false;


        Master.GameState = eGameState.MENU;
        Master.ActiveMenu = "Settings";
        SceneManager.LoadScene("menu");
    }

    /// <summary>
    /// Forgets any earlier server and starts searching; a found server is passed to RJoinServercb,
    /// while the second callback, RStartServercb, has an empty body.
    /// </summary>
    public void RStartClient()
    {
        ServerIP = String.Empty;
        GetComponent<LANBroadcastService>().StopBroadCasting();
        GetComponent<LANBroadcastService>().StartSearchBroadCasting(RJoinServercb, RStartServercb);
    }

    public void RStopClient()
    {
        ServerIP = String.Empty;
        GetComponent<LANBroadcastService>().StopBroadCasting();
        StopClient();
        Master.Ads = Master.OriginalAds;
        Master.RemoteControlled = false;

        NetworkMain.IsClient = false;
        NetworkMain.IsServer = false;

        Master.GameState = eGameState.MENU;
        Master.ActiveMenu = "Settings";
        SceneManager.LoadScene("menu");
    }

    public void RStartServercb()
    {

    }

    /// <summary>
    /// Losing the server runs RStopClient, which stops the client and reloads the Settings menu.
    /// </summary>
    public override void OnClientDisconnect(NetworkConnection conn)
    {
        Debug.Log("AAA");
        base.OnClientDisconnect(conn);
        Master.RemoteControlled = false;
        RStopClient();
    }

    // The Server view shows the controller's address.
    public override void OnServerConnect(NetworkConnection conn)
    {
        // Keeps the most recent connection's address; RCloseServer clears it back to empty.
        clientIP = conn.address;
    }

    /// <summary>
    /// Saved preferences are reloaded before the scene change, and sound comes from the PlayerPrefs
    /// key SoundOn, defaulting to on when the key is absent.
    /// </summary>
    public override void OnServerDisconnect(NetworkConnection conn)
    {
        Debug.Log("BBB");
        base.OnServerDisconnect(conn);

        Master.RemoteControlled = false;

        NetworkMain.IsClient = false;
        NetworkMain.IsServer = false;


        Master.LoadPrefs();

        Master.Ads = Master.OriginalAds;
        Master.SoundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;

        RCloseServer();
    }

    /// <summary>
    /// Discovery is stopped first, then the client connects to the reported address on the same
    /// port the host listens on.
    /// </summary>
    public void RJoinServercb(string strIP)
    {
        GetComponent<LANBroadcastService>().StopBroadCasting();
        ServerIP = strIP;
        networkAddress = strIP;
        networkPort = 25000;
        StartClient();
    }


    /// <summary>
    /// On a client this asks the host to end; on the host, a free-flight step is marked
    /// accomplished and wins the level, and any other step ends in game over.
    /// </summary>
    public void EndClient() {
        if (NetworkMain.IsClient) {
            NetworkMain.instance.CallCmdEndClient();
        }
        else {
            LevelStep_FreeFlight LSF = Level.ActiveLevel.CurrentStep as LevelStep_FreeFlight;
            if (LSF != null) {
                LSF.Accomplished = true;
                Level.ActiveLevel.Win();
            }
            else {
                Level.ActiveLevel.GameOver();
            }
        }
    }

    /// <summary>
    /// On the host this leaves the level for the Server menu view; the same local-or-forward split
    /// is used by the replay methods below.
    /// </summary>
    public void LoadNetworkMenuServer()
    {
        if (NetworkMain.IsClient) {
            NetworkMain.instance.CallCmdLoadNetworkMenuServer();
        }
        else {        
            Master.GameState = eGameState.MENU;
            Master.ActiveMenu = "Server";
            SceneManager.LoadScene("menu");
        }
    }

    public void LoadReplayServer()
    {
        if (NetworkMain.IsClient)
        {
            NetworkMain.instance.CallCmdLoadReplayServer();
        }
        else
        {
            MenuMaster.instance.LoadView("Replay");
        }
    }

    public void ReplayBackServer()
    {
        if (NetworkMain.IsClient)
        {
            NetworkMain.instance.CallCmdReplayBackServer();
        }
        else
        {
            // The replay actions do nothing when the active menu view is not a MenuViewReplay.
            MenuViewReplay MVR = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
            if (MVR != null) MVR.Back();
        }
    }

    public void ReplayRestartServer()
    {
        if (NetworkMain.IsClient)
        {
            NetworkMain.instance.CallCmdReplayRestartServer();
        }
        else
        {
            MenuViewReplay MVR = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
            if (MVR != null) MVR.Restart();
        }
    }

    public void ReplayPlayPauseServer()
    {
        if (NetworkMain.IsClient)
        {
            NetworkMain.instance.CallCmdReplayPlayPauseServer();
        }
        else
        {
            MenuViewReplay MVR = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
            if (MVR != null) MVR.PlayPause();
        }
    }

    public void ReplayViewServer()
    {
        if (NetworkMain.IsClient)
        {
            NetworkMain.instance.CallCmdReplayViewServer();
        }
        else
        {
            MenuViewReplay MVR = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
            if (MVR != null) MVR.View();
        }
    }
}
