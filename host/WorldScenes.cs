// The world: the menu's world map (view "World"), the flight simulator scene (scene6) on the real-world terrain
// with the flight plan's airports, the terrain loading view and the navigation manager of every game scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterWorld()
        {
            // scene6 is built as a game scene, using the same GameScene builder with its three
            // flags.
            SceneManager.RegisterScene("scene6", () => GameScene(false, false, true));
            // Each registration stores a builder, so an airport part is built only when it is
            // loaded. A foreach gives every closure its own part, so each resource builds the mesh
            // of its own name.
            foreach (string part in new[] { "Runways", "airbase", "Apron", "Taxi", "extrudebase", "Extrusion" })
            {
                Resources.Register("rworld/c_airports/" + part, () => EngineHost.BuildAsset(() => MeshObject(part)));
            }
            foreach (string w in new[] { "30", "45", "60" })
            {
                // Each of the three widths gets its own resource name. The built object also gets
                // Lights on its transform.
                string name = "HaloDirectional_" + w;
                Resources.Register("rworld/prefabs/" + name, () => EngineHost.BuildAsset(() => { GameObject go = MeshObject(name); Lights(go.transform); return go; }));   // a runway end's lights
            }
            Resources.Register("rworld/prefabs/ALSFII_45", () => EngineHost.BuildAsset(() => MeshObject("ALSFII_45")));
            // The airport pin resource is built the same way as the pins that WorldView puts in
            // its pool.
            Resources.Register("rworld/menu/pins/Airport", () => EngineHost.BuildAsset(() => Pin(null)));
        }

        /// <summary>
        /// Builds an airport pin mesh whose PinBase points at a "Main" child. Both the pin resource
        /// and the map's pin pool use it.
        /// </summary>
        static GameObject Pin(Transform parent)
        {
            GameObject pin = MeshObject("Airport", parent);
            Add<PinBase>(pin, b => b.Main = Obj("Main", pin.transform));
            return pin;
        }

        static GameObject MeshObject(string name, Transform parent = null)
        {
            GameObject go = Obj(name, parent);
            // Every mesh object gets a new empty mesh of its own rather than a shared one.
            Add<MeshFilter>(go, f => f.sharedMesh = new Mesh());
            Add<MeshRenderer>(go);
            return go;
        }

        // Every game scene: the navigation manager with its ILS camera looking out along the approach.
        static void Navigation()
        {
            GameObject nav = Obj("Navigation");
            GameObject pov = Obj("ILSCamera", nav.transform);
            // The ILS camera is disabled, so it draws nothing by itself. It has a narrow 10 degree
            // view and clips from 100 to 20000.
            Add<Camera>(pov, c => { c.enabled = false; c.fieldOfView = 10; c.nearClipPlane = 100; c.farClipPlane = 20000; });
            RW_AccurateILSCalculator ils = Add<RW_AccurateILSCalculator>(pov);
            Add<RW_NavigationManager>(nav, n => n.AccurateILSCalculator = ils);
            // The HUD marks: one copy of the (inactive) mark per target tag.
            GameObject marks = Obj("TargetMarks", nav.transform), mark = Obj("Mark", marks.transform);
            GUITargetMark template = Add<GUITargetMark>(mark, m =>
            {
                m.Waypoint = Add<GUITexture>(Obj("Waypoint", mark.transform)).gameObject; m.Target = Add<GUITexture>(Obj("Target", mark.transform)).gameObject;
                m.TargetAquired = Add<GUITexture>(Obj("TargetAquired", mark.transform)).gameObject;
                m.TargetID = Add<GUIText>(Obj("TargetID", mark.transform)).gameObject; m.TargetDistance = Add<GUIText>(Obj("TargetDistance", mark.transform)).gameObject;
            });
            // The template is made inactive, so only the copies that GUITargetMarks makes from it
            // appear.
            mark.SetActive(false);
            Add<GUITargetMarks>(marks, g => g.MarkPrefab = template);
        }

        // The game scene's view shown while the world loads.
        static MenuView[] WithLoadingTerrain(Transform root, MenuView[] views)
        {
            // The loading view is appended after the given views, and a new array is returned.
            MenuViewLoadingTerrain loading = Add<MenuViewLoadingTerrain>(Obj("LoadingTerrain", root), v => v.Progress = Add<UIProgressBar>(Obj("Progress", v.transform)));
            return views.Concat(new MenuView[] { loading }).ToArray();
        }

        // scene6: the terrain managers with their nine parts each, the sky dome, the airports database; the world
        // loads at the flight plan's first point (RW_WorldStart), after the views and before the level.
        static void WorldObjects()
        {
            GameObject world = Obj("World");
            GameObject airs = Obj("Airs", world.transform);
            // Nine parts per manager, all on layer 15. Aircraft's altitude raycast hits only that
            // layer (mask 1 << 15), so terrain on any other layer would not count as ground.
            RW_TerrainPart[] parts = Enumerable.Range(1, 9).Select(i => Add<RW_TerrainPart>(Layer(Obj("Terrain" + i, world.transform), 15))).ToArray();
            RW_TerrainManager terrain = Add<RW_TerrainManager>(Obj("TerrainManager", world.transform), t =>
            {
                // Each terrain manager gets its own 65x65 height-noise texture.
                t.heightNoise = new Texture2D(65, 65);
                t.Terrain1 = parts[0]; t.Terrain2 = parts[1]; t.Terrain3 = parts[2]; t.Terrain4 = parts[3]; t.Terrain5 = parts[4];
                t.Terrain6 = parts[5]; t.Terrain7 = parts[6]; t.Terrain8 = parts[7]; t.Terrain9 = parts[8];
            });
            GameObject polarGo = Obj("TerrainManagerPolar", world.transform);
            RW_TerrainPartPolar[] polarParts = Enumerable.Range(1, 9).Select(i => Add<RW_TerrainPartPolar>(Layer(Obj("TerrainPolar" + i, polarGo.transform), 15))).ToArray();
            RW_TerrainManagerPolar polar = Add<RW_TerrainManagerPolar>(polarGo, t =>
            {
                t.heightNoise = new Texture2D(65, 65);
                t.Terrain1 = polarParts[0]; t.Terrain2 = polarParts[1]; t.Terrain3 = polarParts[2]; t.Terrain4 = polarParts[3]; t.Terrain5 = polarParts[4];
                t.Terrain6 = polarParts[5]; t.Terrain7 = polarParts[6]; t.Terrain8 = polarParts[7]; t.Terrain9 = polarParts[8];
            });
            // The polar and HD managers are built with the world but start inactive. The world
            // manager still holds references to them.
            polarGo.SetActive(false);
            GameObject hd = Obj("TerrainManagerHD", world.transform);
            RW_TerrainManagerHD terrainHD = Add<RW_TerrainManagerHD>(hd);
            hd.SetActive(false);
            GameObject dome = Obj("SkyDome");
            // The sky comes from TOD_Sky.Instance or else from the "WeatherSet" object. That
            // object must already be in the scene for the lookup to find it.
            Add<RW_SkyDome>(dome, s => { s.probe = Add<ReflectionProbe>(Obj("Probe", dome.transform)); s.tod_Sky = TOD_Sky.Instance ?? GameObject.Find("WeatherSet").GetComponent<TOD_Sky>(); });
            Add<RW_WorldManager>(world, w =>
            {
                w.Airs = airs.transform;
                w.TerrainManager = terrain; w.TerrainManagerPolar = polar; w.TerrainManagerHD = terrainHD;
                // The airport database is parsed once, from the "rworld/c_airports" text asset,
                // when the world is built.
                w.AirportCompactDatabase = RAirportCompactDatabase.Parse(Resources.Load<TextAsset>("rworld/c_airports").text);
                w.HaloMaterial = new Material((Shader)null);
                w.settings = new Texture2D(64, 42);
            });
            // Added last, after the terrain and the world manager it starts.
            Add<RW_WorldStart>(Obj("WorldStart"));
        }

        /// <summary>
        /// Returns the same object, so the layer can be set inline inside an Add call.
        /// </summary>
        static GameObject Layer(GameObject go, int layer) { go.layer = layer; return go; }

        // The menu's world map: the map camera moving two copies of the world image, pins of the airports, the route.
        static MenuView WorldView(Transform root)
        {
            GameObject main = Obj("WorldMap");
            GameObject map1 = MeshObject("Map1", main.transform), map2 = MeshObject("Map2", main.transform);
            // 4 by 2.625 keeps the map's pixel aspect: 16384 / 10752 ≈ 1.524 = 4 / 2.625.
            map1.transform.localScale = map2.transform.localScale = new Vector3(4f, 2.625f, 1f);
            GameObject pins = Obj("Pins", map1.transform);
            GameObject detail = Obj("Detail", main.transform);
            GameObject cam = Obj("MapCamera", main.transform);
            cam.transform.position = new Vector3(0, 0, -10);
            // An orthographic size of 1 shows 2 units of height of the 2.625-unit map.
            // MinCameraSize 0.025 allows a 40x zoom in.
            Add<Camera>(cam, c => { c.orthographic = true; c.orthographicSize = 1f; });
            Add<MapMoveWorld>(cam, m =>
            {
                m.Map1 = map1; m.Map2 = map2; m.mapDetail = Add<MapDetail>(detail); m.Polar = false;
                m.MapSizePixelsX = 16384; m.MapSizePixelsY = 10752; m.MinCameraSize = 0.025f; m.MaxCameraSize = 1f;
            });
            Add<MapZoom>(cam);
            GameObject pool = Obj("Airport", main.transform);   // a pool is named after the pins' resource
            // Sixteen inactive pins are made in advance for the manager's pool.
            for (int i = 0; i < 16; i++) Pin(pool.transform).SetActive(false);
            MapManager manager = Add<MapManager>(cam, m => { m.PinsHolder = pins.transform; m.PinPool = new[] { Add<GameObjectPool>(pool) }; });
            GameObject line = MeshObject("Route", cam.transform);
            // The camera sits at z -10, so the route line ends up at world z -5, between the
            // camera and the maps at z 0.
            line.transform.localPosition = new Vector3(0, 0, 5);
            RW_Route route = Add<RW_Route>(cam, r => { r.Map1 = map1.transform; r.mapManager = manager; r.lineRendererMap1 = Add<RLineRender>(line); });
            // The map stays hidden until the World view shows it.
            main.SetActive(false);
            // The view's labels and its five buttons are wired to the view's own methods.
            return View<MenuViewWorld>(root, "World", (v, t) =>
            {
                v.Main = main; v.Map = manager; v.Route = route;
                v.LblSelected = Label(t, "LblSelected"); v.LblRoute = Label(t, "LblRoute");
                Button(t, "Departure", v.Departure); Button(t, "Destination", v.Destination); Button(t, "Waypoint", v.Waypoint);
                Button(t, "Save", v.Save); Button(t, "Back", v.Back);
            });
        }
    }
}
