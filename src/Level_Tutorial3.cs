/*
 * Runs a scripted flight tutorial of fifteen steps. The player descends below 5000 ft and levels
 * out, climbs above 6000 ft and levels out, turns right and levels the wings, turns left and
 * levels the wings, then flies through a target rectangle three times. On entering certain steps,
 * SetStep switches aircraft controls and places the rectangle. FixedUpdate pins the aircraft's
 * attitude and watches for each manoeuvre's goal. NextStep advances until index 14, then calls
 * Win. The indices used in SetStep and FixedUpdate must match the order of Steps built in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Level_Tutorial3 : Level_Tutorial {
    /// <summary>
    /// Holds the rectangle spawned in InitMission. It stays parked below the scene until step 12
    /// moves it in front of the aircraft.
    /// </summary>
    Transform rect;
    protected override void LoadWeatherSet() {
        TOD_Sky.Instance.World.Latitude = 45f;
        TOD_Sky.Instance.World.Longitude = 0.0f;
        TOD_Sky.Instance.Cycle.DateTime = new System.DateTime(2015,5,1);
        RW_WeatherSet.instance.LoadWeather(new RW_Weather(16.0f, RW_WeatherType.Clear, RW_CloudType.Few, 4000.0f, 0.0f, 0.0f), true);
    }
    public override void InitMission() {
        base.InitMission();
        MenuViewInGame vw=MenuMaster.instance.GetView("InGame") as MenuViewInGame;
        // Registers the in-game view button under "View" so it can be hidden by key, like the
        // other single controls.
        base.SingleControls.Add("View", vw.BtnView);
        SingleControls["View"].gameObject.SetActive(false);
        // These controls start disabled. Step 12 re-enables flaps, gear, air brake and throttle;
        // the radar button stays disabled and the rudder buttons stay hidden for the whole
        // tutorial.
        SingleControls["Flaps"].ControlsDisabled=true;
        SingleControls["Gear"].ControlsDisabled=true;
        SingleControls["AirBrake"].ControlsDisabled=true;
        SingleControls["Throttle"].ControlsDisabled=true;
        SingleControls["RadarButton"].ControlsDisabled = true;
        SingleControls["LeftRudder"].gameObject.SetActive(false);
        SingleControls["RightRudder"].gameObject.SetActive(false);

        // Flight input also stays locked until SetStep reaches step 2.
        ActiveAircraft.ControlsDisabled=true;

        //прямоугольник
        rect=((GameObject)Instantiate(Resources.Load("Scene/FlyingRect"),new Vector3(0f,-1000f,0f),Quaternion.identity)).transform;
        rect.parent=base.transform;
        rect.GetComponentInChildren<FlyingRect>().RectHit+=RectHit;
    }
    protected override void InstantiateControls() {
        // Full control mode is set before base.InstantiateControls runs, so the flag is already in
        // place when the controls are built.
        StateManager.ActiveStateManager.ControlModeFull = true;
        base.InstantiateControls();
    }
    protected override void Awake() {
        base.Awake();
        Master.CameraView = 0;
        ActiveAircraft.NoLoop = true;

        // Index map: 0-1 are intro messages, 2 and 4 the descend and climb prompts, 3 and 5 the
        // level-out steps, 6 a message, 7 and 9 the turn prompts, 8 and 10 the wing-levelling
        // steps, 11 a message, and 12-14 the three rectangle passes. The plain LevelStep entries
        // are advanced by FixedUpdate or RectHit.
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_10"), "ARP1"));    
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_20", 1.0f, 8.0f)));

        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_30", 1.0f, 2000.0f, "Help", "down")));
        Steps.Add(new LevelStep());
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_40", 1.0f, 2000.0f, "Help", "up")));
        Steps.Add(new LevelStep());
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_50", 1.0f, 8.0f)));

        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_60", 1.0f, 2000.0f, "Help", "right")));
        Steps.Add(new LevelStep());
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_70", 1.0f, 2000.0f, "Help", "left")));
        Steps.Add(new LevelStep());
        Steps.Add(new LevelStep_Message(TextMessageEntity.CreateLocalized("msg_tutorial03_80", 1.0f, 8.0f)));

        Steps.Add(new LevelStep(TextMessageEntity.CreateLocalized("msg_tutorial03_90", 1.0f, 8.0f)));
        Steps.Add(new LevelStep(TextMessageEntity.CreateLocalized("msg_tutorial03_100", 1.0f, 8.0f)));
        Steps.Add(new LevelStep());
    }
    public override void SetStep(int StepIndex) {
        // The base call runs first, so the new step is current before this switch adjusts controls
        // and the rectangle.
        base.SetStep(StepIndex);

        switch (StepIndex) {
            case 2:
                // Control is handed to the player for the descent. Controls are locked again at
                // step 5 and unlocked at 7 for the turns.
                ActiveAircraft.ControlsDisabled =false;
                break;
            case 5:
                // Locked while FixedUpdate eases the aircraft back to level on its own.
                ActiveAircraft.ControlsDisabled =true;
                break;
            case 7:
                ActiveAircraft.ControlsDisabled =false;
                break;
            case 10:
                ActiveAircraft.ControlsDisabled =true;
                break;
            case 12:
                ActiveAircraft.ControlsDisabled =false;
                Level.ActiveLevel.SingleControls["Flaps"].ControlsDisabled=false;
                Level.ActiveLevel.SingleControls["Gear"].ControlsDisabled=false;
                Level.ActiveLevel.SingleControls["AirBrake"].ControlsDisabled=false;
                Level.ActiveLevel.SingleControls["Throttle"].ControlsDisabled=false;

                //ставим прямоугольник
                rect.position=ActiveAircraft.transform.position+ActiveAircraft.transform.forward*2000f;
                rect.eulerAngles=new Vector3(0f,ActiveAircraft.transform.eulerAngles.y,0f);
                //metka
                RW_NavigationManager.instance.SetTargetTag(rect.GetComponentInChildren<TargetTag>());
                break;
            case 13:
            case 14:
                //двигаем прямоугольник
                rect.position=ActiveAircraft.transform.position+ActiveAircraft.transform.forward*2000f+ActiveAircraft.transform.right*200f;
                rect.eulerAngles=new Vector3(0f,ActiveAircraft.transform.eulerAngles.y,0f);
                //metka
                RW_NavigationManager.instance.SetTargetTag(rect.GetComponentInChildren<TargetTag>());
                break;
        }
    }
    protected override void FixedUpdate() {
        base.FixedUpdate();
        // The attitude constraints apply only while the game state is PLAYING.
        if(Master.GameState==eGameState.PLAYING) {
            switch(CurrentStepIndex) {
                case 2:
                    // Yaw and roll are pinned to zero, so only pitch changes during the descent.
                    // Dividing Altitude by 0.3048 turns metres into feet: 1500 m gives about 4921
                    // ft, which is under 5000, so the prompt message is stopped.
                    ActiveAircraft.transform.eulerAngles=new Vector3(ActiveAircraft.transform.eulerAngles.x,0f,0f);
                    if(ActiveAircraft.Altitude/ 0.3048f<5000f) {
                        Level.ActiveLevel.GUIMessage.Stop();
                    }
                    break;
                case 3:
                    // Eases the aircraft back to level. LerpAngle moves pitch a deltaTime fraction
                    // of the way to zero on each physics step; with a 0.02 step, 30 degrees
                    // becomes 29.4. Within 5 degrees the tutorial advances. DeltaAngle handles the
                    // 0-360 wrap, so 357 counts as 3 degrees off.
                    ActiveAircraft.transform.eulerAngles=new Vector3(Mathf.LerpAngle(ActiveAircraft.transform.eulerAngles.x,0f,Time.deltaTime),0f,0f);
                    if(Mathf.Abs(Mathf.DeltaAngle(ActiveAircraft.transform.eulerAngles.x,0f))<(5f)) {
                        NextStep();
                    }
                    break;
                case 4:
                    ActiveAircraft.transform.eulerAngles=new Vector3(ActiveAircraft.transform.eulerAngles.x,0f,0f);
                    // The climb prompt stops above 6000 ft; for example, 1830 m is about 6004 ft.
                    if(ActiveAircraft.Altitude/ 0.3048f>6000f) {
                        Level.ActiveLevel.GUIMessage.Stop();
                    }
                    break;
                case 5:
                    ActiveAircraft.transform.eulerAngles=new Vector3(Mathf.LerpAngle(ActiveAircraft.transform.eulerAngles.x,0f,Time.deltaTime),0f,0f);
                    if(Mathf.Abs(Mathf.DeltaAngle(ActiveAircraft.transform.eulerAngles.x,0f))<(5f)) {
                        NextStep();
                    }
                    break;
                case 7:
                    // Pitch is pinned to zero, so only yaw and roll vary during the turn. The
                    // prompt stops once the heading lies between 35 and 180 degrees, a right turn
                    // of more than 35 degrees from the zero heading held in steps 2 to 5.
                    ActiveAircraft.transform.eulerAngles=new Vector3(0f,ActiveAircraft.transform.eulerAngles.y,ActiveAircraft.transform.eulerAngles.z);
                    if(ActiveAircraft.transform.eulerAngles.y>(35f)) {
                        if(ActiveAircraft.transform.eulerAngles.y<(180f)) {
                            Level.ActiveLevel.GUIMessage.Stop();
                        }
                    }
                    break;
                case 8:
                    ActiveAircraft.transform.eulerAngles=new Vector3(0f,
                        ActiveAircraft.transform.eulerAngles.y,
                        Mathf.LerpAngle(ActiveAircraft.transform.eulerAngles.z,0f,Time.deltaTime));
                    if(Mathf.Abs(Mathf.DeltaAngle(ActiveAircraft.transform.eulerAngles.z,0f))<(5f)) {
                        NextStep();
                    }
                    break;
                case 9:
                    ActiveAircraft.transform.eulerAngles=new Vector3(0f,ActiveAircraft.transform.eulerAngles.y,ActiveAircraft.transform.eulerAngles.z);
                    // The left-turn prompt stops once the heading falls between 180 and 355
                    // degrees. For example, 350 passes, while 358 (only 2 degrees left of zero)
                    // does not.
                    if(ActiveAircraft.transform.eulerAngles.y<(360f-5f)) {
                        if(ActiveAircraft.transform.eulerAngles.y>(180f)) {
                            Level.ActiveLevel.GUIMessage.Stop();
                        }
                    }
                    break;
                case 10:
                    ActiveAircraft.transform.eulerAngles=new Vector3(0f,
                        ActiveAircraft.transform.eulerAngles.y,
                        Mathf.LerpAngle(ActiveAircraft.transform.eulerAngles.z,0f,Time.deltaTime));
                    if(Mathf.Abs(Mathf.DeltaAngle(ActiveAircraft.transform.eulerAngles.z,0f))<(5f)) {
                        NextStep();
                    }
                    break;
            }
        }
    }

    //срабатывание метки на прямоугольнике
    void RectHit(object sender,EventArgs e) {
        // Handler for FlyingRect.RectHit; each hit on the rectangle moves on by one step.
        NextStep();
    }
    void RectHit() {
        NextStep();
    }
    public override void NextStep() {
        // Indices below 14 advance by one. At 14, the last entry of Steps, the mission is won
        // instead of moving past the end of the list.
        if(CurrentStepIndex<14) {
            SetStep(CurrentStepIndex+1);
        } else {
            this.Win();
        }
    }
}
