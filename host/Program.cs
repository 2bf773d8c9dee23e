// The host example: options, the first scene, the frame loop and the typed commands. It holds no game logic.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// Settings for one run. The defaults describe a 1280x720 Android device in English with seed
    /// 1, and Start applies them to the engine.
    /// </summary>
    public class Options
    {
        public string Prefs, Platform = "Android", Language = "English", ConfigUrl, Expansion;
        public int Width = 1280, Height = 720, Seed = 1;

        /// <summary>
        /// Reads the arguments as name-value pairs, two at a time, so "--screen 800x480 --seed 7"
        /// gives Width 800, Height 480 and Seed 7. Numbers parse in the invariant culture. A bad
        /// number or an unrecognised name throws, and Main turns that into exit code 2.
        /// </summary>
        public static Options Parse(string[] args)
        {
            var o = new Options();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string v = args[i + 1];
                switch (args[i])
                {
                    case "--prefs": o.Prefs = v; break;
                    case "--platform": o.Platform = v; break;
                    case "--language": o.Language = v; break;
                    case "--config-url": o.ConfigUrl = v; break;
                    case "--expansion": o.Expansion = v; break;
                    case "--seed": o.Seed = int.Parse(v, CultureInfo.InvariantCulture); break;
                    case "--screen":
                        // "800x480" splits into "800" and "480". A value without an x has no
                        // second part, so reading the height throws.
                        string[] wh = v.Split('x');
                        o.Width = int.Parse(wh[0], CultureInfo.InvariantCulture); o.Height = int.Parse(wh[1], CultureInfo.InvariantCulture);
                        break;
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            return o;
        }

        // Sets the engine up as the device would be, registers the scenes, loads the first one and runs its first frame
        // (Awake, Start) before any input, as a device does.
        public void Start()
        {
            EngineHost.Reset();
            // The prefs file is chosen before any scene loads, so scene code that reads or writes
            // prefs uses this file, and so does the save at exit.
            if (Prefs != null) PlayerPrefs.FilePath = Prefs;
            // Names parse case-insensitively, so "android" works. Start runs outside Main's option
            // handler, so an unknown platform or language throws from there.
            Application.platform = Enum.Parse<RuntimePlatform>(Platform, true);
            Application.systemLanguage = Enum.Parse<SystemLanguage>(Language, true);
            Screen.width = Width; Screen.height = Height;
            // The same seed gives the same UnityEngine.Random sequence, so scripted runs repeat
            // exactly.
            UnityEngine.Random.InitState(Seed);
            Scenes.Register(this);
            // FirstScene is read only after Scenes.Register. Any first scene chosen during
            // registration, such as the expansion check, therefore takes effect.
            SceneManager.LoadNow(Scenes.FirstScene);
            EngineHost.Frame();
        }
    }

    public static class Program
    {
        /// <summary>
        /// Returns 2 when the options are bad and 0 otherwise. Commands are read one line at a time
        /// from standard input until end of input or a quit request. Prefs are saved on the way
        /// out, so values written during the session persist.
        /// </summary>
        public static int Main(string[] args)
        {
            Options options;
            try { options = Options.Parse(args); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); return 2; }
            options.Start();
            string line;
            // The quit flag is tested before each read, so a quit raised by the previous command
            // ends the loop without waiting for another line.
            while (!EngineHost.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                string reply = Command(line);
                // Replies bring their own line ends. An empty reply prints nothing.
                if (reply.Length > 0) Console.Out.Write(reply);
            }
            PlayerPrefs.Save();
            return 0;
        }

        // Runs one typed command and returns what it prints.
        public static string Command(string line)
        {
            // Splits on spaces and drops empty entries, so "key  Space   down" gives three words.
            // A blank line returns an empty reply.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return string.Empty;
            try
            {
                switch (w[0])
                {
                    // Runs the engine for a number of frames or for a span of seconds, such as
                    // "seconds 1.5", parsed in the invariant culture.
                    case "frames": EngineHost.Frames(int.Parse(w[1], CultureInfo.InvariantCulture)); break;
                    case "seconds": EngineHost.Seconds(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                    // Form: key Name [tap|down|up]; the name is case-insensitive. A tap, the
                    // default, presses the key, runs a frame, releases it and runs another frame,
                    // so the game sees one frame held and one frame released. "down" and "up"
                    // change the key and run a single frame.
                    case "key":
                        KeyCode key = Enum.Parse<KeyCode>(w[1], true);
                        string how = w.Length > 2 ? w[2] : "tap";
                        if (how != "up") Input.SetKey(key, true);
                        if (how == "tap") { EngineHost.Frame(); Input.SetKey(key, false); }
                        if (how == "up") Input.SetKey(key, false);
                        EngineHost.Frame();
                        break;
                    // Sets the axis without running a frame. The value is first read in a frame
                    // run by a later command.
                    case "axis": Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
                    // Sets the device acceleration from three numbers and runs one frame, the way
                    // a device tilt reaches UpdateVolo.
                    case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); EngineHost.Frame(); break;
                    case "touch":
                        // Each command replaces the whole touch list with one touch, so a drag is
                        // written as separate commands: "touch 0 100 200 Began", then Moved, then
                        // Ended.
                        Input.SetTouches(new[] { new Touch { fingerId = int.Parse(w[1], CultureInfo.InvariantCulture), position = new Vector2(F(w[2]), F(w[3])), phase = Enum.Parse<TouchPhase>(w[4], true) } });
                        EngineHost.Frame();
                        break;
                    case "click": UICamera.Click(Find(w[1])); EngineHost.Frame(); break;
                    // Presses the object unless the third word is "up", which releases it.
                    case "press": UICamera.Press(Find(w[1]), w.Length < 3 || w[2] != "up"); EngineHost.Frame(); break;
                    case "slider": Find(w[1]).GetComponent<UIProgressBar>().value = F(w[2]); EngineHost.Frame(); break;
                    // Takes all the text after the object name with its inner spaces kept: "text
                    // Form/Field hello world" sets "hello world".
                    case "text": Find(w[1]).GetComponent<UIInput>().value = line.Trim().Substring(line.Trim().IndexOf(w[1]) + w[1].Length).Trim(); EngineHost.Frame(); break;
                    case "show": return Show(w.Length > 1 && w[1] == "tree");
                    case "quit": Application.Quit(); break;
                    default: return "unknown command: " + w[0] + "\n";
                }
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is NullReferenceException)
            {
                // Only the filtered exception types become "bad command" replies: a missing word,
                // a number that does not parse, an unknown enum name or a missing object. Any
                // other exception propagates out of Main.
                return "bad command: " + line + " (" + e.Message + ")\n";
            }
            return string.Empty;
        }

        /// <summary>
        /// Invariant-culture float parse. A FormatException here turns into a bad-command reply.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        // An active object by name or path ("View/Button"); a missing one is a bad command.
        static GameObject Find(string name)
        {
            // GameObject.Find sees only active objects and accepts a slash path from the root.
            GameObject go = GameObject.Find(name);
            if (go == null) throw new ArgumentException("no active object " + name);
            return go;
        }

        // The active scene and menu view, the visible labels and buttons, the level and the aircraft; with "tree" the active objects too.
        public static string Show(bool tree = false)
        {
            // Every block below is written only when its object exists, so the output shows only
            // what the current scene has.
            var sb = new StringBuilder();
            var c = CultureInfo.InvariantCulture;
            sb.AppendLine("scene: " + SceneManager.GetActiveScene().name + "  time: " + Time.time.ToString("0.00", c) + "  frame: " + Time.frameCount);
            if (MenuMaster.instance != null && MenuMaster.instance.ActiveMenuView != null) sb.AppendLine("view: " + MenuMaster.instance.ActiveMenuView.name);
            if (tree) foreach (GameObject root in EngineHost.RootObjects()) Tree(root.transform, 1, sb);
            foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
                if (label.isVisible && label.text.Length > 0) sb.AppendLine("label " + Path(label.transform) + ": " + label.text);
            foreach (UIInput input in UnityEngine.Object.FindObjectsOfType<UIInput>())
                if (input.gameObject.activeInHierarchy) sb.AppendLine("input " + Path(input.transform) + ": " + input.value);
            // Lists the enabled buttons as full paths, the same form that click and press accept.
            // The line is left out when there are none.
            string buttons = string.Join(" ", UnityEngine.Object.FindObjectsOfType<UIButton>().Where(b => b.isEnabled).Select(b => Path(b.transform)));
            if (buttons.Length > 0) sb.AppendLine("buttons: " + buttons);
            Level level = Level.ActiveLevel;
            if (level != null)
                sb.AppendLine(string.Format(c, "level: {0} state: {1} step: {2} time: {3:0.0} score: {4:0.##} {5}", level.GetType().Name, Master.GameState, level.CurrentStepIndex, level.LevelTime, level.Score, level.EndMessage));
            Aircraft a = level != null ? level.ActiveAircraft : null;
            if (a != null)
            {
                sb.AppendLine(string.Format(c, "aircraft: {0} state: {1} speed: {2:0.0} altitude: {3:0.0} position: {4} fuel: {5:0} gear: {6} throttle: {7:0%} flaps: {8:0} stall speed: {9:0} airbrake: {10:0%}{11}{12}", a.name, a.Stato, a.Velocita, a.Altitude, a.transform.position, a.FuelLeft, a.LandingGearState,
                    a.Potenza, a.Flaps, a.StallSpeed, a.AirBrake, a.Stallo ? " STALL" : "", a.WireNumber > 0 ? " wire: " + a.WireNumber : ""));
                // The HUD: attitude, climb rate and the radar target's bearing and distance.
                Vector3 e = a.transform.eulerAngles;
                RW_NavigationState n = RW_NavigationManager.instance != null ? RW_NavigationManager.instance.NavigationState : default(RW_NavigationState);
                // Euler angles run from 0 to 360. DeltaAngle maps them to -180..180 and the sign
                // is flipped, so an x of 350 reads as pitch 10. A bearing of -90 reads as 270.
                // Without a navigation manager the default state is printed.
                sb.AppendLine(string.Format(c, "hud: heading: {0:0} pitch: {1:0} roll: {2:0} climb: {3:0.0} target: {4} bearing: {5:0.0} distance: {6:0}", e.y, -Mathf.DeltaAngle(0, e.x), -Mathf.DeltaAngle(0, e.z), a.Velocity.y, n.Ident, (n.Heading + 360) % 360, n.Distance));
            }
            // The weather set's weather (time of day, cloud cover and type, fog) and its night switch; the Profile view's medals that are on.
            RW_WeatherSet w = RW_WeatherSet.instance;
            if (w != null && w.currentWeather != null)
                sb.AppendLine(string.Format(c, "weather: time: {0:HH:mm} clouds: {1} type: {2} fog: {3:0.##} night: {4}", w.currentWeather.Date, w.currentWeather.CloudType, w.currentWeather.WeatherType, w.atmosphereFog, w.isNight));
            MenuViewProfile profile = UnityEngine.Object.FindObjectOfType<MenuViewProfile>();
            if (profile != null)
            {
                // Only enabled sprites whose names start with "Medal" count. When none qualify the
                // line reads "none".
                string medals = string.Join(" ", profile.GetComponentsInChildren<UISprite>().Where(m => m.enabled && m.name.StartsWith("Medal")).Select(m => m.name));
                sb.AppendLine("medals: " + (medals.Length > 0 ? medals : "none"));
            }
            StateManager sm = StateManager.ActiveStateManager;
            if (RemoteController.instance != null && sm != null)
                sb.AppendLine(string.Format(c, "remote aircraft: speed: {0:0.0} altitude: {1:0.0} position: {2} fuel: {3:0%} time: {4:0.0}", sm.Speed, sm.Altitude, sm.AircraftPosition, sm.FuelLeft, sm.LevelTime));
            return sb.ToString();
        }
        /// <summary>
        /// Builds the path recursively from the root, for example "UI/Panel/Button", the same form
        /// that Find accepts.
        /// </summary>
        static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
        /// <summary>
        /// Indents two spaces per level. An inactive object is skipped along with its whole
        /// subtree, and each object's components other than Transform are listed.
        /// </summary>
        static void Tree(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            string comps = string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
            sb.Append(' ', depth * 2).Append(t.name).AppendLine(comps.Length > 0 ? " [" + comps + "]" : "");
            foreach (Transform c in t) Tree(c, depth + 1, sb);
        }
    }
}
