// The replay's scene objects: the chase group's replay controller, the aircraft camera, the replay cameras (components
// start disabled, Level_Replay enables the chosen one) and the Replay view's buttons.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void ReplayObjects(Level l, bool carrier)
        {
            Add<RotateAR2>(l.CameraGroup, r => r.enabled = false);
            Add<CameraGroupReplayController>(l.CameraGroup);
            Add<ShadowsQualityCamera>(l.MainCamera);
            GameObject aircraftCamera = Obj("AircraftCamera", l.MainCamera.transform);
            Add<Camera>(aircraftCamera);
            l.AircraftCamera = aircraftCamera;

            // The orbiting cinema camera comes first and is the Important one a replay opens with.
            GameObject holder = Obj("CinemaHolder");
            ReplayCam<ReplayCameraDynamic>("Cinema", new Vector3(0, 100, 0), Vector3.zero, c => { c.CameraHolder = holder.transform; c.Important = true; c.AlwaysInclude = true; });
            ReplayCam<ReplayCamera>("Tower", new Vector3(150, 30, 0), new Vector3(5, -90, 0));
            ReplayCam<ReplayCameraLookAt>("Runway", new Vector3(-60, 10, 1600), Vector3.zero);
            GameObject guide = Obj("GUICameraGuide");
            Add<GUIText>(Obj("Text", guide.transform), t => t.text = "REC");
            ReplayCam<ReplayCameraZoom>("Zoom", new Vector3(-200, 20, -1600), Vector3.zero);
            if (carrier)
                ReplayCam<ReplayCameraLookAt>("Deck", new Vector3(30, 40, 160), Vector3.zero).transform.SetParent(GameObject.Find("Carrier").transform, false);
            // Placed beside the aircraft once enabled; until then clear of the ground, so its line of sight is free.
            ReplayCam<ReplayCameraSide>("Side", new Vector3(0, 1000, 0), Vector3.zero, c => c.AlwaysInclude = true);
        }

        static T ReplayCam<T>(string name, Vector3 at, Vector3 angles, System.Action<T> set = null) where T : ReplayCamera
        {
            GameObject go = Obj("ReplayCamera" + name);
            go.transform.position = at;
            go.transform.eulerAngles = angles;
            return Add<T>(go, c => { c.ReplayCameraName = name; set?.Invoke(c); c.enabled = false; });
        }

        static void ReplayButtons(MenuViewReplay replay)
        {
            Button("Back", replay.transform, replay.Back);
            Button("Restart", replay.transform, replay.Restart);
            replay.PlayPauseTitle = Add<UILabel>(Obj("Title", Button("PlayPause", replay.transform, replay.PlayPause).transform));
            Button("View", replay.transform, replay.View);
        }
    }
}
