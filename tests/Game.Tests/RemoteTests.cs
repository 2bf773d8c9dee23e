// Remote mode: this test process is the game (server); a second host process, typed into as a user would, is the controller.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts its own controller process. The static flags on NetworkMain and Master live on
/// between tests in this process, so they are reset before connecting and again in Dispose.
/// </summary>
public class RemoteTests : Fresh, IDisposable
{
    // The controller: Host.dll with its own preferences, commands on stdin; "sync" (an unknown command) marks the end of a reply.
    sealed class Device : IDisposable
    {
        /// <summary>
        /// The running controller. Its standard output is read line by line in the background into
        /// lines, and Type writes its commands to standard input.
        /// </summary>
        readonly Process p;
        /// <summary>
        /// Filled by the OutputDataReceived handler on a background thread and drained by Type.
        /// TryTake with a time-out lets Type wait for the next line without polling.
        /// </summary>
        readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        /// <summary>
        /// A fresh temporary file for each Device, so one controller's preferences never carry into
        /// another. Dispose deletes it once the process has ended.
        /// </summary>
        readonly string prefs = Path.Combine(Path.GetTempPath(), "game-tests-remote-" + Guid.NewGuid().ToString("N") + ".txt");

        public Device()
        {
            // Redirecting both streams needs UseShellExecute set to false.
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
            // ArgumentList quotes each argument on its own, so a base directory or temp path that
            // contains spaces still reaches the host whole.
            foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--prefs", prefs }) psi.ArgumentList.Add(a);
            p = Process.Start(psi);
            // The handler is attached before BeginOutputReadLine, so no early line is lost. A null
            // Data marks the end of the stream and is skipped.
            p.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            p.BeginOutputReadLine();
        }

        public string Type(params string[] commands)
        {
            // "sync" goes last. The host answers it with "unknown command: sync", and because
            // replies come in order, that line proves every earlier command has been handled.
            foreach (string c in commands.Append("sync")) p.StandardInput.WriteLine(c);
            p.StandardInput.Flush();
            var output = new System.Text.StringBuilder();
            // The 30 s limit applies to each line, not to the whole reply. A silent host ends the
            // loop, and the TimeoutException carries whatever was collected.
            while (lines.TryTake(out string line, 30000))
            {
                // The end marker itself is not part of the returned text.
                if (line.StartsWith("unknown command: sync")) return output.ToString();
                // A "bad command" reply fails the test at once, so a mistyped command cannot pass
                // unnoticed.
                Assert.DoesNotContain("bad command", line);
                output.AppendLine(line);
            }
            throw new TimeoutException("the controller did not answer: " + output);
        }

        public void Dispose()
        {
            // Asks the host to quit, then closes its input. The IOException is caught because the
            // pipe can break if the host exits between the HasExited check and the write.
            try { if (!p.HasExited) { p.StandardInput.WriteLine("quit"); p.StandardInput.Close(); } } catch (IOException) { }
            // Allows up to 10 s for a clean exit, then kills the host and its child processes.
            if (!p.WaitForExit(10000)) p.Kill(true);
            p.Dispose();
            // Runs only after the process has ended, so the host no longer holds the file.
            File.Delete(prefs);
        }
    }

    /// <summary>
    /// Set by Connect. It stays null in tests that never connect, which is why Dispose uses ?.
    /// </summary>
    Device controller;

    // Runs both devices a tenth of a second at a time until the condition holds (on this side, and on the controller's show).
    string Until(Func<string, bool> done, int steps = 150)
    {
        // Keeps the controller's last screen so the time-out message can show it.
        string shown = "";
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // The loop ends only once both limits are passed: at least 150 steps and at least 20 s of
        // wall-clock time. If steps run fast, it keeps going past 150 until 20 s have elapsed.
        for (int i = 0; i < steps || clock.Elapsed.TotalSeconds < 20; i++)
        {
            // The game steps 0.1 s first, then the controller steps 0.1 s and shows its screen, so
            // the two advance in lockstep and each sees the other's last messages.
            Type("seconds 0.1");
            shown = controller.Type("seconds 0.1", "show");
            // The predicate receives the controller's screen and may also test this process's
            // statics.
            if (done(shown)) return shown;
            // A little real time between steps for the socket traffic.
            Thread.Sleep(5);
        }
        throw new Xunit.Sdk.XunitException("timed out; game: " + Type("show") + "controller: " + shown);
    }

    // Both programs started; the controller opens Settings/Remote and searches for `late` seconds, then the game opens Settings/Server.
    string Connect(int late = 0)
    {
        // Clears any server or client role, remote, replay or pause state left by an earlier test.
        NetworkMain.IsClient = NetworkMain.IsServer = false;
        Master.RemoteControlled = false; Master.Replay = false; Master.Paused = false;
        Master.ActiveMenu = string.Empty; Master.SelectedPlayBox = null; Master.Aircraft = "F18";
        // The controller process starts before this side's program.
        controller = new Device();
        StartProgram();
        // The steps both sides share: skip the tutorial, then open Settings, with half a second
        // between clicks so each view can open.
        string[] settings = { "seconds 3", "click TutorialStart/Skip", "seconds 0.5", "click Home/Settings", "seconds 0.5" };
        // The controller opens Remote and then idles for late seconds before this side opens
        // Server. With late 12, the server appears only after the controller has searched for 12
        // s.
        controller.Type(settings.Append("click Settings/Remote").Append("seconds " + late).ToArray());
        // Runs only after the controller's Type has returned, which keeps the order the late case
        // depends on.
        Type(settings.Append("click Settings/Server").ToArray());
        // Connected once the controller shows Home and this side has become remote-controlled.
        Until(s => s.Contains("view: Home") && Master.RemoteControlled);
        return controller.Type("seconds 1.5", "show");   // the Remote view's own move to Home comes a second later
    }

    // The controller picks the first mission of its Missions list and presses Play on its start view.
    void Fly()
    {
        // Every flying test begins from a fresh connection.
        Connect();
        // The pauses between clicks let each view finish opening before the next click.
        controller.Type("click Home/Missions", "seconds 0.5", "click Missions/Play", "seconds 1", "click StartPanel/Play");
        // On the game side the level is loaded but not started, so it stays in INTRO.
        Until(s => s.Contains("view: StartRemote"));
        Assert.Equal(eGameState.INTRO, Master.GameState);
        controller.Type("tilt 0 0 -0.5", "frames 1", "click StartRemote/Play");   // the device held as it is flown; Play calibrates
        // Flying means this side is PLAYING and the controller shows its InGame view.
        Until(s => Master.GameState == eGameState.PLAYING && s.Contains("view: InGame"));
    }

    /// <summary>
    /// Because the class lists IDisposable again, this method, not the base class's, is the one
    /// called through the interface. It calls base.Dispose last.
    /// </summary>
    public new void Dispose()
    {
        // The controller is shut down before this side's sockets close.
        controller?.Dispose();
        EngineHost.Reset();   // closes this side's sockets
        NetworkMain.IsClient = NetworkMain.IsServer = false;
        Master.RemoteControlled = false; Master.Paused = false; Master.Replay = false;
        base.Dispose();
    }

    [Fact]
    public void The_server_shows_its_address_and_the_controller_joins_it()
    {
        string home = Connect();
        Assert.Contains("scene: menu", home);
        Assert.True(NetworkMain.IsServer);
        Assert.Equal("Server", MenuMaster.instance.ActiveMenuView.name);
        // Both programs run on this machine, so the server's help text shows the loopback address.
        Assert.Contains("label Menu/Server/Text: " + string.Format(Localization.Get("serverhelp"), "127.0.0.1"), Type("show"));
        Assert.Equal("127.0.0.1", RNetworkManager.instance.clientIP);
        // With a remote controller attached, ads are off on the game.
        Assert.False(Master.Ads);
    }

    [Fact]
    public void The_controller_keeps_searching_past_its_time_out_and_finds_a_late_server()
    {
        // Even after a 12 s head start, the controller still finds the server and reaches Home.
        Assert.Contains("view: Home", Connect(12));
    }

    [Fact]
    public void A_mission_picked_on_the_controller_starts_on_the_game_and_is_flown_from_its_controls()
    {
        Fly();
        // The chosen mission's scene is loaded on the game side.
        Assert.Equal("scene1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal("0101", Master.SelectedPlayBox.ID);
        Aircraft a = Level.ActiveLevel.ActiveAircraft;
        // Full throttle from the controller's slider.
        controller.Type("slider Throttle 1");
        // Waits until the game's aircraft has passed 90.
        Until(s => a.Velocita > 90);
        // A tilt of -0.6, against the -0.5 that Play calibrated as level, pitches up until the
        // aircraft is above 30.
        controller.Type("tilt 0 0 -0.6");
        Until(s => a.Altitude > 30);
        // Back to the calibrated tilt, then the gear toggle.
        controller.Type("tilt 0 0 -0.5", "click Gear/Checkmark");
        // Waits for the gear to be up and for the controller's readout to show a speed whose first
        // digit is 1.
        string shown = Until(s => a.LandingGearState == eGearState.UP && s.Contains("remote aircraft: speed: 1"));
        Assert.Equal(eAereoState.INVOLO, a.Stato);
        Assert.Contains("scene: remote", shown);
        // The altitude must start with a digit from 1 to 9, so a reading below 1.0 fails.
        Assert.Matches(@"remote aircraft: speed: \d+\.\d altitude: [1-9]\d*\.\d", shown);
    }

    [Fact]
    public void Pause_resume_restart_end_and_home_from_the_controller()
    {
        Fly();
        controller.Type("click InGame/Pause");
        // Paused means the pause flag is set, time is stopped and the controller shows
        // PauseRemote.
        Until(s => Master.Paused && Time.timeScale == 0 && s.Contains("view: PauseRemote"));
        float paused = Level.ActiveLevel.LevelTime;
        // A second of game time passes while paused, and the level clock must not move.
        Type("seconds 1");
        Assert.Equal(paused, Level.ActiveLevel.LevelTime);
        controller.Type("click PauseRemote/Resume");
        // After Resume the level clock has advanced by more than half a second.
        Until(s => Level.ActiveLevel.LevelTime > paused + 0.5f && s.Contains("view: InGame"));

        controller.Type("click InGame/Pause", "seconds 0.5", "click PauseRemote/Restart");
        // Restart takes the level back to INTRO with its clock at zero.
        Until(s => s.Contains("view: StartRemote") && Master.GameState == eGameState.INTRO && Level.ActiveLevel.LevelTime == 0);
        controller.Type("click StartRemote/Play");
        Until(s => Master.GameState == eGameState.PLAYING && s.Contains("view: InGame"));

        controller.Type("click InGame/Pause", "seconds 0.5", "click PauseRemote/Exit");
        // Exit ends the level: GAMEOVER here, EndRemote on the controller, End as this side's
        // view.
        Until(s => s.Contains("view: EndRemote") && Master.GameState == eGameState.GAMEOVER);
        Assert.Equal("End", MenuMaster.instance.ActiveMenuView.name);
        controller.Type("click EndRemote/Home");
        // ActiveMenuView can be null while the menu scene loads, hence ?.
        string shown = Until(s => s.Contains("view: Home") && MenuMaster.instance.ActiveMenuView?.name == "Server");
        Assert.Contains("scene: menu", shown);
    }

    [Fact]
    public void The_replay_is_opened_and_driven_from_the_controller()
    {
        Fly();
        // Two more seconds of flight give the replay something to show.
        Type("seconds 2");
        controller.Type("click InGame/Pause", "seconds 0.5", "click PauseRemote/Exit");
        Until(s => s.Contains("view: EndRemote"));
        controller.Type("click EndRemote/Replay");
        Until(s => s.Contains("view: ReplayRemote") && Master.Replay);
        Assert.Equal("Replay", MenuMaster.instance.ActiveMenuView.name);
        // PlayPause is checked only as a change of time scale from this value.
        float scale = Time.timeScale;
        controller.Type("click ReplayRemote/PlayPause");
        Until(s => Time.timeScale != scale);
        controller.Type("click ReplayRemote/Back");
        // Back leaves replay mode and returns both sides to the end views.
        Until(s => s.Contains("view: EndRemote") && !Master.Replay);
        Assert.Equal("End", MenuMaster.instance.ActiveMenuView.name);
    }

    [Fact]
    public void Disconnecting_either_side_returns_both_to_Settings()
    {
        Connect();
        // The controller goes back into Settings and then Remote.
        controller.Type("click Home/Settings", "seconds 0.5", "click Settings/Remote", "seconds 0.5");
        // Leaving Remote disconnects.
        controller.Type("click Remote/Back");
        string shown = Until(s => s.Contains("view: Settings") && MenuMaster.instance.ActiveMenuView?.name == "Settings" && !Master.RemoteControlled);
        // Once disconnected, the game is no longer a server.
        Assert.False(NetworkMain.IsServer);
        // The ads setting returns to its value from before the remote session.
        Assert.Equal(Master.OriginalAds, Master.Ads);

        // Connects again, this time so that the server side can leave.
        Type("click Settings/Server", "seconds 0.5");
        controller.Type("click Settings/Remote", "seconds 0.5");
        Until(s => s.Contains("view: Home") && Master.RemoteControlled);
        Type("click Server/Back", "seconds 0.5");
        // Server/Back on the game brings the controller back to Settings as well.
        Until(s => s.Contains("view: Settings") && s.Contains("scene: menu"));
        Assert.Equal("Settings", MenuMaster.instance.ActiveMenuView.name);
    }

    // Rules, in this process alone.

    [Fact]
    public void On_a_client_a_mission_opens_the_controller_scene_and_the_menu_stays_the_menu()
    {
        // No controller in this test; only this process runs.
        Master.ActiveMenu = string.Empty; Master.SelectedPlayBox = null;
        StartProgram();
        Type("seconds 3");
        new GameObject("NetworkMain").AddComponent<NetworkMain>();   // not on the network: its commands are only logged
        // Marks this process as a client without any connection.
        NetworkMain.IsClient = true;
        // Single throws unless exactly one box has ID 0101.
        Master.SelectedPlayBox = PlayBox.PlayBoxes.Single(b => b.ID == "0101");
        MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
        string shown = Type("seconds 1", "show");
        Assert.Contains("scene: remote", shown);
        Assert.Contains("view: LoadingRemote", shown);
        // Compared with == rather than Assert.Null so Unity's overloaded equality also counts a
        // destroyed level as null.
        Assert.True(Level.ActiveLevel == null);
        MenuMaster.PlaySceneLevel("menu");
        Assert.Contains("scene: menu", Type("seconds 1", "show"));
    }

    [Fact]
    public void Settings_sent_to_the_server_become_its_own_and_an_unknown_aircraft_is_the_F18()
    {
        NetworkMain net = new GameObject("NetworkMain").AddComponent<NetworkMain>();
        // The arguments set the aircraft, the weather engine, the control mode, then the four
        // weather values checked below.
        net.CmdSetSettings("F14", "real", "1", 0.25f, 0.5f, 1, 0.75f, string.Empty);
        Assert.Equal("F14", Master.Aircraft);
        Assert.Equal("real", Master.WeatherEngine);
        Assert.Equal("1", PlayerPrefs.GetString("ControlModeSimulation"));
        Assert.Equal(new[] { 0.25f, 0.5f, 1, 0.75f }, new[] { "weathertime", "weatherclouds", "weathertype", "weatherwind" }.Select(k => PlayerPrefs.GetFloat(k)));
        // An aircraft name it does not know, "XX", falls back to the F18.
        net.CmdSetSettings("XX", "settings", "0", 0.5f, 0.2f, 0, 0, string.Empty);
        Assert.Equal("F18", Master.Aircraft);
    }
}
