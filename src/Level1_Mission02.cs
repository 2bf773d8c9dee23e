/*
 * Sets up a mission in which the player takes off from ARP1, follows the scripted F182 aircraft,
 * flies back toward ARP1 and lands there. Awake first places F182 and links its trajectory trigger
 * to the carrier, then adds four steps in order. It also schedules startF182 six seconds later, so
 * F182 begins moving only after the mission has been built.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level1_Mission02 : Level_Mission {
    public GameObject F182;
    protected override void Awake() {
        base.Awake();
        // Places F182 at a fixed world position with a yaw of 180 degrees before any step refers
        // to it.
        F182.GetComponent<TrajectoryControllerAircraft>().SetPosition(null,new Vector3(1287f,156.7f,14959f),new Vector3(0.0f,180.0f,0.0f));
        // Both hierarchy paths must exist in the scene. GameObject.Find returns null when a path
        // is missing, and the chained call then throws during Awake.
        GameObject.Find("level1Mission02(Clone)/Trajectory/TRJ260").GetComponent<TrajectoryTriggerAircraft2>().NextTarget=GameObject.Find("Carrier/CAR/TRJCAR").transform;
        // The take-off step copies this marker's position and yaw, so ARP1 must have a child named
        // "TakeoffTag".
        GameObject go=Level.FindGO(GameObject.Find("ARP1"),"TakeoffTag");
        //взлёт
        LevelStep_TakeOff takeof=new LevelStep_TakeOff();
        takeof.TargetName="RED2";
        takeof.TargetGO=GameObject.Find("F182");
        takeof.MessageBriefing=Localization.Get("msg_takeoffairbase");
        takeof.Message=TextMessageEntity.CreateLocalized("msg_level1mission02_01");
        takeof.StartPosition=go.transform.position;
        takeof.StartAngle=go.transform.eulerAngles.y;
        takeof.Distance=1000f;
        Steps.Add(takeof);
        //следовать за f-182
        LevelStep_Follow follow=new LevelStep_Follow();
        follow.TargetGO=GameObject.Find("F182");
        follow.TargetName="RED2";
        follow.MessageBriefing=Localization.Get("msg_followred2");
        follow.Message=TextMessageEntity.CreateLocalized("msg_level1mission02_02");
        follow.Distance=4000f;
        Steps.Add(follow);
        //лететь к аэродрому
        LevelStep_FlyTo levelStep_FlyToBase=new LevelStep_FlyTo();
        levelStep_FlyToBase.TargetGO=GameObject.Find("ARP1");
        levelStep_FlyToBase.TargetName="ARP1";
        levelStep_FlyToBase.Message=TextMessageEntity.CreateLocalized("msg_level1mission02_03");
        levelStep_FlyToBase.Distance=5000f;
        levelStep_FlyToBase.AudioClipName="flyairbase";
        Steps.Add(levelStep_FlyToBase);
        //посадка
        LevelStep_LandingAirbase landing=new LevelStep_LandingAirbase();
        landing.TargetGO=GameObject.Find("ARP1");
        landing.TargetName="ARP1";
        landing.MessageBriefing=Localization.Get("msg_landonairbase");
        landing.Message=TextMessageEntity.CreateLocalized("msg_clearedland");
        landing.AudioClipName="landairbase";
        Steps.Add(landing);
        // Invoke looks the method up by its name string. Renaming startF182 without updating this
        // string stops F182 from starting, and no compile error appears.
        Invoke("startF182",6f);
    }
    private void F182Carrier() {
        F182.transform.parent=General.ActiveAvionics.goCarrierShip.transform;
        F182.transform.localEulerAngles=new Vector3(0f,F182.transform.localEulerAngles.y,0f);
        F182.GetComponent<Rigidbody>().isKinematic=true;
    }
    private void FollowCompleted() {
        // Completes the step only when the current step is a follow step; at any other step the
        // call does nothing.
        if(CurrentStep is LevelStep_Follow) {
            (CurrentStep as LevelStep_Follow).Complete();
        }
    }
    private void startF182() {
        // Turns the burners on, points F182 at trajectory target index 0 and sets its target speed
        // to 60.
        F182.GetComponent<Aircraft2>().SetBurnsOn();
        F182.GetComponent<TrajectoryControllerAircraft>().SetNextTarget(0);
        F182.GetComponent<TrajectoryControllerAircraft>().SetTargetSpeed(60f);
    }
}
