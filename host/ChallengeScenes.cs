// The objects the tutorials, challenges and the landing competition look up: start poses of their level prefabs,
// runway ends, the tanker "WR", the near-pass waypoint "WPT", the target cylinder and the flying frame, the cockpit
// gauges a step may point at, the view button and the views these levels open. Art is blank.
using System.Linq;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterChallenges()
        {
            Resources.Register("Scene/TargetCylinder", () => EngineHost.BuildAsset(() =>
            {
                GameObject go = Obj("TargetCylinder");
                GameObject drawing = Obj("Drawing", go.transform);
                Add<MeshRenderer>(drawing, r => r.materials = new[] { new Material((Shader)null), new Material((Shader)null) });
                Add<TargetAnimation>(go);
                return go;
            }));
            Resources.Register("Scene/FlyingRect", () => EngineHost.BuildAsset(() =>
            {
                GameObject go = Obj("FlyingRect");
                GameObject frame = Box("Frame", go.transform, Vector3.zero, new Vector3(300, 300, 40), true);
                frame.tag = "Trajectory";   // a trigger to fly through, which Collisione passes by
                Add<FlyingRect>(frame);
                Add<TargetTag>(Obj("Tag", frame.transform), t => t.Name = "RECT");
                return go;
            }));
        }

        // The gauges and buttons of the cockpit a tutorial step may point at, beside the controls.
        static void CockpitGauges(GameObject panel)
        {
            foreach (string name in new[] { "Radar", "RadarButton", "Help", "Time", "Speed", "Altitude" })
            {
                GameObject go = Obj(name, panel.transform);
                Add<UISprite>(go);
                Add<SingleControlManager>(go);
            }
            GameObject score = Obj("Score", panel.transform);
            Add<UILabel>(Obj("Label", score.transform));
            Add<GUI_Score_Label>(score);
        }

        // Per level prefab: its start pose and the scene objects it looks up.
        static void ChallengeObjects(Level l, PlayBox box)
        {
            foreach (string ident in new[] { "ARP1", "ARP2" })
            {
                GameObject arp = GameObject.Find(ident);
                if (arp == null) continue;
                Obj("runwaystart1", arp.transform).transform.localPosition = new Vector3(0, 0, -1500);
                Obj("runwaystart2", arp.transform).transform.localPosition = new Vector3(0, 0, 1500);
            }
            GameObject root = GameObject.Find("MenuMaster");
            MenuMaster mm = root.GetComponent<MenuMaster>();
            var inGame = (MenuViewInGame)mm.Views.First(v => v.name == "InGame");
            GameObject view = Obj("View", inGame.transform);
            Add<BoxCollider>(view);
            Add<UIButton>(view, b => b.onClick.Add(new EventDelegate(() => InputManager.ActiveInputManager.SetViewChanged())));
            inGame.BtnView = Add<SingleControlManager>(view);
            MenuView win = mm.Views.First(v => v.name == "Win");
            Button("Next", win.transform, () => Level.ActiveLevel.LoadNextLevel());
            MenuView winA = EndView("WinA", root.transform);
            winA.gameObject.SetActive(false);
            mm.Views = mm.Views.Append(winA).ToArray();

            switch (box.levelName)
            {
                case "Level_Tutorial1": case "Level_Tutorial2": case "Level_Tutorial3": Start(l, new Vector3(0, 1700, -9000)); break;
                case "Level_Tutorial4": Start(l, new Vector3(0, 600, -16000)); break;
                case "Level_Tutorial5": Start(l, new Vector3(-4000, 600, -8000)); break;
                case "Level_FastCarrierLanding": Start(l, new Vector3(-4000, 400, 2000)); break;
                case "Level_HitPoint": case "Level_ShortLanding": case "Level_SoftLanding": case "Level_Hangar": Start(l, new Vector3(0, 400, -9000)); break;
                case "Level_Transfert": ((Level_Transfert)l).Destination = "ARP2"; break;
                case "Level_FlyNear":
                    Start(l, new Vector3(0, 400, -9000));
                    l.TimeLimit = 120;
                    GameObject wpt = Obj("WPT");
                    wpt.transform.position = new Vector3(300, 400, 0);
                    Add<TargetTag>(wpt, t => t.Name = "WPT");
                    ((Level_FlyNear)l).targetWPT1 = wpt;
                    break;
                case "Level_RefuelChallenge":
                    // The tanker flies north at 120 m/s, 1500 m up, from RefuelPosition.
                    Start(l, new Vector3(0, 1500, -1500));
                    l.RefuelPosition = new Vector3(0, 1500, 0);
                    GameObject track = Obj("TankerPath");
                    foreach (var p in new[] { new Vector3(0, 1500, 0), new Vector3(0, 1500, 80000), new Vector3(-3000, 1500, 80000), new Vector3(-3000, 1500, 0) })
                        Obj("Point", track.transform).transform.position = p;
                    GameObject wr = Obj("WR");
                    Add<Rigidbody>(wr, r => r.useGravity = false);
                    Add<TrajectoryControllerSimple>(wr, t => { t.Trajectory = track.transform; t.RandomStart = false; t.TargetSpeed = 120; });
                    Add<TargetTag>(wr, t => { t.Name = "WR"; t.IsAirTarget = true; });
                    ((Level_RefuelChallenge)l).WR = wr;
                    break;
            }
        }
    }
}
