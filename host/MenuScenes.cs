// The start chain and the menu: "config" (RemoteConfig with the privacy text), "intro" and "menu" with every view.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// This is the name of the start scene, and it is registered to Config below.
        /// </summary>
        public const string First = "config";
        /// <summary>
        /// It is set once in RegisterMenus and read when the config scene is built.
        /// </summary>
        static string configUrl;

        /// <summary>
        /// Normalises ConfigUrl into a prefix. Null gives an empty string. A value containing "://"
        /// is kept as given. Anything else is made into an absolute path and then a file URI.
        /// Trailing slashes are trimmed in both cases, so "cfg/" becomes the file URI of the full
        /// path of cfg.
        /// </summary>
        static void RegisterMenus(Options options)
        {
            // A plain path is a folder on this machine; no option points at nothing, so the download fails at once.
            configUrl = options.ConfigUrl == null ? string.Empty
                : options.ConfigUrl.Contains("://") ? options.ConfigUrl.TrimEnd('/') : new Uri(Path.GetFullPath(options.ConfigUrl)).AbsoluteUri.TrimEnd('/');
            SceneManager.RegisterScene(First, Config);
            SceneManager.RegisterScene("intro", () => { Add<Intro>(Obj("Intro")); Popup(); });
            SceneManager.RegisterScene("menu", Menu);
            // This resource builds the same three managers that GameScene creates when no
            // "Manager" object exists.
            Resources.Register("Menu/Manager", () => EngineHost.BuildAsset(() =>
            {
                GameObject go = Obj("Manager");
                Add<Manager>(go); Add<InputManager>(go); Add<StateManager>(go);
                return go;
            }));
            RegisterServices(options); // host/ServiceScenes.cs
            RegisterRemote(); // host/RemoteScenes.cs
        }

        /// <summary>
        /// Builds the privacy screen. RemoteConfig receives the URL prefix plus the text, Next
        /// button and logo objects; an ActivityIndicator is built beside them.
        /// </summary>
        static void Config()
        {
            GameObject ui = Obj("UI");
            GameObject text = Obj("PrivacyText", ui.transform);
            Add<UILabel>(text);
            GameObject next = Obj("Next", ui.transform);
            GameObject logo = Obj("Logo", ui.transform);
            Add<UITexture>(logo);
            RemoteConfig rc = Add<RemoteConfig>(Obj("RemoteConfig"), r =>
            {
                r.ConfigUrlPrefix = configUrl;
                r.goPrivacyText = text; r.goNextButton = next; r.goLogo = logo;
            });
            // Next's click calls rc.AcceptPrivacy; the UIButton is added to the same object
            // RemoteConfig already holds as goNextButton.
            Add<UIButton>(next).onClick.Add(new EventDelegate(rc.AcceptPrivacy));

            GameObject indicator = Obj("ActivityIndicator", ui.transform);
            GameObject panel = Obj("Panel", indicator.transform);
            GameObject background = Obj("Background", panel.transform);
            GameObject loading = Obj("Loading", panel.transform);
            Add<ActivityIndicator>(indicator, a =>
            {
                // Set is given each member name with its value: the three indicator objects and a
                // speed of 180.
                Set(a, "m_panel", panel); Set(a, "m_background", background); Set(a, "m_loading", loading); Set(a, "m_speed", 180f);
            });
        }

        // -- menu scene helpers: a view under the menu root (inactive until loaded), its buttons, labels and sliders.
        static T View<T>(Transform root, string name, Action<T, Transform> build = null) where T : MenuView
        {
            // The object is deactivated before the view component is added, so the view is not
            // enabled while it is being built. A null build adds a bare view.
            GameObject go = Obj(name, root);
            go.SetActive(false);
            return Add<T>(go, v => build?.Invoke(v, go.transform));
        }
        /// <summary>
        /// In this overload the parent comes first, any number of callbacks are added in order, and
        /// the object is returned. With no calls the button has no handler, and no collider is
        /// added.
        /// </summary>
        static GameObject Button(Transform parent, string name, params Action[] calls)
        {
            GameObject go = Obj(name, parent);
            UIButton b = Add<UIButton>(go);
            foreach (Action call in calls) b.onClick.Add(new EventDelegate(call));
            return go;
        }
        /// <summary>
        /// The text defaults to empty.
        /// </summary>
        static UILabel Label(Transform parent, string name, string text = "")
        {
            return Add<UILabel>(Obj(name, parent), l => l.text = text);
        }
        static UILabelWriter Writer(Transform parent, string name)
        {
            GameObject go = Obj(name, parent);
            Add<UILabel>(go);
            return Add<UILabelWriter>(go);
        }
        /// <summary>
        /// steps goes straight into numberOfSteps: the meteo Mode slider uses 2, and every other
        /// slider here uses 0. onChange is optional.
        /// </summary>
        static UISlider Slider(Transform parent, string name, int steps, Action onChange = null)
        {
            return Add<UISlider>(Obj(name, parent), s =>
            {
                s.numberOfSteps = steps;
                if (onChange != null) s.onChange.Add(new EventDelegate(onChange));
            });
        }
        // A value label under a button or slider, for a setting.
        static UILabel Row(Transform parent, string name, Action call) { return Label(Button(parent, name, call).transform, "Value"); }

        /// <summary>
        /// Builds the whole menu scene in order: placeholder aircraft models, music, the 3D roots,
        /// the menu root with its cross-fade, each view, the loading panel, and finally
        /// MenuMasterMenu holding every view.
        /// </summary>
        static void Menu()
        {
            foreach (AircraftItem a in Master.Aircrafts)
            {
                string id = a.ID;
                // A placeholder with an empty mesh is registered only when loading the path
                // returns null, so an id that already resolves is left alone.
                if (Resources.Load("Aircrafts/" + id + "/AircraftMenu") == null)
                    Resources.Register("Aircrafts/" + id + "/AircraftMenu", () => EngineHost.BuildAsset(() =>
                    {
                        GameObject model = Obj(id);
                        Add<MeshFilter>(model, f => f.sharedMesh = new Mesh());
                        Add<MeshRenderer>(model);
                        return model;
                    }));
            }

            GameObject music = Obj("MenuMusic");
            Add<AudioSource>(music);
            // MenuMusic gets three named clips of 20, 90 and 60 seconds.
            Add<MenuMusic>(music, m => m.Clips = new[] { new AudioClip { name = "Intro", length = 20f }, new AudioClip { name = "Menu", length = 90f }, new AudioClip { name = "Briefing", length = 60f } });

            // 3D roots shown with their views.
            GameObject homeScene = Obj("HomeScene");
            Add<Light>(Obj("Sun", homeScene.transform));
            GameObject aircraftsScene = Obj("AircraftsScene");
            foreach (AircraftItem a in Master.Aircrafts)
            {
                GameObject item = Obj(a.ID, aircraftsScene.transform);
                Add<AircraftMenu>(item, m => { m.AircraftID = a.ID; m.Container = Obj("Container", item.transform).transform; });
            }
            GameObject hangarScene = Obj("HangarScene");
            Add<AircraftHome>(hangarScene, h => h.Container = Obj("Container", hangarScene.transform).transform);
            // The three 3D roots start inactive; views hold them through Main.
            foreach (GameObject main in new[] { homeScene, aircraftsScene, hangarScene }) main.SetActive(false);

            GameObject menu = Obj("Menu");
            Transform root = menu.transform;
            Add<UIPanel>(menu);
            GameObject fade = Obj("CrossFade", root);
            // The cross-fade sprite starts fully transparent.
            Add<UISprite>(fade, s => s.alpha = 0);
            MenuCrossFade crossFade = Add<MenuCrossFade>(fade);

            MenuView tutorial = View<MenuViewTutorialStart>(root, "TutorialStart", (v, t) => { Button(t, "Play", v.Play); Button(t, "Skip", v.Back); });

            MenuView home = View<MenuViewHome>(root, "Home", (v, t) =>
            {
                v.Main = homeScene;
                v.AircraftTitle = Writer(t, "LblAircraft"); v.AircraftDescription = Writer(t, "LblDetails");
                v.ScenarioText = Writer(t, "LblScenario"); v.MeteoText = Writer(t, "LblMeteo");
                v.AvailableAircraftsText = Label(t, "LblOwned");
                Button(t, "Aircraft", v.Aircraft); Button(t, "Aircrafts", v.Aircrafts); Button(t, "Scenarios", v.Scenarios);
                Button(t, "Meteo", v.Meteo); Button(t, "Missions", v.Missions); Button(t, "Competition", v.Competition);
                Button(t, "More", v.More); Button(t, "Profile", v.Profile); Button(t, "Settings", v.Settings);
                // The Exit button is kept on the view as BtnExit.
                v.BtnExit = Button(t, "Exit", v.Exit);
            });

            MenuView aircrafts = View<MenuViewAircrafts>(root, "Aircrafts", (v, t) =>
            {
                v.Main = aircraftsScene;
                GameObject list = Obj("List", t);
                // m exists only after Add returns, which is why the Next and Previous buttons are
                // built after it.
                AircraftListManager m = Add<AircraftListManager>(list, l =>
                {
                    l.LblAircraft = Label(list.transform, "LblAircraft"); l.LblDetails = Label(list.transform, "LblDetails");
                    l.Locked = Label(list.transform, "Locked", "LOCKED").gameObject;
                });
                Button(t, "Next", m.Next); Button(t, "Previous", m.Previous);
                Button(t, "Select", v.Select); Button(t, "Hangar", v.HangarClick); Button(t, "Back", v.Back);
            });

            // The hangar uses the base MenuView with only a Back button.
            MenuView hangar = View<MenuView>(root, "Hangar", (v, t) => { v.Main = hangarScene; Button(t, "Back", v.Back); });

            MenuView scenarios = View<MenuViewScenarios>(root, "Scenarios", (v, t) =>
            {
                GameObject list = Obj("List", t);
                v.scenarioListManager = Add<ScenarioListManager>(list, l =>
                {
                    l.LblScenario = Label(list.transform, "LblScenario");
                    l.Locked = Label(list.transform, "Locked", "LOCKED").gameObject;
                });
                // These calls read v.scenarioListManager, which was assigned just above in the
                // same callback.
                Button(t, "Next", v.scenarioListManager.Next); Button(t, "Previous", v.scenarioListManager.Previous);
                Button(t, "Select", v.Select); Button(t, "Back", v.Back);
            });

            MenuView meteo = View<MenuViewMeteo>(root, "Meteo", (v, t) =>
            {
                // Mode has 2 steps; the value sliders below use 0, and Wind has no change
                // callback.
                v.SldMode = Slider(t, "Mode", 2, v.Mode);
                GameObject values = Obj("Values", t);
                v.PanelOff = Add<UIPanel>(values);
                v.SldTime = Slider(values.transform, "Time", 0, v.MeteoTime);
                v.SldClouds = Slider(values.transform, "Clouds", 0, v.MeteoClouds);
                v.SldType = Slider(values.transform, "Type", 0, v.MeteoType);
                v.SldWind = Slider(values.transform, "Wind", 0);
                v.LblMeteoTime = Label(values.transform, "LblTime"); v.LblMeteoClouds = Label(values.transform, "LblClouds"); v.LblMeteoType = Label(values.transform, "LblType");
                // Save calls v.Home.
                Button(t, "Save", v.Home);
            });

            MenuView missions = View<MenuViewMissions>(root, "Missions", (v, t) =>
            {
                v.ScenarioTitle = Writer(t, "LblScenario");
                Transform images = Obj("Images", t).transform;
                // One image object is created per scenario, named by its ID, in the order of
                // Master.Scenarios.
                v.ScenarioImages = Master.Scenarios.Select(s => Obj(s.ID, images)).ToArray();
                GameObject list = Obj("List", t);
                MissionListManager m = Add<MissionListManager>(list, l => { l.LblMission = Label(list.transform, "LblMission"); l.LblDescription = Label(list.transform, "LblDescription"); });
                Button(t, "Next", m.Next); Button(t, "Previous", m.Previous);
                Button(t, "Play", v.Play); v.BtnPlan = Button(t, "Plan", v.Plan); Button(t, "Back", v.Back);
            });

            // The start panel sits outside the views: Loading hides the active view (the empty "Loading") under it.
            GameObject loadingPanel = Obj("LoadingPanel", root);
            // The start panel fades with inverse on and autoStart off, over 0.3 seconds.
            GameObject startPanel = Obj("StartPanel", loadingPanel.transform);
            Add<UIPanel>(startPanel);
            Add<PanelSimpleFade>(startPanel, f => { f.inverse = true; f.autoStart = false; f.timeToFade = 0.3f; });
            // Loading gets the start panel manager and a "LOADING" label that starts hidden.
            Loading loading = Add<Loading>(loadingPanel, l =>
            {
                l.startPanelManager = Add<StartPanelManager>(startPanel, s => { s.Title = Label(startPanel.transform, "LblTitle"); s.Description = Writer(startPanel.transform, "LblDescription"); });
                l.LoadingText = Label(loadingPanel.transform, "LoadingText", "LOADING");
                l.LoadingText.gameObject.SetActive(false);
            });
            // The view is built after Loading because it stores that component. The Back button
            // comes after the view because it calls loadingView.Back.
            MenuViewLoading loadingView = View<MenuViewLoading>(root, "Loading", (v, t) => v.Loading = loading);
            loading.startButton = Button(startPanel.transform, "Play", loading.Play).GetComponent<UIButton>();
            Button(startPanel.transform, "Continue", loading.Continue);
            loading.backButton = Button(startPanel.transform, "Back", loadingView.Back).GetComponent<UIButton>();
            // The Play button is the first control to get focus.
            loading.FirstControlFocus = loading.startButton.gameObject;

            MenuView store = View<MenuViewStore>(root, "Store", (v, t) =>
            {
                v.LblProduct = Label(t, "LblProduct");
                Button(t, "Buy", v.Buy); Button(t, "Restore", v.Restore); Button(t, "Next", v.Next); Button(t, "Back", v.Back);
            });

            MenuView moregames = View<MenuView>(root, "Moregames", (v, t) => Button(t, "Back", v.Back));

            MenuView profile = View<MenuViewProfile>(root, "Profile", (v, t) =>
            {
                GameObject panel = Obj("Profile", t);
                Transform p = panel.transform;
                v.InpPilot = Add<UIInput>(Obj("Pilot", p));
                v.LabelResult = Label(p, "LblStats");
                v.Label1 = Label(p, "LblIslands"); v.Label1b = Label(p, "LblIslandsRecords");
                v.Label2 = Label(p, "LblCanyon"); v.Label2b = Label(p, "LblCanyonRecords");
                // Eight medal sprites, Medal1 to Medal8, are created and mapped in order to Medal1
                // to Medal8 on the view.
                UISprite[] medals = Enumerable.Range(1, 8).Select(i => Add<UISprite>(Obj("Medal" + i, p))).ToArray();
                v.Medal1 = medals[0]; v.Medal2 = medals[1]; v.Medal3 = medals[2]; v.Medal4 = medals[3];
                v.Medal5 = medals[4]; v.Medal6 = medals[5]; v.Medal7 = medals[6]; v.Medal8 = medals[7];
                GameObject leaderboards = Obj("Leaderboards", t), achievements = Obj("Achievements", t);
                Button(leaderboards.transform, "Show", v.Leaderboards);
                Button(achievements.transform, "Show", v.Achievements);
                // Panels are ordered profile, leaderboards, achievements.
                v.Panels = new System.Collections.Generic.List<GameObject> { panel, leaderboards, achievements };
                // The profile view has its own transparent cross-fade, separate from the menu's.
                GameObject fadeP = Obj("CrossFade", t);
                Add<UISprite>(fadeP, s => s.alpha = 0);
                v.CrossFade = Add<MenuCrossFade>(fadeP);
                Button(t, "PanelProfile", v.PanelProfile); Button(t, "PanelLeaderboards", v.PanelLeaderboards);
                Button(t, "PanelAchievements", v.PanelAchievements); Button(t, "Back", v.Back);
            });

            MenuView settings = View<MenuViewSettings>(root, "Settings", (v, t) =>
            {
                // Row builds a button that calls the setting's method and returns the "Value"
                // label under it.
                v.LblSound = Row(t, "Sound", v.Sound); v.LblMusic = Row(t, "Music", v.Music);
                v.SldMusicVolume = Slider(t, "MusicVolume", 0, v.MusicVolume); v.LblMusicVolume = Label(v.SldMusicVolume.transform, "Value");
                v.SldSensitivity = Slider(t, "Sensitivity", 0, v.Sensitivity); v.LblSensitivity = Label(v.SldSensitivity.transform, "Value");
                v.LblCamera = Row(t, "CameraView", v.CameraView);
                v.LblControlFull = Row(t, "ControlFull", v.ControlFull); v.LblControlSimulation = Row(t, "ControlSimulation", v.ControlSimulation);
                v.LblRadio = Row(t, "Radio", v.Radio); v.LblTutorial = Row(t, "Tutorial", v.Tutorial);
                Button(t, "Keys", v.Keys); Button(t, "Reset", v.Reset); Button(t, "Back", v.Back);
            });

            MenuView keys = View<MenuViewKeys>(root, "Keys", (v, t) =>
            {
                // Each of the nine action rows gets a binding whose Action is "Key" plus the name,
                // such as "KeyThrottleUp". Clicking the row calls Listen.
                foreach (string action in new[] { "ThrottleUp", "ThrottleDown", "FlapsUp", "FlapsDown", "Gear", "Brake", "Radar", "Wings", "Vertical" })
                {
                    GameObject row = Obj(action, t);
                    MenuKeyBinding b = Add<MenuKeyBinding>(row, k => { k.Action = "Key" + action; k.LblKey = Label(row.transform, "Value"); });
                    Add<UIButton>(row).onClick.Add(new EventDelegate(b.Listen));
                }
                // Back here calls Home.
                Button(t, "Back", v.Home);
            });

            MenuView reset = View<MenuViewReset>(root, "Reset", (v, t) => { Button(t, "Reset", v.Reset); Button(t, "Back", v.Back); });
            MenuView exit = View<MenuViewExit>(root, "Exit", (v, t) => { Button(t, "Exit", v.Exit); Button(t, "Back", v.Back); });
            MenuView career = View<MenuViewCareer>(root, "Career", (v, t) => { Button(t, "Meteo", v.Meteo); Button(t, "Back", v.Home); });

            // StartView is the name "Home". WorldView(root) is built while this array is filled
            // and is placed last.
            Add<MenuMasterMenu>(menu, m =>
            {
                m.StartView = "Home";
                m.CrossFade = crossFade;
                m.Views = new[] { tutorial, home, aircrafts, hangar, scenarios, meteo, missions, loadingView, store, moregames, profile, settings, keys, reset, exit, career, WorldView(root) };
            });
            // The remote menu is added after every view exists, and it receives the settings view.
            RemoteMenu(root, settings); // host/RemoteScenes.cs
        }
    }
}
