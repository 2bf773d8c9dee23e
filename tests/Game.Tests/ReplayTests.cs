// The replay after a level: the flight is recorded while playing and played back in view "Replay" through its buttons.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class ReplayTests : Fresh
{
    /// <summary>
    /// Read anew on each use because the active level changes when scenes load.
    /// </summary>
    Aircraft A { get { return Level.ActiveLevel.ActiveAircraft; } }
    /// <summary>
    /// The cast throws if the active level is not a Level_Replay.
    /// </summary>
    Level_Replay L { get { return (Level_Replay)Level.ActiveLevel; } }
    /// <summary>
    /// One aircraft position per frame flown, in order. OnTrack measures the replay against it.
    /// </summary>
    readonly List<Vector3> track = new List<Vector3>();

    // Flies box id (0115: in the air) for some seconds keeping the aircraft's positions, ends the level, opens the replay.
    string FlyAndReplay(float seconds, string id = "0115")
    {
        // Keeps the position of every frame while flying.
        Fly(seconds, id);
        // Ends the level as a crash.
        Level.ActiveLevel.GameOver("msg_crash");
        // Four seconds let the End view open.
        Assert.Contains("view: End", Type("seconds 4", "show"));
        return Type("click End/Replay", "seconds 0.5", "show");
    }

    void Fly(float seconds, string id)
    {
        // Starts the program under the WindowsPlayer platform.
        StartProgram("--platform", "WindowsPlayer");
        Type("seconds 3");
        Master.Aircraft = "F18";
        Master.SelectedPlayBox = PlayBox.PlayBoxes.Single(b => b.ID == id);
        MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
        Type("seconds 1", "click Start/Play");
        // 60 steps for each second asked. For 4 seconds that is 240 single frames, and each adds
        // one position to track.
        for (int i = 0; i < seconds * 60; i++) { Type("frames 1"); track.Add(A.transform.position); }
    }

    // How far the aircraft is from the recorded flight, and the index of the nearest point.
    (float, int) OnTrack()
    {
        // Sorts every index by its distance to the current position and takes the first. OrderBy
        // is stable, so on a tie the earliest point wins.
        int i = Enumerable.Range(0, track.Count).OrderBy(k => Vector3.Distance(track[k], A.transform.position)).First();
        return (Vector3.Distance(track[i], A.transform.position), i);
    }

    [Fact]
    public void The_replay_retraces_the_recorded_flight()
    {
        string shown = FlyAndReplay(4);
        Assert.Contains("view: Replay", shown);
        Assert.True(Master.Replay);
        // The aircraft's own component is off during playback, so only the replay moves it.
        Assert.False(A.enabled);
        // Two seconds into playback the aircraft must be within 0.5 of the recorded path.
        Type("seconds 2");
        var (off, at) = OnTrack();
        Assert.True(off < 0.5f, "off the track by " + off);
        Assert.InRange(at, 120, 175);   // about 2.5 s into the 4 s flight
        // The replayed aircraft is still flying.
        Assert.Equal(eAereoState.INVOLO, A.Stato);
    }

    [Fact]
    public void PlayPause_holds_the_replay_and_resumes_it()
    {
        FlyAndReplay(4);
        // PlayPause pauses playback, so after a further second neither the position nor the frame
        // index has changed.
        Type("click Replay/PlayPause", "seconds 0.1");
        Vector3 held = A.transform.position;
        int index = L.replayIndex;
        Type("seconds 1");
        Assert.Equal(held, A.transform.position);
        Assert.Equal(index, L.replayIndex);
        Type("click Replay/PlayPause", "seconds 1");
        // Playing again for a second advances more than 20 frames and stays on the recorded path.
        Assert.True(L.replayIndex > index + 20);
        Assert.True(OnTrack().Item1 < 0.5f);
    }

    [Fact]
    public void Restart_plays_from_the_beginning()
    {
        FlyAndReplay(4);
        Type("seconds 2");
        // Two seconds in, the nearest recorded point is past index 100.
        Assert.True(OnTrack().Item2 > 100);
        Type("click Replay/Restart", "frames 1");
        // One frame after Restart, playback is back within the first frames and at normal speed.
        Assert.True(L.replayIndex < 3);
        Assert.True(OnTrack().Item2 < 10);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void View_switches_through_the_cameras_in_range_and_back_to_follow()
    {
        Assert.Contains("CameraTitle: CINEMA", FlyAndReplay(3));   // the Important camera opens the replay
        // 8 km out only the cameras that are always included: the cinema and the side camera, then the follow view.
        Assert.Contains("CameraTitle: SIDE", Type("click Replay/View", "show"));
        // The side camera becomes the main camera's parent.
        Assert.Equal("ReplayCameraSide", Level.ActiveLevel.MainCamera.transform.parent.name);
        Assert.Contains("CameraTitle: FOLLOW", Type("click Replay/View", "show"));
        // The follow view puts the main camera back under CameraGroup.
        Assert.Equal(Level.ActiveLevel.CameraGroup.transform, Level.ActiveLevel.MainCamera.transform.parent);
        Assert.Contains("CameraTitle: CINEMA", Type("click Replay/View", "show"));
    }

    [Fact]
    public void At_the_end_the_replay_stays_stopped_at_its_start_until_PlayPause()
    {
        // A 2 s flight keeps the replay short enough to reach its end quickly.
        Assert.Contains("PlayPause/Title: PAUSE", FlyAndReplay(2));
        int frames = L.ReplayFrameCount;
        Type("seconds 1.2");
        // After 1.2 s, playback is within 20 frames of the end.
        Assert.True(L.replayIndex > frames - 20);
        string shown = Type("seconds 1", "show");
        Assert.Contains("PlayPause/Title: PLAY", shown);
        // A second later it has gone back to frame 0 and stopped time, and the button reads PLAY.
        Assert.Equal((0, 0f), (L.replayIndex, Time.timeScale));
        Assert.True(OnTrack().Item2 < 5);
        Assert.Contains("PlayPause/Title: PAUSE", Type("click Replay/PlayPause", "seconds 0.5", "show"));
        // Half a second of playing again moves it 5 to 25 frames on.
        Assert.InRange(L.replayIndex, 5, 25);
    }

    [Fact]
    public void Back_returns_to_the_end_view_and_the_level_stays_ended()
    {
        FlyAndReplay(2);
        Assert.False(BannerView.Visible);   // the end view's banner closes as the replay opens
        // Back reopens the end view with its Replay button and its banner.
        string shown = Type("click Replay/Back", "seconds 1", "show");
        Assert.True(BannerView.Visible);
        Assert.Contains("view: End", shown);
        Assert.Contains("End/Replay", shown);
        Assert.False(Master.Replay);
        // The level stays in GAMEOVER after leaving the replay.
        Assert.Equal(eGameState.GAMEOVER, Master.GameState);
        int frames = L.ReplayFrameCount;
        Type("seconds 1");
        Assert.Equal(frames, L.ReplayFrameCount);   // nothing more is recorded
    }

    [Fact]
    public void A_frame_is_taken_each_frame_span_and_at_most_2700_are_kept()
    {
        Fly(10, "0115");
        // For example, with a 0.02 s fixed step, 0.0334 / 0.02 = 1.67 rounds up to 2, so the span
        // is 0.04 s and 10 s of flight gives about 250 frames.
        float span = Mathf.Ceil(0.0334f / Time.fixedDeltaTime) * Time.fixedDeltaTime;   // the first fixed step past frameSpan
        int expected = Mathf.RoundToInt(L.LevelTime / span);
        // Allows one frame either way at the start or end of the count.
        Assert.InRange(L.ReplayFrameCount, expected - 1, expected + 1);
        // Fill the recording to 2695 frames: one more second adds 25 (one each 0.04 s), and the oldest 20 go.
        var frames = (List<ReplayFrame>)typeof(Level_Replay).GetField("replayFrames", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(L);
        // Empties it in place, so the level keeps the same list object.
        frames.RemoveRange(0, frames.Count);
        var old = Enumerable.Range(0, 2695).Select(k => new ReplayFrame()).ToList();
        frames.AddRange(old);
        Type("seconds 1");
        // 2695 + 25 = 2720 frames, above the 2700 cap, so the 20 oldest are dropped and old[20] is
        // now first.
        Assert.Equal(2700, L.ReplayFrameCount);
        Assert.Same(old[20], frames[0]);
        // The newest frame holds the aircraft's current position, within 10.
        Assert.True(Vector3.Distance(A.transform.position, frames[2699].ObjectFrames[A.gameObject].Position) < 10);
    }

    [Fact]
    public void Events_are_stored_with_the_next_frame_only_and_come_back_in_playback()
    {
        Fly(1, "0115");
        Carrier c = Level.ActiveLevel.ActiveCarrier.GetComponent<Carrier>();
        c.Launch0();
        // Two launches before a single recording are joined with ";" in call order.
        c.Launch2();
        ObjectFrame f = c.RecordReplayFrame();
        Assert.Equal("launch0;launch2", f.Events);
        // Recording clears the events, so the next frame has none.
        Assert.Equal("", c.RecordReplayFrame().Events);
        c.LaunchAudio2.Stop();
        Master.Replay = true;
        // Applying the frame in replay mode plays its launch2 event again, which starts the sound.
        c.SetReplayFrame(f);
        Assert.True(c.LaunchAudio2.isPlaying);
        Assert.Equal("", c.RecordReplayFrame().Events);   // playback records no events
        // Master.Replay is static, so it is cleared for later tests.
        Master.Replay = false;
    }

    [Fact]
    public void The_aircraft_is_set_back_to_every_recorded_field()
    {
        Fly(1, "0115");
        // Gives every recorded field a value other than its default.
        A.AsseH = 0.3f; A.AsseV = -0.2f; A.Potenza = 0.7f; A.AirBrake = 0.5f; A.Vertical = true; A.JATOPower = 0.4f;
        A.goHook.SetActive(false); A.goRefuel.SetActive(true); A.Agganciato = true; A.WingsAngle = 10; A.Flaps = 20;
        var f = (ObjectFrameAircraft)A.RecordReplayFrame();
        Type("seconds 1");
        // Scrambles each field, along with the gear and the aircraft's state, so that only
        // SetReplayFrame can restore them.
        A.AsseH = A.AsseV = A.Potenza = A.AirBrake = A.JATOPower = A.WingsAngle = A.Flaps = 0;
        A.Vertical = A.Agganciato = false; A.goHook.SetActive(true); A.goRefuel.SetActive(false); A.LandingGearState = eGearState.TOUP; A.Stato = eAereoState.ESPLOSO;
        A.SetReplayFrame(f);
        Assert.Equal(f.Position, A.transform.position);
        Assert.Equal((0.3f, -0.2f, 0.7f, 0.5f, 0.4f, 10f, 20f), (A.AsseH, A.AsseV, A.Potenza, A.AirBrake, A.JATOPower, A.WingsAngle, A.Flaps));
        Assert.Equal((true, true, false, true), (A.Vertical, A.Agganciato, A.goHook.activeSelf, A.goRefuel.activeSelf));
        // Setting the frame also puts the gear up, the state back to INVOLO and the altitude to
        // the recorded value.
        Assert.Equal((eGearState.UP, eAereoState.INVOLO, f.Altitude), (A.LandingGearState, A.Stato, A.Altitude));
    }

    [Fact]
    public void View_takes_a_camera_in_range_and_in_sight_only()
    {
        FlyAndReplay(3);
        // The tower camera is 3000 away from the aircraft.
        GameObject.Find("ReplayCameraTower").transform.position = A.transform.position + new Vector3(0, 0, 3000);
        var wall = new GameObject("Wall") { layer = 15 };
        // A collider 500 on each side, on layer 15, used to block the side camera's line of sight.
        wall.AddComponent<BoxCollider>().size = new Vector3(500, 500, 500);
        wall.transform.position = (A.transform.position + new Vector3(0, 1000, 0)) / 2;
        Assert.Contains("CameraTitle: TOWER", Type("click Replay/View", "show"));   // within 6000
        Assert.Contains("CameraTitle: FOLLOW", Type("click Replay/View", "show"));  // the side camera's sight is blocked
    }
}
