/*
 * Runs a carrier-landing tutorial with a fixed location and weather, a hidden view button and a
 * disabled radar button. Twelve steps tied to "CAR" lead to a carrier landing step. FixedUpdate
 * calls Win as soon as the aircraft state is APPONTATO, whatever the current step. LoadNextLevel
 * is overridden so that, instead of another level, the menu scene opens with the "Islands"
 * scenario selected.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class Level_Tutorial5 : Level_Tutorial {
    protected override void LoadWeatherSet() {
        TOD_Sky.Instance.World.Latitude = 45f;
        TOD_Sky.Instance.World.Longitude = 0.0f;
        TOD_Sky.Instance.Cycle.DateTime = new DateTime(2015,5,1);
        RW_WeatherSet.instance.LoadWeather(new RW_Weather(16.0f,RW_WeatherType.Clear,RW_CloudType.Few,4000.0f,0.0f,0.0f),true);
    }
    public override void InitMission() {
        base.InitMission();
        MenuViewInGame vw=MenuMaster.instance.GetView("InGame") as MenuViewInGame;
        // The "View" key is added so the view button can be hidden through SingleControls.
        base.SingleControls.Add("View",vw.BtnView);
        SingleControls["View"].gameObject.SetActive(false);
        SingleControls["RadarButton"].ControlsDisabled=true;
    }
    protected override void InstantiateControls() {
        // The flag is set before base.InstantiateControls, so it is already in place when the
        // controls are built.
        StateManager.ActiveStateManager.ControlModeFull=true;
        base.InstantiateControls();
    }
    protected override void Awake() {
        base.Awake();
        Master.CameraView=0;
        ActiveAircraft.NoLoop=true;

        // All steps target "CAR". An extra message step, msg_tutorial05_100, comes just before the
        // landing step, which brings the count to twelve.
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial05_10"), "CAR"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial05_20", 1.0f, 8.0f, "Radar", "Radar"), "CAR"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial05_30", 1.0f, 10.0f, "Radar", "PointTo"), "CAR"));

        Steps.Add(new LevelStep_FlyTo(TextMessageEntity.CreateLocalized(string.Empty, "Radar", "PointTo"),"CAR"));
        Steps[Steps.Count-1].AudioClipName="flycarrier";
        // The FlyTo step uses a Distance of 12000 and plays "flycarrier".
        Steps[Steps.Count-1].Distance=12000f;
        Steps.Add(new LevelStep_ThrottleLow(TextMessageEntity.CreateLocalized("msg_tutorial05_40",1.0f,2000.0f,"Throttle","down"),"CAR"));
        Steps.Add(new LevelStep_GearDown(TextMessageEntity.CreateLocalized("msg_tutorial05_50",1.0f,2000.0f,"Gear","gear"),"CAR"));
        Steps.Add(new LevelStep_FlapsDown(TextMessageEntity.CreateLocalized("msg_tutorial05_60",1.0f,2000.0f,"Flaps","down"),"CAR"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial05_70",1.0f,10.0f,"AirBrake","brake"),"CAR"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial05_80",1.0f,10.0f),"CAR"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial05_90",1.0f,10.0f),"CAR"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial05_100",1.0f,10.0f),"CAR"));
        Steps.Add(new LevelStep_LandingCarrier(TextMessageEntity.CreateLocalized("msg_tutorial05_110",1.0f,10.0f),"CAR"));
        Steps[Steps.Count-1].AudioClipName="landcarrier";
    }
    public override void LoadNextLevel() {
        // The scenario is stored both in Master and in PlayerPrefs under "Scenario", so the choice
        // carries over to later sessions. The menu scene then opens on the "Scenarios" menu.
        Master.Scenario="Islands";
        PlayerPrefs.SetString("Scenario", Master.Scenario);
        Master.ActiveMenu="Scenarios";
        MenuMaster.PlaySceneLevel("menu");
    }
    protected override void FixedUpdate() {
        base.FixedUpdate();
        // Only the APPONTATO state is checked; unlike the airbase check, where the landing
        // happened is not tested.
        if(Level.ActiveLevel.ActiveAircraft.Stato==eAereoState.APPONTATO) {
            GUIMessage.Stop();
            Win();
        }
    }
}
