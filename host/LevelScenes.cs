// The game scenes where a level is flown, and the aircraft prefabs.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        // Per aircraft of Master's catalogue that has a class: thrust (N), top speed (m/s), fuel burn (kg/s at full throttle).
        static readonly (string id, Type type, float power, float speed, float burn)[] aircraftPrefabs =
        {
            ("F18", typeof(Aircraft_F18), 196000, 300, 6), ("A6", typeof(Aircraft_A6), 82000, 290, 4), ("F14", typeof(Aircraft_F14), 250000, 330, 7),
            ("F4E", typeof(Aircraft_F4E), 160000, 310, 6), ("HAR", typeof(Aircraft_HAR), 105000, 240, 4), ("F35", typeof(Aircraft_F35), 191000, 290, 6),
            ("M29", typeof(Aircraft_M29), 160000, 320, 6), ("F16", typeof(Aircraft_F16), 127000, 310, 5), ("C2A", typeof(Aircraft_C2A), 70000, 160, 3),
            ("A7", typeof(Aircraft_A7), 64000, 290, 3), ("F22", typeof(Aircraft_F22), 310000, 330, 8), ("SU47", typeof(Aircraft_SU47), 280000, 320, 7),
            ("C130", typeof(Aircraft_C130), 130000, 160, 5), ("EF", typeof(Aircraft_EF), 180000, 320, 6), ("RAFALE", typeof(Aircraft_RAFALE), 150000, 310, 6),
            ("A10", typeof(Aircraft_A10), 80000, 200, 3),
        };

        /// <summary>
        /// Registers builders rather than building anything: each lambda runs only when its scene
        /// or resource is requested, so Master data such as SelectedPlayBox is read at that later
        /// moment. scene0 and scene1 both build the island with the carrier; scene2 has no carrier
        /// and adds the second island and airport.
        /// </summary>
        static void RegisterLevels(Options options)
        {
            SceneManager.RegisterScene("scene0", () => GameScene(true));
            SceneManager.RegisterScene("scene1", () => GameScene(true));
            // GameScene(false, true) means carrier off and canyon on, which adds ARP2 and its
            // island 30 km north along z.
            SceneManager.RegisterScene("scene2", () => GameScene(false, true));
            // The foreach variable is fresh for each iteration, so each closure keeps its own row;
            // for example "Aircrafts/F18/Aircraft" builds with 196000 N, 300 m/s and 6 kg/s when
            // it is first loaded.
            foreach (var p in aircraftPrefabs)
            {
                Resources.Register("Aircrafts/" + p.id + "/Aircraft", () => EngineHost.BuildAsset(() => AircraftPrefab(p.id, p.type, p.power, p.speed, p.burn)));
            }
            // One builder serves both control assets: the full panel has throttle, flaps and air
            // brake sliders, and the simple one has only the throttle.
            Resources.Register("Controls/ControlsFull", () => EngineHost.BuildAsset(() => Controls(true)));
            Resources.Register("Controls/ControlsSimple", () => EngineHost.BuildAsset(() => Controls(false)));
            RegisterWorld(); // host/WorldScenes.cs
            RegisterChallenges();
        }

        // A box collider: ground areas are on layer 15 (the altitude ray), "over_*" areas are triggers.
        static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, bool trigger = false, int layer = 0)
        {
            // The collider keeps its default zero centre, so position is the middle of the box; a
            // box at local y -1 with height 2 spans -2 to 0, putting its top face at the parent's
            // height.
            GameObject go = Obj(name, parent);
            go.transform.localPosition = position;
            go.layer = layer;
            Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = trigger; });
            return go;
        }

        // An airport: runway along +z on ground at height y, the takeoff tag at its south end facing north.
        static GameObject Airport(string ident, Vector3 at)
        {
            // The root's TargetTag carries the ident, so a level can find the airport by that
            // name; Level_FlyOver is pointed at "ARP1".
            GameObject arp = Obj(ident);
            arp.transform.position = at;
            Add<TargetTag>(arp, t => t.Name = ident);
            // The 3000 m runway is centred on the root and spans z -1500 to 1500 locally; its top
            // face lies exactly at the root's height, for example y 2 for ARP1.
            Box("Runway", arp.transform, new Vector3(0, -1, 0), new Vector3(60, 2, 3000), false, 15);
            // This trigger has the runway's footprint and fills the 20 m directly above the runway
            // surface, from 0 to 20 m.
            Box("over_runway", arp.transform, new Vector3(0, 10, 0), new Vector3(60, 20, 3000), true);
            Box("over_stradahangar", arp.transform, new Vector3(100, 10, 0), new Vector3(40, 20, 100), true);
            GameObject tag = Obj("TakeoffTag", arp.transform);
            // At z -1400 the tag is 100 m inside the runway's south end at -1500, and 1.7 m above
            // the surface.
            tag.transform.localPosition = new Vector3(0, 1.7f, -1400);
            Lights(arp.transform);
            return arp;
        }

        // Night lights: a group the weather set switches on at night, with one light (art is blank).
        static void Lights(Transform parent)
        {
            // The single Light is a child of the group, while LightsGroup sits on the group object
            // itself.
            GameObject group = Obj("Lights", parent);
            Add<Light>(Obj("Light", group.transform));
            Add<LightsGroup>(group);
        }

        /// <summary>
        /// Builds every object of a flown level into the current scene: managers, sky and weather,
        /// ground or carrier, cameras, GUI and menu views, and finally the Level subclass named by
        /// Master.SelectedPlayBox. The level is added last so that its camera and GUI fields can be
        /// filled right after AddComponent. canyon adds a second airport, and world swaps the
        /// island layout for WorldObjects.
        /// </summary>
        static void GameScene(bool carrier, bool canyon = false, bool world = false)
        {
            // The Manager object is looked up by name and MenuMusic through its static instance;
            // when one already exists it is reused, otherwise a new one is built here.
            if (GameObject.Find("Manager") == null)
            {
                GameObject manager = Obj("Manager");
                Add<Manager>(manager);
                Add<InputManager>(manager);
                Add<StateManager>(manager);
            }
            if (MenuMusic.instance == null)
            {
                GameObject music = Obj("MenuMusic");
                Add<AudioSource>(music);
                Add<MenuMusic>(music);
            }
            Add<Light>(Obj("Sun"), l => l.intensity = 0.8f);
            GameObject weather = Obj("WeatherSet");
            Add<TOD_Sky>(weather);
            // The events component gets three empty children for rain, snow and storm, and is kept
            // in a variable so the weather set can point at it on the next line.
            RW_WeatherEvents events = Add<RW_WeatherEvents>(weather, e => { e.Rain = Obj("Rain", weather.transform); e.Snow = Obj("Snow", weather.transform); e.Storm = Obj("Storm", weather.transform); });
            // w.sky is found with GetComponent on the same object, so TOD_Sky must be added before
            // this line.
            Add<RW_WeatherSet>(weather, w => { w.sky = weather.GetComponent<TOD_Sky>(); w.WeatherEvents = events; w.cloud = new Material((Shader)null); });
            Navigation();

            // The world: sea at height 0, an island at 2 m with the airport(s).
            GameObject ocean = Box("Ocean", null, new Vector3(0, -50, 0), new Vector3(200000, 100, 200000));
            if (!world) { // scene6 has the real-world terrain instead (WorldObjects)
            // The island box is centred at y -3 and is 10 m tall, so its top is at y 2. That
            // matches ARP1's root height, so the island surface and the runway top coincide.
            Box("Island", null, new Vector3(0, -3, 0), new Vector3(6000, 10, 8000), false, 15);
            Airport("ARP1", new Vector3(0, 2, 0));
            if (canyon)
            {
                // The canyon copy repeats the island and airport 30000 m further north, with the
                // same sizes and heights.
                Box("Island2", null, new Vector3(0, -3, 30000), new Vector3(6000, 10, 8000), false, 15);
                Airport("ARP2", new Vector3(0, 2, 30000));
            }
            // The road lies 1500 m east of ARP1, is 20 m wide and spans z -1000 to 1000. Its
            // takeoff tag at -900 is 100 m inside the south end, like the runway's.
            GameObject street = Obj("Street");
            street.transform.position = new Vector3(1500, 2, 0);
            Box("Road", street.transform, new Vector3(0, -1, 0), new Vector3(20, 2, 2000), false, 15);
            Box("over_street", street.transform, new Vector3(0, 10, 0), new Vector3(20, 20, 2000), true);
            Obj("TakeoffTag", street.transform).transform.localPosition = new Vector3(0, 1.7f, -900);
            }
            // The carrier does not depend on the world flag; only scene0 and scene1 pass carrier
            // true.
            if (carrier) Carrier();

            // Cameras: the chase group holding the main camera, the cockpit camera.
            GameObject cameraGroup = Obj("CameraGroup");
            // The chase offset is local to CameraGroup: the main camera is its child, 4 m up and
            // 20 m behind the group origin.
            Add<CameraSmooth>(cameraGroup);
            GameObject mainCamera = Obj("MainCamera", cameraGroup.transform);
            mainCamera.tag = "MainCamera";
            mainCamera.transform.localPosition = new Vector3(0, 4, -20);
            Add<Camera>(mainCamera);
            GameObject cockpitCamera = Obj("CockpitCamera");
            Add<Camera>(cockpitCamera);
            // The cockpit camera starts active only when Master.CameraView is non-zero; with 0,
            // only the chase camera is active.
            cockpitCamera.SetActive(Master.CameraView != 0);

            GameObject gui = Obj("Gui");
            GameObject message = Obj("GUIMessage", gui.transform);
            Add<AudioSource>(message);
            // The label, background and bar are children of the message object and are assigned
            // inside the configure callback.
            GUIMessage guiMessage = Add<GUIMessage>(message, m =>
            {
                m.Label = Add<UILabel>(Obj("Label", message.transform));
                m.Background = Add<UISprite>(Obj("Background", message.transform));
                m.Bar = Add<UISprite>(Obj("Bar", message.transform));
            });
            Add<AudioRadio>(Obj("AudioRadio", gui.transform));
            GameViews();
            Popup();
            // WorldObjects runs only for world scenes, which skipped the island, airport and
            // street above.
            if (world) WorldObjects();

            // levelName is used three ways: as the object name, as a type name looked up in the
            // assembly that defines Level, and as the key of the start-pose switch. It must name a
            // Level subclass in that assembly.
            PlayBox box = Master.SelectedPlayBox;
            GameObject level = Obj(box.levelName + "(Clone)");
            Type type = typeof(Level).Assembly.GetType(box.levelName);
            var l = (Level)level.AddComponent(type);
            l.MainCamera = mainCamera;
            l.CameraGroup = cameraGroup;
            l.CockpitCamera = cockpitCamera;
            // AircraftCamera gets the same main camera object as MainCamera.
            l.AircraftCamera = mainCamera;
            l.Gui = gui;
            l.GUIMessage = guiMessage;
            // ReplayObjects and Shadow are called only after the camera and GUI fields of the
            // level are set.
            ReplayObjects(l, carrier);
            l.Shadow = Shadow();
            // The level prefab's start pose: air starts at 130 m/s, 6 km out.
            switch (box.levelName)
            {
                // The carrier landing starts at the carrier's x of -4000, 400 m up and at z 0. The
                // carrier itself starts at z 8000, so the aircraft begins 8 km short of it.
                case "Level_CarrierLanding": Start(l, new Vector3(-4000, 400, 0)); break;
                // These levels start 9 km south of ARP1's centre, which is 7.5 km before the
                // runway's south end at z -1500.
                case "Level_AirportLanding": case "Level_FreeFlight": case "Level_LandingCompetition": Start(l, new Vector3(0, 400, -9000)); break;
                // Both final levels start 400 m above the world origin. Any level name not listed
                // gets no Start call and keeps its own start values.
                case "Level_AirportFinal": case "Level_CarrierFinal": Start(l, new Vector3(0, 400, 0)); break;
                // The cast requires that "Level_FlyOver" names the Level_FlyOver class; its target
                // is the airport tagged "ARP1".
                case "Level_FlyOver": Start(l, new Vector3(0, 400, -9000)); ((Level_FlyOver)l).TargetName = "ARP1"; break;
            }
            // Challenge objects are added last, after the level has its start pose.
            ChallengeObjects(l, box);
        }

        /// <summary>
        /// Every start uses StartSpeed 130 and StartPotenza 0.6; only the position changes between
        /// levels.
        /// </summary>
        static void Start(Level l, Vector3 at)
        {
            l.StartX = at.x; l.StartY = at.y; l.StartZ = at.z;
            l.StartSpeed = 130; l.StartPotenza = 0.6f;
        }

        // The carrier: moving hull with the deck at DeckHeight, four wires near the stern, two catapults, the taxi spot.
        static void Carrier()
        {
            // The four waypoints form a loop 400 m wide: north along x -4000 from z 6000 to 40000,
            // then back south along x -4400.
            GameObject path = Obj("CarrierPath");
            foreach (var p in new[] { new Vector3(-4000, 0, 6000), new Vector3(-4000, 0, 40000), new Vector3(-4400, 0, 40000), new Vector3(-4400, 0, 6000) })
                Obj("Point", path.transform).transform.position = p;
            GameObject carrier = Obj("Carrier");
            // The start point z 8000 lies on the first leg, and RandomStart is off, so every run
            // begins there.
            carrier.transform.position = new Vector3(-4000, 0, 8000);
            // Gravity is off, so the 100000 kg body does not fall from sea level while
            // TrajectoryControllerSimple drives it at TargetSpeed 15.
            Add<Rigidbody>(carrier, r => { r.useGravity = false; r.mass = 100000; });
            Add<TrajectoryControllerSimple>(carrier, t => { t.Trajectory = path.transform; t.RandomStart = false; t.TargetSpeed = 15; });
            Add<TargetTag>(carrier, t => t.Name = "CAR");
            Lights(carrier.transform);
            Obj("CAR", carrier.transform);   // tutorial 0's steps measure from it
            GameObject ship = Obj("CarrierShip", carrier.transform);
            // The ship has its own kinematic Rigidbody, so the deck and wire colliders below
            // attach to it rather than to the hull's moving body. All RollioBeccheggio angles are
            // zero.
            Add<Rigidbody>(ship, r => r.isKinematic = true);
            Add<RollioBeccheggio>(ship, r => { r.RollAngle = 0; r.BeccAngle = 0; r.BeccAngleVariation = 0; });
            // The deck box is centred at 11.15 m and is 22.3 m tall, so it spans 0 to 22.3 m. Its
            // top is at 22.3 m, where the wires are placed.
            Box("Deck", ship.transform, new Vector3(0, 11.15f, 0), new Vector3(70, 22.3f, 330));
            Box("over_ponte", ship.transform, new Vector3(0, 32, 0), new Vector3(70, 20, 330), true);
            for (int i = 1; i <= 4; i++)
            {
                // Wire i sits at z -125 + 10i, which gives -115, -105, -95 and -85. Each is a 30 m
                // by 1 m trigger lying on the deck top.
                GameObject wire = Box("cavo" + i, ship.transform, new Vector3(0, 22.3f, -125 + i * 10), new Vector3(30, 1.5f, 1), true);
                Add<Rigidbody>(wire, r => r.isKinematic = true);
                Add<LineRenderer>(wire);
                Transform a = Obj("EndA", wire.transform).transform, b = Obj("EndB", wire.transform).transform;
                // EndA and EndB at -15 and +15 m match the 30 m width of the wire box.
                a.localPosition = new Vector3(-15, 0, 0); b.localPosition = new Vector3(15, 0, 0);
                // n is copied from i because the for variable is shared by every iteration, so a
                // callback run later would otherwise see the final value of i.
                int n = i;
                Add<CarrierWire>(wire, w => { w.WireNumber = n; w.WireEndA = a; w.WireEndB = b; });
            }
            Add<Carrier>(carrier, c =>
            {
                c.CarrierShip = ship;
                // The two catapults are 16 m apart at z -100, 24 m up, which is 1.7 m above the
                // deck top.
                c.CarrierCatapults = new[] { new CarrierCatapult { CatapultPosition = new Vector3(-8, 24, -100) }, new CarrierCatapult { CatapultPosition = new Vector3(8, 24, -100) } };
                c.TaxiPosition = new Vector3(0, 24, -70);   // ahead of the wires: a deck run must not catch one
                c.LaunchAudio = Add<AudioSource>(Obj("LaunchAudio", carrier.transform));
                c.LaunchAudio2 = Add<AudioSource>(Obj("LaunchAudio2", carrier.transform));
                // Each of the three particle system fields gets an empty array instead of null.
                c.LaunchParticleSystems0 = new ParticleSystem[0];
                c.LaunchParticleSystems1 = new ParticleSystem[0];
                c.LaunchParticleSystems2 = new ParticleSystem[0];
            });
        }

        // The game scene's views: briefing, in flight, win and end summaries, replay.
        static void GameViews()
        {
            // Builds the views of the game scene under one MenuMaster root. A view's index in the
            // Views array is fixed: 0 Start, 1 InGame, 2 Win, 3 End, 4 Replay, 5 Pause, then
            // whatever WithLoadingTerrain adds.
            GameObject root = Obj("MenuMaster");
            MenuCrossFade fade = Add<MenuCrossFade>(Obj("CrossFade", root.transform), f => f.Target = root);
            var start = Add<MenuViewStart>(Obj("Start", root.transform), v =>
            {
                v.Settings = Obj("Settings", v.transform);
                v.Settings1 = Obj("Settings1", v.transform);
                v.SldControls = Add<UISlider>(Obj("Controls", v.Settings.transform));
                v.SldMode = Add<UISlider>(Obj("Mode", v.Settings.transform));
                v.FullTitleAndNumber = Add<UILabel>(Obj("Title", v.transform));
                v.briefingText = Writer("Briefing", v.transform);
                v.LblText1 = Add<UILabel>(Obj("Text1", v.transform));
                v.LblText2 = Add<UILabel>(Obj("Text2", v.transform));
                v.menuWeatherManager = Add<MenuWeatherManager>(Obj("Weather", v.transform), m => m.WeatherText = Writer("Text", m.transform));
            });
            Button("Play", start.transform, start.StartLevel);
            Button("Home", start.transform, start.Home);
            var inGame = Add<MenuViewInGame>(Obj("InGame", root.transform));
            // Pause first sets input to paused, then loads the view named "Pause".
            Button("Pause", inGame.transform, () => { InputManager.ActiveInputManager.SetPaused(); MenuMaster.instance.LoadView("Pause"); });
            Button("Launch", inGame.transform, () => InputManager.ActiveInputManager.SetLancio());
            JatoButton(inGame.transform);
            // Slot 4 is left null here and filled with the replay view just below, so the
            // positions of the others do not move.
            var views = new MenuView[] { start, inGame, EndView("Win", root.transform), EndView("End", root.transform), null, PauseView("Pause", root.transform) };
            var replay = Add<MenuViewReplay>(Obj("Replay", root.transform), v => v.CameraTitle = Add<UILabel>(Obj("CameraTitle", v.transform)));
            views[4] = replay;
            ReplayButtons(replay);
            // Every entry of the array returned here is deactivated on the next line, so none may
            // be null.
            views = WithLoadingTerrain(root.transform, views);
            foreach (MenuView v in views) v.gameObject.SetActive(false);
            // MenuMaster is added only after every view has been deactivated, and it receives the
            // final array.
            Add<MenuMaster>(root, m => { m.Views = views; m.CrossFade = fade; });
        }

        /// <summary>
        /// Win and End share this layout; the summary object starts hidden and also carries the
        /// summary panel.
        /// </summary>
        static MenuViewEnd EndView(string name, Transform parent)
        {
            var end = Add<MenuViewEnd>(Obj(name, parent), v =>
            {
                v.SummaryGo = Obj("Summary", v.transform);
                v.SummaryGo.SetActive(false);
                v.SummaryPanel = Add<UIPanel>(v.SummaryGo);
                v.FullTitleAndNumber = Add<UILabel>(Obj("Title", v.SummaryGo.transform));
                v.briefingText = Writer("Text", v.SummaryGo.transform);
                v.LblText1 = Add<UILabel>(Obj("Text1", v.SummaryGo.transform));
                v.LblText2 = Add<UILabel>(Obj("Text2", v.SummaryGo.transform));
                v.menuWeatherManager = Add<MenuWeatherManager>(Obj("Weather", v.SummaryGo.transform), m => m.WeatherText = Writer("Text", m.transform));
            });
            Button("Home", end.transform, end.Home);
            Button("Restart", end.transform, end.Restart);
            Button("Replay", end.transform, end.Replay);
            return end;
        }

        /// <summary>
        /// This is the game-scene overload, with the name first; the menu has an overload with the
        /// parent first.
        /// </summary>
        static UILabelWriter Writer(string name, Transform parent)
        {
            GameObject go = Obj(name, parent);
            Add<UILabel>(go);
            return Add<UILabelWriter>(go);
        }

        /// <summary>
        /// NGUI buttons receive clicks through a collider, which is why a BoxCollider is added
        /// first. The name comes before the parent here, unlike the menu's Button.
        /// </summary>
        static UIButton Button(string name, Transform parent, Action onClick)
        {
            GameObject go = Obj(name, parent);
            Add<BoxCollider>(go);
            return Add<UIButton>(go, b => b.onClick.Add(new EventDelegate(onClick)));
        }

        // The cockpit controls panel, collected by the level into SingleControls by object name.
        static GameObject Controls(bool full)
        {
            // Objects are named for the controls. The full panel gets three sliders and the simple
            // one gets only Throttle; the gear, both rudders and the gauges are in both panels.
            GameObject panel = Obj(full ? "ControlsFull" : "ControlsSimple");
            foreach (string name in full ? new[] { "Throttle", "Flaps", "AirBrake" } : new[] { "Throttle" })
            {
                GameObject go = Obj(name, panel.transform);
                Add<UISprite>(go);
                Add<BoxCollider>(go);
                Add<UISlider>(go, s => s.value = 0);   // the levers down, as the flaps and brake are at the start
                Add<UISprite>(Obj("Foreground", go.transform));
                GameObject thumb = Obj("Thumb", go.transform);
                Add<UISprite>(thumb);
                Add<UISprite>(Obj("up", thumb.transform));
                Add<UISprite>(Obj("down", thumb.transform));
                Add<SingleControlManager_Slider>(go);
            }
            GameObject gear = Obj("Gear", panel.transform);
            Add<BoxCollider>(gear);
            // The gear's slider lives on a "Slider" child, and a UISprite is added to that same
            // child.
            Add<UISlider>(Obj("Slider", gear.transform)).gameObject.AddComponent<UISprite>();
            GameObject gthumb = Obj("Thumb", gear.transform);
            Add<UISprite>(gthumb);
            Add<UISprite>(Obj("brakeEvidence", gthumb.transform));
            foreach (string name in new[] { "Background", "Checkmark" })
            {
                GameObject go = Obj(name, gear.transform);
                Add<UISprite>(go);
                Add<BoxCollider>(go);
                // The lookup runs at click time, so it finds the gear's switch component even
                // though that component is added after these buttons.
                Add<UIButton>(go, b => b.onClick.Add(new EventDelegate(() => gear.GetComponent<SingleControlManager_Slider_And_Switch>().OnSwitchClick())));
            }
            Add<UISprite>(Obj("gearEvidence", gear.transform));
            // The gear switch starts checked.
            Add<SingleControlManager_Slider_And_Switch>(gear, g => g.startChecked = true);
            foreach (string name in new[] { "LeftRudder", "RightRudder" })
            {
                GameObject go = Obj(name, panel.transform);
                Add<BoxCollider>(go);
                Add<SingleControlManager>(go);
                // Left rudder gives -1 and right rudder +1. name is the foreach variable, so each
                // closure sees its own value.
                Add<GUI_Rudder_NGUI>(go, r => r.Value = name == "LeftRudder" ? -1 : 1);
            }
            CockpitGauges(panel);
            return panel;
        }

        // An aircraft: body trigger box above the wheels, three wheels, hook, effects and sound objects named as Aircraft.Awake finds them.
        static GameObject AircraftPrefab(string id, Type type, float power, float speed, float burn)
        {
            // First throws when no catalogue item has this id, so every id in aircraftPrefabs must
            // exist in Master.Aircrafts.
            AircraftItem item = Master.Aircrafts.First(a => a.ID == id);
            GameObject go = Obj("Aircraft");
            // The body mass is the empty weight plus internal fuel; for an item with 10000 kg
            // empty and 5000 kg fuel, that gives 15000.
            Add<Rigidbody>(go, r => r.mass = item.EmptyWeight + item.InternalFuel);
            // The body trigger is 10 by 2 by 12 m and centred 1 m up, so it spans 0 to 2 m, above
            // the wheels at y -1.
            Add<BoxCollider>(go, b => { b.isTrigger = true; b.center = new Vector3(0, 1, 0); b.size = new Vector3(10, 2, 12); });
            // These names match the carrier's wires "cavo1" to "cavo4" and the "Hook" box built
            // below.
            Add<Collisione>(go, c => c.IgnoreColliders = "cavo1 cavo2 cavo3 cavo4 Hook");
            foreach (string s in new[] { "AudioFlaps", "AudioTurbina", "AudioAlarm", "AudioSkid" })
                Add<AudioSource>(Obj(s, go.transform));
            Obj("BurnDx", go.transform); Obj("BurnSx", go.transform);
            Add<ParticleEmitter>(Obj("Splash", go.transform));
            Obj("Explosion", go.transform).SetActive(false);
            Obj("Refuel", go.transform).SetActive(false);
            // The Wire object sits at the same local position as the Hook box.
            Obj("Wire", go.transform).transform.localPosition = new Vector3(0, -1.2f, -6);
            GameObject hook = Box("Hook", go.transform, new Vector3(0, -1.2f, -6), new Vector3(1, 0.5f, 1), true);
            Add<Rigidbody>(hook, r => r.isKinematic = true);   // its own body: the hook's contacts do not reach Collisione
            Add<Hook>(hook);
            Obj("WheelMeshFront", go.transform);
            // The gear is a tricycle: the nose wheel is 4 m forward, and the main wheels are 2 m
            // to each side and 1 m back, all 1 m below the origin.
            foreach (var (name, at) in new[] { ("WheelFront", new Vector3(0, -1, 4)), ("WheelLeft", new Vector3(-2, -1, -1)), ("WheelRight", new Vector3(2, -1, -1)) })
            {
                GameObject w = Obj(name, go.transform);
                w.transform.localPosition = at;
                Add<WheelCollider>(w, c => { c.radius = 0.5f; c.suspensionDistance = 0.3f; });
                // The mesh object is a sibling under the aircraft, not a child of its wheel.
                Transform mesh = Obj(name + "Mesh", go.transform).transform;
                Add<Wheel>(w, c => { c.WheelMesh = mesh; c.WheelRadius = 0.5f; });
            }
            Add<TrailRenderer>(Obj("TrailDx", go.transform));
            Add<TrailRenderer>(Obj("TrailSx", go.transform));
            Add<EnginesManager>(Obj("Engines", go.transform));
            // type comes from the table row and must derive from Aircraft for the cast to succeed;
            // for example, F14 gets 250000, 330 and 7.
            var a = (Aircraft)go.AddComponent(type);
            a.MaxPower = power;
            a.MaxSpeed = speed;
            a.FuelBurnFactor = burn;
            a.InitialFuel = item.InternalFuel;
            // The wheel brake coefficient is set equal to the Rigidbody mass assigned above.
            a.CoefficienteWheelBrake = a.GetComponent<Rigidbody>().mass;
            AircraftParts(a);
            return go;
        }
    }
}
