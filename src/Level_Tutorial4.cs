/*
 * Runs a landing tutorial at ARP1. The location and weather are fixed, the view button is hidden
 * and the radar button is disabled. Message and flight steps then lead to a landing step. Winning
 * does not wait for the last step: FixedUpdate checks on every physics step and calls Win as soon
 * as the aircraft is recorded as landed at ARP1.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class Level_Tutorial4 : Level_Tutorial {
    protected override void LoadWeatherSet() {
        TOD_Sky.Instance.World.Latitude = 45f;
        TOD_Sky.Instance.World.Longitude = 0.0f;
        TOD_Sky.Instance.Cycle.DateTime = new System.DateTime(2015,5,1);
        RW_WeatherSet.instance.LoadWeather(new RW_Weather(16.0f, RW_WeatherType.Clear, RW_CloudType.Few, 4000.0f, 0.0f, 0.0f), true);
    }
    public override void InitMission() {
        base.InitMission();
        MenuViewInGame vw=MenuMaster.instance.GetView("InGame") as MenuViewInGame;
        // The "View" key is added so the view button can be hidden through SingleControls.
        base.SingleControls.Add("View", vw.BtnView);
        SingleControls["View"].gameObject.SetActive(false);
        SingleControls["RadarButton"].ControlsDisabled=true;
    }
    protected override void InstantiateControls() {
        // The flag is set before base.InstantiateControls, so it is already in place when the
        // controls are built.
        StateManager.ActiveStateManager.ControlModeFull = true;
        base.InstantiateControls();
    }
    protected override void Awake() {
        base.Awake();
        Master.CameraView = 0;
        ActiveAircraft.NoLoop = true;

        // Every step is tied to "ARP1". Each message carries a help pair such as
        // "Radar"/"PointTo". The FlyTo step reuses that pair with an empty text, so the help stays
        // up until the step's Distance of 12000 is met.
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial04_10"), "ARP1"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial04_20", 1.0f, 8.0f, "Radar", "Radar"), "ARP1"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial04_30", 1.0f, 10.0f, "Radar", "PointTo"), "ARP1"));

        Steps.Add(new LevelStep_FlyTo(TextMessageEntity.CreateLocalized(string.Empty, "Radar", "PointTo"), "ARP1"));
        Steps[Steps.Count - 1].AudioClipName ="flyairbase";
        Steps[Steps.Count - 1].Distance =12000f;
        // Throttle, gear and flaps each get their own step, in that order, before the final
        // messages and the landing.
        Steps.Add(new LevelStep_ThrottleLow(TextMessageEntity.CreateLocalized("msg_tutorial04_40", 1.0f, 2000.0f, "Throttle", "down"), "ARP1"));
        Steps.Add(new LevelStep_GearDown(TextMessageEntity.CreateLocalized("msg_tutorial04_50", 1.0f, 2000.0f, "Gear", "gear"), "ARP1"));
        Steps.Add(new LevelStep_FlapsDown(TextMessageEntity.CreateLocalized("msg_tutorial04_60", 1.0f, 2000.0f, "Flaps", "down"), "ARP1"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial04_70", 1.0f, 10.0f, "AirBrake", "brake"), "ARP1"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial04_80", 1.0f, 10.0f), "ARP1"));
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial04_90", 1.0f, 10.0f), "ARP1"));
        Steps.Add(new LevelStep_LandingAirbase(TextMessageEntity.CreateLocalized("msg_tutorial04_100", 1.0f, 10.0f), "ARP1"));
        Steps[Steps.Count - 1].AudioClipName ="landairbase";
    }
    protected override void FixedUpdate() {
        base.FixedUpdate();
        // Either landed state counts, but only when AtterratoIn equals "ARP1". This check runs at
        // any step, so landing at ARP1 during the FlyTo step also ends the mission.
        if(Level.ActiveLevel.ActiveAircraft.Stato==eAereoState.ATTERRATOBASE||Level.ActiveLevel.ActiveAircraft.Stato==eAereoState.ATTERRATOHANGAR) {
            if(Level.ActiveLevel.ActiveAircraft.AtterratoIn=="ARP1") {
                GUIMessage.Stop();
                Win();
            }
        }
    }
}
