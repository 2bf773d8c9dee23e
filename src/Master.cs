/*
 * Holds the game's global state as static members of one class: settings mirrored to PlayerPrefs,
 * the catalogue of scenarios, aircraft and store items, and what the player's purchases unlock.
 * The static constructor runs on first access and works in a fixed order. It normalises the system
 * language and culture, builds the full scenario and aircraft lists, and builds the store list. It
 * then derives the available subsets from the semicolon-separated purchase string and finally
 * loads preferences, which need the full lists to check saved choices. Most settings are
 * properties whose setters write to PlayerPrefs only when the value changes, and ResetPrefs wipes
 * PlayerPrefs and repeats most of the same sequence.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;


public class Master {
    /// <summary>
    /// LiteVersion decides the whole unlock model. When it is false, InitAircrafts enables every
    /// aircraft and returns; when it is true, only the default aircraft plus purchased ones are
    /// enabled. It also picks the store links and product strings further down.
    /// </summary>
    public static bool LiteVersion = true;
    /// <summary>
    /// Ads starts true and can be cleared by InitScenarios, by InitAircrafts or by the store-match
    /// loop in the static constructor. OriginalAds keeps a copy taken after the Init calls.
    /// </summary>
    public static bool Ads = true;
    /// <summary>
    /// Static field initializers run before the static constructor body, so Version is already set
    /// when the constructor compares it with the saved "Version" key.
    /// </summary>
    public static string Version = Application.version;
    public static bool Replay = false;
    public static string ActiveMenu = string.Empty;
    public static eGameState GameState = eGameState.MENU;
    public static string Scenario = "Islands";
    public static PlayBox SelectedPlayBox = null;
    public static bool RemoteControlled = false;

    public static List<StoreItem> StoreItems;

    /// <summary>
    /// AircraftsAvailable and ScenariosAvailable are subsets holding the same object references as
    /// Aircrafts and Scenarios. Rebuilding the full lists creates new objects, so the available
    /// lists must be rebuilt afterwards, as the constructor and ResetPrefs do.
    /// </summary>
    public static List<AircraftItem> AircraftsAvailable = null;
    public static List<AircraftItem> Aircrafts = null;
    public static List<ScenarioItem> ScenariosAvailable = null;
    public static List<ScenarioItem> Scenarios = null;
    /// <summary>
    /// Holds the selected aircraft's ID. LoadPrefs resets it to this default when the saved ID is
    /// not in Aircrafts, and does the same for Scenario against Scenarios.
    /// </summary>
    public static string Aircraft = "F18";
    public static string WeatherEngine = "settings";

    /// <summary>
    /// SysCulture is always en-US. AppCulture follows the system language and falls back to
    /// SysCulture, so English and unsupported languages both end up with en-US.
    /// </summary>
    public static CultureInfo SysCulture;
    public static CultureInfo AppCulture;

    /// <summary>
    /// Ends up as one of ten lower-case language keys after the normalisation in the static
    /// constructor, with "english" as the fallback.
    /// </summary>
    public static string CurrentLanguage = "english";

    public static bool IntroMusicPlayed = false;

    public static string CurrentAirport = "LIPX";

    public static bool requestAutoSetMap = true;

    public static bool InputKeyboard = false;
    public static bool IsMobile = false;
    public static bool AudioRadioEnabled = true;
    public static bool MultiCamera = false;
    public static Texture LoadingTexture = null;
    public static StoreManager StoreManager;
    /// <summary>
    /// Captured once in the static constructor and used by IsTablet, so later resolution changes do
    /// not alter the tablet check.
    /// </summary>
    public static int OriginalScreenWidth = 0;

    /// <summary>
    /// Backing fields for the persisted properties further down. LoadPrefs fills most of them
    /// through the property setters, but sensitivity, username and serverip are assigned directly,
    /// so loading them writes nothing back.
    /// </summary>
    private static bool controlModeFull = false;
    private static bool controlModeSimulation = false;
    private static string serverip = string.Empty;
    private static string username = string.Empty;
    private static bool paused = false;
    private static bool soundOn = true;
    private static int cameraView = 0;
    private static float sensitivity = 0.0f;
    private static float musicVolume = 0.0f;
    private static bool musicEnabled = false;

    // public
    public static bool IsStandalone {
        get {
            // XBOX counts as standalone here, but MarketUrl and ProUrl have no XBOX case and
            // return their fallback site for it.
            return (Market == eMarket.MAC || Market == eMarket.WIN || Market == eMarket.XBOX);
        }
    }
    public static string AdMobBannerId = "YOUR_ADMOB_BANNER_ID";
    public static string AdMobInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    /// <summary>
    /// Selects the store link in MarketUrl and ProUrl and decides IsStandalone.
    /// </summary>
    public static eMarket Market = eMarket.GOOGLE;
    public static bool OriginalAds = false;
    /// <summary>
    /// Filled by splitting the saved "PurchasedItems" string on ';'. An empty or missing key gives
    /// a list with one empty string, which is why every loop over it skips null or empty entries.
    /// </summary>
    public static List<string> PurchasedItems;
    // static constructor


    static Master() {

        // Stores the first launch time as DateTime ticks. The key is checked first, so it is
        // written only once.
        if (!PlayerPrefs.HasKey("FirstExecDate")) {
            PlayerPrefs.SetString("FirstExecDate", DateTime.Now.Ticks.ToString());
        }

        OriginalScreenWidth = Screen.width;

        Debug.Log(Application.systemLanguage.ToString());
        // after all check in which language is this installed
        CurrentLanguage = Application.systemLanguage.ToString().ToLower();
		if(CurrentLanguage.Equals("chinesesimplified")) {
            CurrentLanguage = "chinese";
        }
        switch (CurrentLanguage) {
            case "english":
            case "italian":
            case "french":
            case "german":
            case "spanish":
            case "japanese":
            case "korean":
			case "portuguese":
            case "russian":
                break;
			case "chinese":
			case "chinesesimplified":
                CurrentLanguage = "chinese";
                break;
               
            default:
                CurrentLanguage = "english";
                break;
        }

        // A missing "Version" key is treated as a first run, so the aircraft and weather
        // preferences are seeded with defaults and "Remote_Banner" is cleared.
        if (!PlayerPrefs.HasKey("Version")) {
            PlayerPrefs.SetString("Aircraft", "F18");

            PlayerPrefs.SetFloat("weathertime", 0.5f);
            PlayerPrefs.SetFloat("weatherclouds", 0.4f);
            PlayerPrefs.SetFloat("weathertype", 0.0f);
            PlayerPrefs.SetFloat("weatherwind", 0.0f);
            PlayerPrefs.DeleteKey("Remote_Banner");
        } else {
            //evita di prende il vecchio banner penstante la versione precedente
            if (Version != PlayerPrefs.GetString("Version", string.Empty)) {
                PlayerPrefs.DeleteKey("Remote_Banner");
            }
        }
        // Written on every start so the next start sees the current version. "Remote_Banner"
        // therefore survives only while the version stays the same.
        PlayerPrefs.SetString("Version", Version);

        Debug.Log("Master PURCHASE ITEM " + PurchasedItems);

        // Must run before InitScenarios and InitAircrafts, which read this list.
        PurchasedItems = PlayerPrefs.GetString("PurchasedItems", string.Empty).Split(';').ToList();


        // Order matters here. The two Load calls build the full lists that InitScenarios and
        // InitAircrafts select from. LoadStoreItems must run before the loop below reads
        // StoreItems, and LoadPrefs checks saved IDs against the full lists.
        initCulture();
        LoadScenarios();
        LoadAircrafts();
        LoadStoreItems();
        InitScenarios();
        InitAircrafts();
        RW_Main.Init();

        // Taken after InitScenarios and InitAircrafts, which may already have cleared Ads, but
        // before the store-match loop below, so that loop does not change OriginalAds.
        OriginalAds = Ads;

        // Any non-empty purchase that matches a store item's ProductID turns ads off. One match is
        // enough, so the loop stops there.
        foreach (var purchaseItem in PurchasedItems) {
            if (!string.IsNullOrEmpty(purchaseItem) &&  StoreItems.Any(a => a.ProductID == purchaseItem)) {
                Ads = false;
                break;
            }
        }

        
        // leggo le preferences
        LoadPrefs();
        PlayBox.LoadPlayBoxes();

    }

    /// <summary>
    /// Chooses between two display names on LiteVersion alone.
    /// </summary>
    public static string ProductName {
        get {
            if (LiteVersion) {
                return "F18 Carrier Landing Lite";
            }
            return "F18 Carrier Landing";

        }
    }

    #region Methods
    /// <summary>
    /// Raised only by Paused's setter, through OnPausedChanged, and only when the value actually
    /// changes.
    /// </summary>
    public static event EventHandler PausedChanged;
    /// <summary>
    /// True only when the FlightSim scenario is in ScenariosAvailable, which InitScenarios adds
    /// only for a "flightsim" purchase.
    /// </summary>
    public static bool isDetailedMapAvailable() {

        if (ScenariosAvailable.Any(a => a.ID == "FlightSim")) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Returns true unconditionally; no setting or purchase affects it.
    /// </summary>
    public static bool isRealMeteoAvailable() {
        return true;
    }

    /// <summary>
    /// Picks one of two identifiers on LiteVersion.
    /// </summary>
    public static string BundleIdentifier {
        get {
            if (LiteVersion) {
                return "it.cyvavan.f18carrierlandinglite";
            }
            return "it.cyvavan.f18carrierlanding";
        }
    }

    public static AircraftItem SelectedAircraftItem {
        get {
            // Looks the current ID up in the full Aircrafts list, not AircraftsAvailable. If the
            // ID is unknown, Aircraft is reset to the default in memory only, not in PlayerPrefs.
            // First would throw if the default were missing too, but LoadAircrafts defines it.
            AircraftItem item = Aircrafts.FirstOrDefault(a => a.ID == Aircraft);
            if (item == null) {
                Aircraft = "F18";
                item = Aircrafts.First(a => a.ID == Aircraft);
            }
            return item;
        }
    }


    /// <summary>
    /// Returns the store page for both LiteVersion and Market. Any market without a case, such as
    /// XBOX, gets the fallback site.
    /// </summary>
    public static string MarketUrl {
        get {
            if (LiteVersion) {
                switch (Market) {
                    case eMarket.APPLE:
                        return "http://itunes.apple.com/app/id507738236";
                    case eMarket.GOOGLE:
                        return "https://play.google.com/store/apps/details?id=it.cyvavan.f18carrierlandinglite";
                    case eMarket.AMAZON:
                        return "http://www.amazon.com/gp/mas/dl/android?p=it.cyvavan.f18carrierlandinglite";
                    case eMarket.MAC:
                        return "https://itunes.apple.com/app/f18-carrier-landing-lite/id1268642824";
                    case eMarket.WIN:
                        return "https://www.microsoft.com/it-it/store/p/f18-carrier-landing-lite/9wzdncrfhw8x";
                }
                return "http://www.cyvavan.com";
            }

            switch (Market) {
                case eMarket.APPLE:
                    return "http://itunes.apple.com/app/id454802329";
                case eMarket.GOOGLE:
                    return "https://play.google.com/store/apps/details?id=it.cyvavan.f18carrierlanding";
                case eMarket.AMAZON:
                    return "http://www.amazon.com/gp/mas/dl/android?p=it.cyvavan.f18carrierlanding";
                case eMarket.MAC:
                    return "https://itunes.apple.com/app/f18-carrier-landing/id614795254";
                case eMarket.WIN:
                    return "https://www.microsoft.com/it-it/store/p/f18-carrier-landing/9wzdncrds9sh";
            }
            return "http://www.cyvavan.com";
        }

    }

    /// <summary>
    /// Unlike MarketUrl, ignores LiteVersion and always returns the full version's page for the
    /// current Market, with the same fallback.
    /// </summary>
    public static string ProUrl {
        get {

            switch (Market) {
                case eMarket.APPLE:
                    return "http://itunes.apple.com/app/id454802329";
                case eMarket.GOOGLE:
                    return "https://play.google.com/store/apps/details?id=it.cyvavan.f18carrierlanding";
                case eMarket.AMAZON:
                    return "http://www.amazon.com/gp/mas/dl/android?p=it.cyvavan.f18carrierlanding";
                case eMarket.MAC:
                    return "https://itunes.apple.com/app/f18-carrier-landing/id614795254";
                case eMarket.WIN:
                    return "https://www.microsoft.com/it-it/store/p/f18-carrier-landing/9wzdncrds9sh";
            }
            return "http://www.cyvavan.com";
        }
    }

    /// <summary>
    /// Uses physical width when Unity reports a DPI and pixel width when Screen.dpi is 0. The int
    /// width divided by the float DPI gives a float: 1536 pixels at 264 dpi is about 5.8 inches, so
    /// a tablet, while 1080 at 420 is about 2.6, so not one.
    /// </summary>
    public static bool IsTablet {
        get {
            if (Screen.dpi == 0) {
                return OriginalScreenWidth >= 1024;
            } else {
                return OriginalScreenWidth / Screen.dpi >= 5;
            }
        }
    }
    #endregion

    #region Find transform
    /// <summary>
    /// Search the given name within this objects transform hierarchy
    /// </summary>
    /// <param name="Container"></param>
    /// <param name="Name"></param>
    /// <returns></returns>
    public static GameObject FindGO(GameObject Container, string Name) {
        // Passing true includes inactive objects, and GetComponentsInChildren also returns the
        // container's own Transform, so the container itself can match. The first match wins when
        // names repeat, and null means none matched.
        var Children = Container.GetComponentsInChildren<Transform>(true);
        foreach (var Child in Children) {
            if (Child.gameObject.name == Name)
                return Child.gameObject;
        }
        return null;
    }
    public static Transform FindGO(Transform Container, string Name) {
        // Same search as the GameObject overload, but it compares and returns Transforms.
        var Children = Container.GetComponentsInChildren<Transform>(true);
        foreach (var Child in Children) {
            if (Child.name == Name)
                return Child;
        }
        return null;
    }

    /// <summary>
    /// Checks only direct children, not deeper descendants. Inactive children are included because
    /// it walks the child index list; returns null when none matches.
    /// </summary>
    public static Transform FindInChildrens(Transform parent, string name) {
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild(i);
            if (child.gameObject.name == name) {
                return child;
            }
        }
        return null;
    }

    #endregion

    /// <summary>
    /// Applies the same language normalisation as the static constructor but maps to cultures. It
    /// reads Application.systemLanguage again rather than CurrentLanguage.
    /// </summary>
    private static void initCulture() {
        SysCulture = new CultureInfo("en-US");
		string lang = Application.systemLanguage.ToString().ToLower();
		if(lang.Equals("chinesesimplified"))  {
			lang = "chinese";
		}
		switch (lang) {
            case "italian":
                AppCulture = new CultureInfo("it-IT");
                break;
            case "french":
                AppCulture = new CultureInfo("fr-FR");
                break;
            case "german":
                AppCulture = new CultureInfo("de-DE");
                break;
            case "spanish":
                AppCulture = new CultureInfo("es-ES");
                break;
            case "chinese":
			case "chinesesimplified":
                AppCulture = new CultureInfo("zh-CN");
                break;
            case "japanese":
                AppCulture = new CultureInfo("ja-JP");
                break;
            case "korean":
                AppCulture = new CultureInfo("ko-KR");
                break;
			case "portuguese":
                AppCulture = new CultureInfo("pt-BR");
                break;
            case "russian":
                AppCulture = new CultureInfo("ru-RU");
                break;
            // English and every unsupported language end here and share SysCulture, i.e. en-US.
            default:
                AppCulture = SysCulture;
                break;

        }
    }



    /// <summary>
    /// Builds the store catalogue only once. A later call, as from ResetPrefs, keeps the same
    /// StoreItem objects and asks each one to refresh its state instead.
    /// </summary>
    public static void LoadStoreItems() {


        if (StoreItems != null && StoreItems.Count > 0) {
            foreach (var item in StoreItems)
            {
                item.RefreshState();

            }
        } else {
            StoreItems = new List<StoreItem>();
            StoreItems = new List<StoreItem>();

            // Builds twenty entries: sixteen single aircraft, three bundles and the flight
            // simulator. Each second argument equals a purchase key that InitAircrafts or
            // InitScenarios has a case for. The default aircraft has no entry because it is always
            // enabled.
            StoreItems.Add(new StoreItem("F14", "aircraft.f14"));
            StoreItems.Add(new StoreItem("C2A", "aircraft.c2a"));
            StoreItems.Add(new StoreItem("A6", "aircraft.a6"));
      
            StoreItems.Add(new StoreItem("HAR", "aircraft.harrier"));
            StoreItems.Add(new StoreItem("F35", "aircraft.f35"));
            StoreItems.Add(new StoreItem("F4E", "aircraft.f4e"));
            StoreItems.Add(new StoreItem("M29", "aircraft.mig29"));
            StoreItems.Add(new StoreItem("A7", "aircraft.a7"));
            StoreItems.Add(new StoreItem("F16", "aircraft.f16"));
            StoreItems.Add(new StoreItem("F22", "aircraft.f22"));
            StoreItems.Add(new StoreItem("SU47", "aircraft.su47"));
            StoreItems.Add(new StoreItem("C130", "aircraft.c130"));
            StoreItems.Add(new StoreItem("EF", "aircraft.ef"));
            StoreItems.Add(new StoreItem("RAFALE", "aircraft.rafale"));
            StoreItems.Add(new StoreItem("A10", "aircraft.a10"));
            StoreItems.Add(new StoreItem("TORNADO", "aircraft.tornado"));

            StoreItems.Add(new StoreItem("BUNDLE1", "aircraft.bundle1"));
        

            StoreItems.Add(new StoreItem("BUNDLE2", "aircraft.bundle2"));

            StoreItems.Add(new StoreItem("BUNDLE3", "aircraft.bundle3"));
            StoreItems.Add(new StoreItem("FlightSim", "flightsim"));
        }

        // StoreManager is created only once and is kept across ResetPrefs.
        if (StoreManager == null) {
            StoreManager = new StoreManager();
        }


    }

    /// <summary>
    /// Replaces Scenarios with four new objects on each call. Airports is semicolon-separated, so
    /// Canyon has two entries, and only Islands and Canyon set isStandard.
    /// </summary>
    public static void LoadScenarios() {

        Scenarios = new List<ScenarioItem>();

        ScenarioItem s = new ScenarioItem();

        s.ID = "Training";
        s.Scene = "scene0";
        s.Airports = "ARP1";

        Scenarios.Add(s);

        s = new ScenarioItem();
        s.ID = "Islands";
        s.Scene = "scene1";
        s.Airports = "ARP1";
        s.isStandard = true;


        Scenarios.Add(s);

        s = new ScenarioItem();
        s.ID = "Canyon";
        s.Scene = "scene2";
        s.Airports = "ARP1;ARP2";
        s.isStandard = true;


        Scenarios.Add(s);







        // Defined for every player, but only added to ScenariosAvailable by InitScenarios after a
        // "flightsim" purchase.
        s = new ScenarioItem();
        s.ID = "FlightSim";
        s.Scene = "scene6";
        s.Airports = "ARP1";

        Scenarios.Add(s);

    }

    /// <summary>
    /// Replaces Aircrafts with seventeen new entries on each call. These IDs are the keys used by
    /// EnableAircraft, SelectedAircraftItem and the saved "Aircraft" preference, so renaming one
    /// breaks those lookups. Fields an entry does not set keep AircraftItem's own defaults.
    /// </summary>
    public static void LoadAircrafts() {

        Aircrafts = new List<AircraftItem>();

        AircraftItem a = new AircraftItem();
        a.ID = "F18";
        a.Name = "F18 SUPER HORNET";
        a.Description = "McDonnell Douglas F-18 Super Hornet";
        a.Details = "Length: 60 ft (18.31 m)\nWingspan: 44 ft (13.62 m)\nEmpty weight: 32,081 lb (14,552 kg)\nPowerplant: 2 x General Electric F414 turbofans\nThrust with afterburner: 22,000 lbf (97.9 kN) each\nMaximum speed: Mach 1.8+ (1,915 km/h) at 40,000 ft (12,190 m)";
        a.CarrierType = "Carrier";
        a.Availability = string.Empty;
        a.EmptyWeight = 14700f;
        a.InternalFuel = 7000f;
        a.ExternalFuel = 3000f;
        Aircrafts.Add(a);

        a = new AircraftItem();
        a.ID = "A6";
        a.Name = "A6 INTRUDER";
        a.Description = "Grumman A-6 Intruder";
        a.Details = "Length: 54 ft (16.6 m)\nWingspan: 53 ft (16.2 m)\nEmpty weight: 25,630 lb (11,630 kg)\nPowerplant: 2 x Pratt & Withney J52 turbojets\nThrust: 9,300 lbf (41,4 kN) each\nMaximum speed: 563 knots (1,040 km/h) at 40,600 ft (12,400 m)";
        a.CarrierType = "Carrier";
        a.Availability = "ARCTIC SCENARIO";
        a.StoreItemID = "Artic";
        a.EmptyWeight = 11800f;
        a.InternalFuel = 7000f;
        a.ExternalFuel = 2000f;
        Aircrafts.Add(a);

        a = new AircraftItem();
        a.ID = "F14";
        a.Name = "F14 SUPER TOMCAT";
        a.Description = "Grumman F-14 Super Tomcat";
        a.Details = "Length: 62 ft (19.1 m)\nWingspan: 64-38 ft (19.55-11.58 m)\nEmpty weight: 43,735 lb (19,838 kg)\nPowerplant: 2 x General Electric F110 turbofans\nThrust with afterburner: 27,800 lbf (123.7 kN) each\nMaximum speed: Mach 2.34+ (2,485 km/h) at 40,000 ft (12,190 m)";
        a.CarrierType = "Carrier";
        a.Availability = "CANYON SCENARIO, ARCS SCENARIO";
        a.StoreItemID = "Canyon";
        a.EmptyWeight = 20000f;
        a.InternalFuel = 7290f;
        a.ExternalFuel = 9000f;
        Aircrafts.Add(a);


        a = new AircraftItem();
        a.ID = "F4E";
        a.Name = "F4E PHANTOM II";
        a.Description = "McDonnell Douglas F4E Phantom II";
        a.Details = "Length: 63 ft (19.2 m)\nWingspan: 38 ft (11.7 m)\nEmpty weight: 30,328 lb (13,770 kg)\nPowerplant:2 x General Electric J79-GE-17A turbofans\nThrust: 17,875 lbf (79.4 kN)\nMaximum speed: Mach 2.23 (2,370 km/h)";
        a.CarrierType = "Carrier";
        a.Availability = "VOLCANO SCENARIO";
        a.StoreItemID = "Vulcano";
        a.EmptyWeight = 13800f;
        a.InternalFuel = 6050f;
        a.ExternalFuel = 9000f;
        Aircrafts.Add(a);

        a = new AircraftItem();
        a.ID = "HAR";
        a.Name = "AV8 HARRIER II";
        a.Description = "McDonnell Douglas AV-8B Harrier II";
        a.Details = "Length: 46 ft (14.12 m)\nWingspan: 30 ft (9.25 m)\nEmpty weight: 13,968 lb (6,340 kg)\nPowerplant: 1 x Rolls-Royce F402 vectored-thust turbofan\nThrust: 23,500 lbf (105 kN)\nMaximum speed: Mach 1.0 (1,083 km/h)";
        // Vertical is set only here and on the next entry, and those two also share a CarrierType
        // different from all the others.
        a.Vertical = true;
        a.CarrierType = "CarrierCavour";
        a.Availability = "ARCTIC SCENARIO, CANYON SCENARIO";
        a.StoreItemID = "Artic";
        a.EmptyWeight = 7000f;
        a.InternalFuel = 3500f;
        a.ExternalFuel = 3600f;
        Aircrafts.Add(a);


        a = new AircraftItem();
        a.ID = "F35";
        a.Name = "F35B LIGHTNING II";
        a.Description = "Lockheed Martin F35B Lightning II";
        a.Details = "Length: 51.4 ft (15.67 m)\nWingspan: 35 ft (10.7 m)\nEmpty weight: 49,540 lb (22,470 kg)\nPowerplant: 1 x Pratt&Whitney F135 vectored-thust turbofan\nThrust: 43,000 lbf (191 kN)\nMaximum speed: Mach 1.6 (1,930 km/h)";
        a.Vertical = true;
        a.CarrierType = "CarrierCavour";
        a.Availability = "ARCS SCENARIO";
        a.StoreItemID = "Arc";
        a.EmptyWeight = 13200f;
        a.InternalFuel = 8382f;
        a.ExternalFuel = 0f;
        Aircrafts.Add(a);



        a = new AircraftItem();
        a.ID = "M29";
        a.Name = "MIG29K FULCRUM";
        a.Description = "Mikoyan Gurevich MiG-29K Fulcrum";
        a.Details = "Length: 57 ft (17.37 m)\nWingspan: 37 ft (11.4 m)\nEmpty weight: 24,250 lb (11,000 kg)\nPowerplant: 2 x Klimov RD-33 turbofan\nThrust: 18,300 lbf (81.4 kN)\nMaximum speed: Mach 2.25 (2,400 km/h)";
        a.CarrierType = "Carrier";
        a.Availability = "VOLCANO SCENARIO";
        a.StoreItemID = "Vulcano";
        a.EmptyWeight = 11100f;
        a.InternalFuel = 3500f;
        a.ExternalFuel = 3000f;
        Aircrafts.Add(a);

        a = new AircraftItem();
        a.ID = "F16";
        a.Name = "F16 FALCON";
        a.Description = "General Dynamics F-16 Fighting Falcon";
        a.Details = "Length: 15.06 m\nWingspan: 9.96 m\nEmpty weight: 8,570 kg\nPowerplant: 1 x F110-GE-100\nThrust: 76.3 kN";
        // CarrierEnabled is set false for six entries: this one, F22, C130, EF, A10 and TORNADO.
        a.CarrierEnabled = false;
        a.CarrierType = "Carrier";
        a.Availability = "CANYON SCENARIO";
        a.StoreItemID = "Canyon";
        a.EmptyWeight = 8900f;
        a.InternalFuel = 3200f;
        a.ExternalFuel = 2000f;
        a.isNew = false;
        Aircrafts.Add(a);


        a = new AircraftItem();
        a.ID = "C2A";
        a.Name = "C2A GREYHOUND";
        a.Description = "Grumman C-2A Greyhound";
        a.Details = "Length: 56 ft (17.3 m)\nWingspan: 80 ft (24.60 m)\nEmpty weight: 33,746 lb (15,310 kg)\nPowerplant: 2 x Allison T56 turboprops\nThrust: 4,600 shp (3,400 kW) each\nMaximum speed: 343 knots (635 km/h) at 12,000 ft (3,660 m)";
        a.CarrierType = "Carrier";
        a.Availability = "ARCTIC SCENARIO, VULCANO SCENARIO";
        a.StoreItemID = "Artic";
        a.EmptyWeight = 15600f;
        a.InternalFuel = 7000f;
        a.ExternalFuel = 0f;
        a.isNew = false;
        Aircrafts.Add(a);


        a = new AircraftItem();
        a.ID = "A7";
        a.Name = "A7 CORSAIR II";
        a.Description = "LTV A-7 Corsair II";
        a.Details = "Length: 46 ft (10.06 m)\nWingspan: 38 ft (11.8 m)\nEmpty weight: 19,127 lb (8,676 kg)\nPowerplant: 1 x Allison TF41-A-2 turbofan\nThrust: 15,000 lbf (66.7 kN)\nMaximum speed: Mach 1.0 (1,111 km/h)";
        a.CarrierType = "Carrier";
        a.Availability = "ARCS SCENARIO";
        a.StoreItemID = "Arc";
        a.EmptyWeight = 8800f;
        a.InternalFuel = 4600f;
        a.ExternalFuel = 2000f;
        a.isNew = false;
        Aircrafts.Add(a);

        a = new AircraftItem();
        a.ID = "F22";
        a.Name = "F22 RAPTOR";
        a.Description = "Lockheed Martin-Boeing F-22 Raptor";
        a.Details = "Length: 18.9 m\nWingspan: 13.56 m\nEmpty weight: 19,770 kg\nPowerplant: 2 x F119-PW-100\nThrust: 104 kN each";
        a.CarrierEnabled = false;
        a.CarrierType = "Carrier";
        a.Availability = "FLIGHT SIMULATOR";
        a.StoreItemID = "FlightSim";
        a.EmptyWeight = 19900f;
        a.InternalFuel = 8200f;
        a.ExternalFuel = 4000f;
        a.isNew = false;
        Aircrafts.Add(a);


        a = new AircraftItem();
        a.ID = "SU47";
        a.Name = "SU47 BERKUT";
        a.Description = "Sukhoi Su-47 Berkut";
        a.Details = "Length: 22.6 m\nWingspan: 15.5 m\nEmpty weight: 20,000 kg\nPowerplant:2 x D-30F6\nThrust: 150 kN each";
        a.CarrierType = "Carrier";
        a.Availability = "FLIGHT SIMULATOR";
        a.StoreItemID = "FlightSim";
        a.EmptyWeight = 16500f;
        a.InternalFuel = 7000f;
        a.ExternalFuel = 0f;
        a.isNew = false;
        Aircrafts.Add(a);


        a = new AircraftItem();
        a.ID = "C130";
        a.Name = "C130 HERCULES";
        a.Description = "C130";
        a.Details = "Length: 29.8 m\nWingspan: 40.4 m\nEmpty weight: 34,400 kg\nPowerplant:4 x T56-A-15\nThrust: 4.590 shp (3.430 kW) each";
        a.CarrierType = "Carrier";
        a.Availability = "C130";
        a.StoreItemID = "C130";
        a.CarrierEnabled = false;
        a.EmptyWeight = 34400f;
        a.InternalFuel = 27000f;
        a.ExternalFuel = 0f;
        a.isNew = false;
        Aircrafts.Add(a);


        a = new AircraftItem();
        a.ID = "EF";
        a.Name = "EF TYPHOON";
        a.Description = "Eurofighter Typhoon";
        a.Details = "Length: 15.96 m\nWingspan: 10.95 m\nEmpty weight: 11,000 kg\nPowerplant:2 x EJ200\nThrust: 90 kN each";
        a.CarrierType = "Carrier";
        a.Availability = "EF Typhoon";
        a.StoreItemID = "EFTyphoon";
        a.CarrierEnabled = false;
        a.EmptyWeight = 11000f;
        a.InternalFuel = 5000f;
        a.ExternalFuel = 2000f;
        a.isNew = false;
        Aircrafts.Add(a);
        a = new AircraftItem();
        a.ID = "RAFALE";
        a.Name = "DASSAULT RAFALE";
        a.Description = "Dassault Rafale";
        a.Details = "Length: 15.27 m\nWingspan: 10.80 m\nEmpty weight: 9,500 kg\nPowerplant:2 x Snecma M88-2\nThrust: 70 kN each";
        a.CarrierType = "Carrier";
        a.CarrierEnabled = true;
        a.Availability = "RAFALE";
        a.StoreItemID = "RAFALE";
        a.EmptyWeight = 9500f;
        a.InternalFuel = 10360f;
        a.ExternalFuel = 10000f;
        a.isNew = false;
        Aircrafts.Add(a);
        a = new AircraftItem();
        a.ID = "A10";
        a.Name = "A-10 THUNDERBOLT II";
        a.Description = "Fairchild-Republic A-10 Thunderbolt II";
        a.Details = "Length: 16.3 m\nWingspan: 17.5 m\nEmpty weight: 11,320 kg\nPowerplant:2 x TF34-GE-100A\nThrust: 40.3 kN each";
        a.CarrierType = "Carrier";
        a.CarrierEnabled = false;
        a.Availability = "A10";
        a.StoreItemID = "A10";
        a.EmptyWeight = 11320f;
        a.InternalFuel = 11000f;
        a.ExternalFuel = 10000f;
        a.isNew = false;
        Aircrafts.Add(a);

        a = new AircraftItem();
        a.ID = "TORNADO";
        a.Name = "PANAVIA TORNADO";
        a.Description = "Panavia Tornado";
        a.Details = "Length: 16.7 m\nWingspan: 8.6-13.9 m\nEmpty weight: 13.600 kg\nPowerplant:2 x RB199-34R: 71 kN each";
        a.CarrierType = "Carrier";
        a.CarrierEnabled = false;
        a.Availability = "TORNADO";
        a.StoreItemID = "TORNADO";
        a.EmptyWeight = 13600f;
        a.InternalFuel = 15300f;
        a.ExternalFuel = 10000f;
        a.isNew = true;
        Aircrafts.Add(a);
    }


    /// <summary>
    /// Training, Islands and Canyon are always available. Of all purchase keys, only "flightsim"
    /// adds a scenario, and that purchase also clears both Ads and OriginalAds.
    /// </summary>
    public static void InitScenarios() {
        ScenariosAvailable = new List<ScenarioItem>();
        ScenariosAvailable.Add(Scenarios.FirstOrDefault(a => a.ID == "Training"));
        ScenariosAvailable.Add(Scenarios.FirstOrDefault(a => a.ID == "Islands"));
        ScenariosAvailable.Add(Scenarios.FirstOrDefault(a => a.ID == "Canyon"));
        foreach (var purchaseItem in PurchasedItems)
        {
            if (!string.IsNullOrEmpty(purchaseItem)) {
                switch (purchaseItem) {
                    case "flightsim":
                        OriginalAds = false;
                        Ads = false;
                        ScenariosAvailable.Add(Scenarios.FirstOrDefault(a => a.ID == "FlightSim"));
                        break;
                }
            }
        }

    }
    /// <summary>
    /// The full version enables all seventeen aircraft and returns without reading purchases or
    /// touching Ads. The lite version starts with only the default aircraft and adds more per
    /// purchase key.
    /// </summary>
    public static void InitAircrafts() {
        AircraftsAvailable = new List<AircraftItem>();

        if (!LiteVersion) {
            EnableAircraft("F18");
            EnableAircraft("F14");
            EnableAircraft("C2A");
            EnableAircraft("A6");
            EnableAircraft("HAR");
            EnableAircraft("F35");
            EnableAircraft("F4E");
            EnableAircraft("M29");
            EnableAircraft("A7");
            EnableAircraft("F16");
            EnableAircraft("F22");
            EnableAircraft("SU47");
            EnableAircraft("C130");
            EnableAircraft("EF");
            EnableAircraft("RAFALE");
            EnableAircraft("A10");
            EnableAircraft("TORNADO");
            return;
        }
        EnableAircraft("F18");
        Debug.Log("PURCHASE ITEM " + PurchasedItems);
        foreach (var purchaseItem in PurchasedItems)
        {
            // Any non-empty purchase clears Ads and OriginalAds, even a key with no case below,
            // such as "flightsim".
            if (!string.IsNullOrEmpty(purchaseItem)) {
                OriginalAds = false;
                Ads = false;
                switch (purchaseItem) {
                    // The bundles overlap: bundle3 is exactly bundle1 plus bundle2. EnableAircraft
                    // skips IDs already present, so owning several bundles adds no duplicates, and
                    // unknown keys match no case and add nothing.
                    case "aircraft.bundle1":
                        EnableAircraft("F22");
                        EnableAircraft("M29");
                        EnableAircraft("F35");
                        EnableAircraft("F4E");
                        EnableAircraft("A6");
                        EnableAircraft("C130");
                        break;
                    case "aircraft.bundle2":
                        EnableAircraft("F14");
                        EnableAircraft("EF");
                        EnableAircraft("SU47");
                        EnableAircraft("HAR");
                        EnableAircraft("F16");
                        EnableAircraft("C2A");
                        EnableAircraft("A7");
                        break;
                    case "aircraft.bundle3":
                        EnableAircraft("F22");
                        EnableAircraft("M29");
                        EnableAircraft("F35");
                        EnableAircraft("F4E");
                        EnableAircraft("A6");
                        EnableAircraft("C130");
                        EnableAircraft("F14");
                        EnableAircraft("EF");
                        EnableAircraft("SU47");
                        EnableAircraft("HAR");
                        EnableAircraft("F16");
                        EnableAircraft("C2A");
                        EnableAircraft("A7");
                        break;
                    case "aircraft.f14":
                        EnableAircraft("F14");
                        break;
                    case "aircraft.c2a":
                        EnableAircraft("C2A");
                        break;
                    case "aircraft.a6":
                        EnableAircraft("A6");
                        break;
                    case "aircraft.harrier":
                        EnableAircraft("HAR");
                        break;
                    case "aircraft.f35":
                        EnableAircraft("F35");
                        break;
                    case "aircraft.f4e":
                        EnableAircraft("F4E");
                        break;
                    case "aircraft.mig29":
                        EnableAircraft("M29");
                        break;
                    case "aircraft.a7":
                        EnableAircraft("A7");
                        break;
                    case "aircraft.f16":
                        EnableAircraft("F16");
                        break;
                    case "aircraft.f22":
                        EnableAircraft("F22");
                        break;
                    case "aircraft.su47":
                        EnableAircraft("SU47");
                        break;
                    case "aircraft.c130":
                        EnableAircraft("C130");
                        break;
                    case "aircraft.ef":
                        EnableAircraft("EF");
                        break;
                    case "aircraft.rafale":
                        EnableAircraft("RAFALE");
                        break;
                    case "aircraft.a10":
                        EnableAircraft("A10");
                        break;
                    case "aircraft.tornado":
                        EnableAircraft("TORNADO");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Adds the matching entry from Aircrafts only if its ID is not yet available, which keeps
    /// AircraftsAvailable free of duplicates. Every ID passed in this class is one that
    /// LoadAircrafts defines.
    /// </summary>
    private static void EnableAircraft(string AircraftID) {
        Debug.Log("ABILITO : " + AircraftID);
        if (!AircraftsAvailable.Any(a => a.ID == AircraftID)) {
            AircraftsAvailable.Add(Aircrafts.FirstOrDefault(a => a.ID == AircraftID));
        }
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to Count
    /// - 1. InitAircrafts always adds at least the default aircraft, so after setup the list is not
    /// empty.
    /// </summary>
    public static string GetRandomAircraft() {
        return AircraftsAvailable[UnityEngine.Random.Range(0, AircraftsAvailable.Count)].ID;
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, then reseeds language, aircraft, weather and version defaults
    /// and reruns setup. PurchasedItems is not re-read, so the in-memory purchase list still drives
    /// InitScenarios and InitAircrafts. Unlike the static constructor, it does not call
    /// RW_Main.Init or run the store-match Ads loop.
    /// </summary>
    public static void ResetPrefs() {
        Debug.Log("all pref deleted");
        PlayerPrefs.DeleteAll();
        CurrentLanguage = Application.systemLanguage.ToString().ToLower();
		if(CurrentLanguage.Equals("chinesesimplified")) {
            CurrentLanguage = "chinese";
        }
        switch (CurrentLanguage) {
            case "english":
            case "italian":
            case "french":
            case "german":
            case "spanish":
            case "japanese":
            case "korean":
			case "portuguese":
            case "russian":
                break;
			case "chinese":
			case "chinesesimplified":
                CurrentLanguage = "chinese";
                break;

            default:
                CurrentLanguage = "english";
                break;
        }
        // Pushes the language to Localization and saves it under "Language", a key this class
        // writes but does not read.
        Localization.language = CurrentLanguage;

        PlayerPrefs.SetString("Language", CurrentLanguage);
        PlayerPrefs.SetString("Aircraft", "F18");
        PlayerPrefs.SetFloat("weathertime", 0.5f);
        PlayerPrefs.SetFloat("weatherclouds", 0.4f);
        PlayerPrefs.SetFloat("weathertype", 0.0f);
        PlayerPrefs.SetFloat("weatherwind", 0.0f);
        PlayerPrefs.SetString("Version", Version);
        initCulture();
        LoadScenarios();
        LoadAircrafts();
        LoadStoreItems();
        InitScenarios();
        InitAircrafts();
        // As in the static constructor, OriginalAds is copied after the Init calls.
        OriginalAds = Ads;

        LoadPrefs();
        PlayBox.LoadPlayBoxes();
    }



    /// <summary>
    /// Reads every persisted setting into memory. Aircrafts and Scenarios must be built first,
    /// because saved IDs are checked against those full lists and reset, and rewritten, when
    /// unknown.
    /// </summary>
    public static void LoadPrefs() {
        // Android and iPhone count as mobile without keyboard input; every other platform, the
        // editor included, gets keyboard input.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
            IsMobile = true;
            InputKeyboard = false;
        } else {
            IsMobile = false;
            InputKeyboard = true;
        }
        if (!PlayerPrefs.HasKey("AudioRadioEnabled")) {
            PlayerPrefs.SetString("AudioRadioEnabled", "1");
        }

        if (!PlayerPrefs.HasKey("Aircraft")) {
            PlayerPrefs.SetString("Aircraft", "F18");
        }
        Aircraft = PlayerPrefs.GetString("Aircraft", "F18");
        // Checked against the full Aircrafts list, so a known ID is kept even if it is not in
        // AircraftsAvailable.
        if (!Aircrafts.Any(a => a.ID == Aircraft)) {
            Aircraft = "F18";
            PlayerPrefs.SetString("Aircraft", "F18");
        }

        Scenario = PlayerPrefs.GetString("Scenario", "Islands");
        if (!Scenarios.Any(a => a.ID == Scenario)) {
            Scenario = "Islands";
            PlayerPrefs.SetString("Scenario", "Islands");
        }

        // These three go straight to backing fields, so loading them causes no PlayerPrefs write.
        sensitivity = PlayerPrefs.GetFloat("Sensitivity", 0.5f);
        username = PlayerPrefs.GetString("PilotName", "pilot");
        serverip = PlayerPrefs.GetString("ServerIP", string.Empty);
        // Order matters here. MusicVolume's setter calls SetMusicVolume while MusicEnabled still
        // holds its old value. MusicEnabled's setter then calls SetMusicVolume again, so the music
        // source ends up with the loaded pair.
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.3f);
        MusicEnabled = PlayerPrefs.GetString("MusicEnabled", "1") == "1";
        AudioRadioEnabled = PlayerPrefs.GetString("AudioRadioEnabled", "1") == "1";
        // When NetworkMain.IsClient is true, the saved sound setting is not applied and soundOn
        // keeps its current value.
        if (!NetworkMain.IsClient) {
            SoundOn = (PlayerPrefs.GetInt("SoundOn", 1) == 1 ? true : false);
        }
        CameraView = PlayerPrefs.GetInt("CameraView", 0);
        // The backing fields start false, so a saved "0" matches and the setters write nothing.
        // Only a saved "1" causes a write, of the same value.
        ControlModeSimulation = PlayerPrefs.GetString("ControlModeSimulation", "0") == "1";
        ControlModeFull = PlayerPrefs.GetString("ControlModeFull", "0") == "1";

        WeatherEngine = PlayerPrefs.GetString("weatherengine", "settings");

    }



    /// <summary>
    /// Saved as "1" or "0"; LoadPrefs treats only "1" as true.
    /// </summary>
    public static bool ControlModeFull {
        get { return controlModeFull; }
        set {
            if (controlModeFull != value) {
                controlModeFull = value;
                if (controlModeFull) {
                    PlayerPrefs.SetString("ControlModeFull", "1");
                } else {
                    PlayerPrefs.SetString("ControlModeFull", "0");
                }
            }
        }
    }

    public static bool ControlModeSimulation {
        get { return controlModeSimulation; }
        set {
            if (controlModeSimulation != value) {
                controlModeSimulation = value;
                if (controlModeSimulation) {
                    PlayerPrefs.SetString("ControlModeSimulation", "1");
                } else {
                    PlayerPrefs.SetString("ControlModeSimulation", "0");
                }
            }
        }
    }


    /// <summary>
    /// Saved on every change, including a change to the empty string.
    /// </summary>
    public static string ServerIP {
        get { return serverip; }
        set {
            if (serverip != value) {
                serverip = value;
                PlayerPrefs.SetString("ServerIP", serverip);
            }
        }
    }

    /// <summary>
    /// A value equal to the current one is ignored before any rule applies. So setting an empty
    /// name while the field still holds its initial empty string leaves it empty rather than
    /// "pilot".
    /// </summary>
    public static string Username {
        get { return username; }
        set {
            Debug.Log(value);
            if (username != value) {
                // An empty name resets to "pilot". Any name containing "CYVAVAN", in any letter
                // case, is ignored, and the previous name is kept.
                if (string.IsNullOrEmpty(value)) {
                    username = "pilot";
                    PlayerPrefs.SetString("PilotName", username);
                } else {
                    if (!value.ToUpper().Contains("CYVAVAN")) {
                        username = value;
                        PlayerPrefs.SetString("PilotName", username);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only a real change raises PausedChanged, so setting the same value twice notifies once.
    /// </summary>
    public static bool Paused {
        get { return paused; }
        set {
            if (paused != value) {
                paused = value;
                OnPausedChanged(new EventArgs());
            }
        }
    }



    /// <summary>
    /// The event is static, so handlers receive a null sender.
    /// </summary>
    private static void OnPausedChanged(EventArgs e) {
        if (PausedChanged != null) {
            PausedChanged(null, e);
        }
    }

    /// <summary>
    /// Mutes through the backing field and bypasses SoundOn's setter, so nothing is saved and
    /// NGUITools.soundVolume is unchanged. A later SoundOn = false then does nothing because the
    /// field already matches, while SoundOn = true restores full volume.
    /// </summary>
    public static void SetSoundOff() {
        soundOn = false;
        AudioListener.volume = 0;
    }

    /// <summary>
    /// Switching sets both AudioListener and NGUITools volume to 1 or 0 and saves 1 or 0 under
    /// "SoundOn", which LoadPrefs reads back.
    /// </summary>
    public static bool SoundOn {
        get { return soundOn; }
        set {
            if (soundOn != value) {
                soundOn = value;
                if (soundOn) {
                    AudioListener.volume = 1;
                    NGUITools.soundVolume = 1;
                    PlayerPrefs.SetInt("SoundOn", 1);
                } else {
                    AudioListener.volume = 0;
                    NGUITools.soundVolume = 0;
                    PlayerPrefs.SetInt("SoundOn", 0);
                }
            }
        }
    }





    /// <summary>
    /// LoadPrefs reads the saved index with a default of 0; this class puts no range on it.
    /// </summary>
    public static int CameraView {
        get { return cameraView; }
        set {
            if (cameraView != value) {
                cameraView = value;
                PlayerPrefs.SetInt("CameraView", cameraView);
            }
        }
    }



    /// <summary>
    /// Compares floats exactly, so any different value, however small the difference, is saved.
    /// </summary>
    public static float Sensitivity {
        get { return sensitivity; }
        set {
            if (sensitivity != value) {
                sensitivity = value;
                PlayerPrefs.SetFloat("Sensitivity", sensitivity);
            }
        }
    }

    public static float MusicVolume {
        get { return musicVolume; }
        set {
            if (musicVolume != value) {
                musicVolume = value;
                PlayerPrefs.SetFloat("MusicVolume", musicVolume);
                SetMusicVolume();
            }
        }
    }

    /// <summary>
    /// Finds the music object by name on each call and does nothing when it is absent. Disabled
    /// music sets the volume to 0 rather than stopping the source.
    /// </summary>
    public static void SetMusicVolume() {
        GameObject go = GameObject.Find("MenuMusic");
        if (go != null) {
            if (MusicEnabled) {
                go.GetComponent<AudioSource>().volume = musicVolume;
            } else {
                go.GetComponent<AudioSource>().volume = 0;
            }
        }
    }

    /// <summary>
    /// Unlike the other setters, this one always runs, saving and reapplying even an unchanged
    /// value. False is saved as an empty string, which LoadPrefs reads as false because only "1"
    /// counts as true.
    /// </summary>
    public static bool MusicEnabled {
        get {
            return musicEnabled;
        }
        set {
            musicEnabled = value;
            SetMusicVolume();
            if (musicEnabled) {
                PlayerPrefs.SetString("MusicEnabled", "1");
            } else {
                PlayerPrefs.SetString("MusicEnabled", string.Empty);
            }
        }
    }

    /// <summary>
    /// Returns an empty string for zero or negative input. Otherwise it rounds to hundredths and
    /// splits the result into minutes and seconds: 125.456 becomes 125.46, mm = 2 and ss = 5.46,
    /// giving "02:05.46".
    /// </summary>
    public static string FormatTime(float seconds) {
        string r = string.Empty;
        if (seconds > 0) {
            seconds = Mathf.Round(seconds * 100) / 100;
            int mm = Mathf.FloorToInt(seconds / 60);
            float ss = seconds - (mm * 60);
            // The seconds field is padded to two integer digits, so 65.5 prints as "01:05.50". No
            // culture is passed, so the decimal separator comes from the current culture.
            r = string.Format("{0:00}:{1:00.00}", mm, ss);
        }

        return r;
    }
}
