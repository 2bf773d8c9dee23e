/*
 * Sets up a three-step mission: take off from ARP1, fly toward the "Carrier" object until within a
 * Distance of 3000, then land on the carrier. The take-off start pose comes from the "TakeoffTag"
 * child of ARP1, which is looked up once and used for both position and heading.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level1_Mission03 : Level_Mission {
    protected override void Awake() {
        base.Awake();
        //Аэродром
        GameObject takeoffTag=Level.FindGO(GameObject.Find("ARP1"),"TakeoffTag");
        //взлёт
        LevelStep_TakeOff takeof=new LevelStep_TakeOff();
        takeof.TargetName="ARP1";
        takeof.TargetGO=GameObject.Find("ARP1");
        takeof.MessageBriefing=Localization.Get("msg_takeoffairbase");
        takeof.Message=TextMessageEntity.CreateLocalized("msg_takeoffairbase");//"Клиар фор тейкофф (взлет разрешен)";
        takeof.StartPosition=takeoffTag.transform.position;
        // Only the marker's yaw becomes the start angle; its pitch and roll are not used.
        takeof.StartAngle=takeoffTag.transform.eulerAngles.y;
        takeof.Distance=1000f;
        takeof.AudioClipName="takeoffairbase";
        Steps.Add(takeof);
        //к авианосцу
        LevelStep_FlyTo flyto=new LevelStep_FlyTo();
        // The approach step and the landing step both target the same "Carrier" object under the
        // name "CAR".
        flyto.TargetGO=GameObject.Find("Carrier");
        flyto.TargetName="CAR";
        flyto.MessageBriefing=Localization.Get("msg_flytocarrier");
        flyto.Message=TextMessageEntity.CreateLocalized("msg_flytocarrier"); // "Лететь к авианосцу";
        flyto.Distance=3000f;
        flyto.AudioClipName="flycarrier";
        Steps.Add(flyto);

        //посадка на авианосец
        LevelStep_LandingCarrier landing=new LevelStep_LandingCarrier();
        landing.TargetGO=GameObject.Find("Carrier");
        landing.TargetName="CAR";
        landing.MessageBriefing=Localization.Get("msg_landoncarrier");
        landing.Message=TextMessageEntity.CreateLocalized("msg_clearedland");
        landing.AudioClipName="landcarrier";
        Steps.Add(landing);
    }
}
