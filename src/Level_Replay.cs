/*
 * Base level that records and plays back the flight. During live play it samples every object in
 * ReplayObjectList about every frameSpan seconds into a buffer capped at 2700 frames. In replay
 * mode it steps through that buffer and pushes each stored frame back onto the objects. InitReplay
 * must run before playback: it picks the start frame, freezes time, and collects the replay
 * cameras used by SetReplayCamera and NextReplayCamera. StartReplay and PlayPauseReplay set
 * Time.timeScale to 1, and reaching the last frame rewinds to frame 0 and pauses again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_Replay : Level
{
    protected List<ReplayFrame> replayFrames = new List<ReplayFrame>();

    protected float replayTime;
    protected float lastReplayFrame;
    /// <summary>
    /// -2 means no camera has been chosen yet, and -1 means the follow view on MainCamera. Any
    /// other value indexes replayCameras.
    /// </summary>
    protected int replayCameraIndex = -2;
    /// <summary>
    /// Minimum spacing, in seconds, between two recorded frames and between two played frames.
    /// </summary>
    protected float frameSpan = 0.0334f;

    public int replayIndex;
    
    protected List<ReplayCamera> replayCameras;

    public int ReplayFrameCount
    {
        get
        {
            return replayFrames.Count;
        }
    }

    public ReplayCamera ActiveReplayCamera
    {
        get
        {
            // Returns null for the follow view. Otherwise it reads from the list that InitReplay
            // builds.
            if (replayCameraIndex == -1)
                return null;
            else
                return replayCameras[replayCameraIndex];
        }
    }

    #region Common

    /// <summary>
    /// Level time of the last recorded frame. Playback uses lastReplayFrame instead, so the two
    /// timers stay separate.
    /// </summary>
    protected float lastFrame = 0f;

    protected override void FixedUpdate()
    {
        if (Master.Replay)
        {

            // Inside FixedUpdate, Time.deltaTime is the fixed step, and with timeScale at 0 fixed
            // updates stop, so a paused replay holds its current frame.
            replayTime += Time.deltaTime;
            if (replayTime - lastReplayFrame > frameSpan)
            {
                lastReplayFrame = replayTime;

                foreach (GameObject gO in ReplayObjectList)
                {
                    // Objects absent from the stored frame, such as ones created after it was
                    // recorded, are skipped.
                    if (replayFrames[replayIndex].ObjectFrames.ContainsKey(gO))
                    {
                        gO.GetComponent<ReplayObject>().SetReplayFrame(replayFrames[replayIndex].ObjectFrames[gO]);
                    }
                }

                // At the last frame, playback rewinds through InitReplay(0), which also sets
                // timeScale to 0, and the replay menu's recording is stopped.
                if (replayIndex == replayFrames.Count - 1)
                {
                    InitReplay(0);
                    MenuViewReplay menuViewReplay = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
                    if (menuViewReplay != null)
                    {
                        menuViewReplay.RecStop();
                    }
                }
                else
                {
                    replayIndex++;
                }


                if (replayCameraIndex > -1)
                {
                    replayCameras[replayCameraIndex].AnimationStep();
                }
            }
        }

        else if (Master.GameState == eGameState.PLAYING)
        {
            // Base FixedUpdate is called only in this live-play branch, never during playback.
            if (levelTime - lastFrame > frameSpan)
            {
                lastFrame = levelTime;

                // Once the buffer holds 2700 frames, the oldest is dropped before each new one is
                // added, so only the latest frames are kept.
                if (replayFrames.Count == 2700)
                    replayFrames.RemoveAt(0);

                ReplayFrame replayFrame = new ReplayFrame();

                foreach (GameObject gO in ReplayObjectList)
                {
                    // Destroyed objects are left out of the frame, so playback finds no entry for
                    // them.
                    if (gO != null)
                    {
                        replayFrame.ObjectFrames.Add(gO, gO.GetComponent<ReplayObject>().RecordReplayFrame());
                    }
                }

                replayFrames.Add(replayFrame);
            }

            base.FixedUpdate();
        }
    }

    #endregion

    #region Replay routines

    public int GetReplayFramesCount()
    {
        return replayFrames.Count;
    }

    public override void InitReplay(int index)
    {
        // The index selects one of five equal segments of the buffer. Example: 2700 frames and
        // index 2 give frame 1080; index 0 gives frame 0.
        replayIndex = Mathf.FloorToInt((ReplayFrameCount / 5f) * index);
        GUIMessage.Stop();
        RW_WeatherSet.instance.InitReplay();
        // Replay starts paused; StartReplay or PlayPauseReplay resumes it.
        Time.timeScale = 0;
        if (replayFrames.Count == 0)
            return;

        ActiveAircraft.enabled = false;
        foreach (GameObject gO in ReplayObjectList)
        {
            if (replayFrames[replayIndex].ObjectFrames.ContainsKey(gO))
            {
                gO.GetComponent<ReplayObject>().InitReplay(replayFrames[replayIndex].ObjectFrames[gO]);
            }
        }

        replayCameras = new List<ReplayCamera>();
        foreach (UnityEngine.Object replayCamera in FindObjectsOfType(typeof(ReplayCamera)))
        {
            replayCameras.Add(replayCamera as ReplayCamera);
        }

        for (int i = 0; i < replayCameras.Count; i++)
        {
            // The first camera marked Important is picked only while the index is still -2. Once a
            // camera or the follow view has been chosen, later calls keep it.
            if (replayCameras[i].Important && replayCameraIndex == -2)
            {
                replayCameraIndex = i;
                break;
            }
        }

        // If no Important camera exists, the index stays -2, and SetReplayCamera treats any
        // negative value as the follow view.
        SetReplayCamera(replayCameraIndex);
        InputManager.ActiveInputManager.ResetView(true);

        // Both timers are set to replayIndex / 30 seconds, so frame 1080 starts at 36.
        lastReplayFrame = replayIndex / 30f;
        replayTime = replayIndex / 30f;
    }

    public override void StartReplay()
    {
        if (replayFrames.Count == 0)
            return;

        ActiveAircraft.ReplayPauseChanged(false);
        Time.timeScale = 1.0f;
    }

    public override void PlayPauseReplay()
    {
        if (replayFrames.Count == 0)
            return;

        if (Master.Replay)
        {
            if (Time.timeScale == 1)
            {
                Time.timeScale = 0;
                ActiveAircraft.ReplayPauseChanged(true);
            }
            else
            {
                if (!Master.Replay)
                    Level.ActiveLevel.InitReplay(0);

                Time.timeScale = 1;
                ActiveAircraft.ReplayPauseChanged(false);
            }
        }
    }

    public override void StopReplay()
    {
        if (replayFrames.Count == 0)
            return;

        if (Master.Replay)
        {
            Time.timeScale = 0;
            ActiveAircraft.ReplayPauseChanged(true);
        }
    }

    /// <summary>
    /// All replay cameras are disabled first, so at most one is active. A negative index brings
    /// MainCamera back under CameraGroup as the follow view, resets its local pose, field of view,
    /// clip plane and culling mask, hides AircraftCamera and shows "FOLLOW" in the replay menu.
    /// </summary>
    public override void SetReplayCamera(int Index)
    {
        foreach (ReplayCamera replayCamera in replayCameras)
        {
            replayCamera.enabled = false;
        }

        if (Index >= 0)
        {
            replayCameraIndex = Index;
            replayCameras[replayCameraIndex].enabled = true;
        }
        else
        {
            MainCamera.transform.parent = CameraGroup.transform;

            MainCamera.transform.localPosition = Vector3.zero;
            MainCamera.transform.localEulerAngles = Vector3.zero;
            MainCamera.GetComponent<Camera>().fieldOfView = 60;
            replayCameraIndex = -1;

            MainCamera.GetComponent<Camera>().nearClipPlane = 0.5f;
            MainCamera.GetComponent<Camera>().cullingMask = Manager.instance.MainCameraFullMask;
            AircraftCamera.SetActive(false);

            MenuViewReplay menuViewReplay = MenuMaster.instance.ActiveMenuView as MenuViewReplay;
            if (menuViewReplay != null)
            {
                menuViewReplay.CameraTitle.text = "FOLLOW";
            }
        }

        InputManager.ActiveInputManager.ResetView(true);
    }

    /// <summary>
    /// Searches forward from the camera after the current one and selects the first that qualifies,
    /// falling back to the follow view if none does. Starting from the follow view (-1), the search
    /// begins at camera 0, so repeated calls cycle through the cameras.
    /// </summary>
    public override void NextReplayCamera()
    {
        int raycastMask = (1 << 15 | 1 << 12 | 1 << 14 | 1 << 8);
        if (replayFrames.Count == 0)
            return;

        bool found = false;
        for (int i = replayCameraIndex + 1; i < replayCameras.Count; i++)
        {
            ReplayCamera actualCamera = replayCameras[i];
            Debug.Log(actualCamera.ReplayCameraName);
            // Candidates are those within 6000 units of the aircraft's position in the newest
            // recorded frame, plus any marked AlwaysInclude.
            float distance = Vector3.Distance(actualCamera.transform.position, replayFrames[replayFrames.Count - 1].ObjectFrames[ActiveAircraft.gameObject].Position);
            Debug.Log(distance);
            if (actualCamera != null && (distance < 6000f || actualCamera.AlwaysInclude))
            {
                distance = Vector3.Distance(actualCamera.transform.position, replayFrames[replayIndex].ObjectFrames[ActiveAircraft.gameObject].Position);
                Ray ray = new Ray(actualCamera.transform.position, replayFrames[replayIndex].ObjectFrames[ActiveAircraft.gameObject].Position - actualCamera.transform.position);
                RaycastHit hit;
                // Among candidates, a camera is taken if it is within 100 units of the aircraft at
                // the current replay frame, or if no collider on the mask layers lies between the
                // camera and the aircraft.
                if (distance < 100 || !Physics.Raycast(ray, out hit, distance, raycastMask))
                {
                    SetReplayCamera(i);
                    found = true;
                    break;
                }
            }           
        }
        if (!found)
        {
            SetReplayCamera(-1);
        }
    }

    public override void ResetReplay()
    {
        // Discards all recorded frames. Until new frames are recorded, the replay entry points
        // that check for an empty buffer return at once.
        replayFrames = new List<ReplayFrame>();
    }

    public override void ResetCameraCinema()
    {
        // Only dynamic replay cameras have anything to reset; other kinds are left alone.
        if (ActiveReplayCamera as ReplayCameraDynamic != null)
            (ActiveReplayCamera as ReplayCameraDynamic).Reset();
    }

    #endregion
}
