// Remote mode: the network manager in the menu scene (LAN discovery, NetworkMain spawned per connection), the views
// "Server" and "Remote" opened from Settings, and the controller scene a network client plays in (RemoteController).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        static GameObject networkMainPrefab;

        static void RegisterRemote() { SceneManager.RegisterScene(MenuMaster.RemoteScene, RemoteScene); }

        // The menu scene's network objects and the two views; the menu's MenuMaster is on root and not yet awake.
        static void RemoteMenu(Transform root, MenuView settings)
        {
            if (networkMainPrefab == null)
                networkMainPrefab = EngineHost.BuildAsset(() => { GameObject go = Obj("NetworkMain"); Add<NetworkMain>(go); return go; });
            GameObject net = Obj("RNetworkManager");
            Add<RNetworkManager>(net, m => m.playerPrefab = networkMainPrefab);
            Add<LANBroadcastService>(net);

            MenuView server = View<MenuViewServer>(root, "Server", (v, t) => { v.LblText = Label(t, "Text"); Button(t, "Back", v.Back); });
            MenuView remote = View<MenuViewRemote>(root, "Remote", (v, t) => { v.LblText = Label(t, "Text"); Button(t, "Back", v.Back); });
            Button(settings.transform, "Server", () => MenuMaster.instance.LoadView("Server"));
            Button(settings.transform, "Remote", () => MenuMaster.instance.LoadView("Remote"));
            MenuMaster menu = root.GetComponent<MenuMaster>();
            menu.Views = menu.Views.Concat(new[] { server, remote }).ToArray();
        }

        // The controller: RemoteController with the cockpit controls, and the remote views the server loads by RPC.
        static void RemoteScene()
        {
            GameObject controls = Controls(true);
            Add<ControlPanelManager>(controls, p =>
            {
                p.ControlsWings = Obj("ControlsWings", controls.transform);
                Button("WingsDown", p.ControlsWings.transform, () => InputManager.ActiveInputManager.AnimWingsDown());
                Button("WingsUp", p.ControlsWings.transform, () => InputManager.ActiveInputManager.AnimWingsUp());
                p.ControlsVertical = Obj("ControlsVertical", controls.transform);
                Button("Vertical", p.ControlsVertical.transform, () => InputManager.ActiveInputManager.SetVertical(!StateManager.ActiveStateManager.Vertical));
                p.ControlsWings.SetActive(false); p.ControlsVertical.SetActive(false);
            });
            Add<GUIFuel>(Obj("Fuel", controls.transform), f => Add<UILabel>(f.gameObject));
            Add<RemoteController>(Obj("RemoteController"), r => r.Controls = controls);

            GameObject root = Obj("MenuMaster");
            MenuCrossFade fade = Add<MenuCrossFade>(Obj("CrossFade", root.transform), f => f.Target = root);
            Action<string> load = name => MenuMaster.instance.LoadView(name);
            var loading = Add<MenuViewLoadingRemote>(Obj("LoadingRemote", root.transform));
            var start = Add<MenuViewStartRemote>(Obj("StartRemote", root.transform));
            Button("Play", start.transform, () => { start.StartLevel(); load("InGame"); });
            // In flight: the buttons around the controls.
            var inGame = Add<MenuView>(Obj("InGame", root.transform));
            Button("Pause", inGame.transform, () => { InputManager.ActiveInputManager.SetPaused(); load("PauseRemote"); });
            Button("View", inGame.transform, () => InputManager.ActiveInputManager.SetViewChanged());
            Button("Radar", inGame.transform, () => InputManager.ActiveInputManager.NextRadarTarget());
            Button("Launch", inGame.transform, () => InputManager.ActiveInputManager.SetLancio());
            MenuViewPauseRemote pause = PauseView("PauseRemote", root.transform);
            Button("Calibrate", pause.transform, () => { pause.Calibrate(); load("InGame"); });
            var end = Add<MenuViewEndRemote>(Obj("EndRemote", root.transform));
            Button("Home", end.transform, end.Home);
            Button("Restart", end.transform, end.Restart);
            Button("Replay", end.transform, end.Replay);
            var replay = Add<MenuViewReplayRemote>(Obj("ReplayRemote", root.transform));
            Button("Back", replay.transform, replay.Back);
            Button("Restart", replay.transform, replay.Restart);
            Button("PlayPause", replay.transform, replay.PlayPause);
            Button("View", replay.transform, replay.View);
            var views = new MenuView[] { loading, start, inGame, pause, end, replay };
            foreach (MenuView v in views) v.gameObject.SetActive(false);
            Add<MenuMaster>(root, m => { m.Views = views; m.CrossFade = fade; m.StartView = "LoadingRemote"; });
        }

        // The pause view of the controller and of a level scene: Resume, Restart, Exit (RNetworkManager.EndClient, run
        // on the game: the free-flight step is won, any other step is lost).
        static MenuViewPauseRemote PauseView(string name, Transform root)
        {
            var pause = Add<MenuViewPauseRemote>(Obj(name, root));
            pause.GoRestart = Button("Restart", pause.transform, pause.Restart);
            Button("Resume", pause.transform, () => { pause.Resume(); MenuMaster.instance.LoadView("InGame"); });
            Button("Exit", pause.transform, pause.Exit);
            return pause;
        }
    }
}
