/*
 * Builds the flight plan for this mission when the scene object wakes. There are three steps: a
 * departure chosen by AircraftItem.CarrierEnabled, a leg toward ARP1 and a landing at ARP1. Steps
 * run in the order they are added to Steps, so the departure always comes first.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level1_Mission01 : Level_Mission {
    protected override void Awake() {
        base.Awake();

        if(AircraftItem.CarrierEnabled) {
            //взлёт с авианосца
            Steps.Add(new LevelStep_TakeOffCarrier());
            // Steps[Steps.Count-1] is the step just added. These lines configure the carrier
            // take-off before any other step joins the list.
            Steps[Steps.Count-1].TargetName="ARP1";
            Steps[Steps.Count-1].TargetGO=GameObject.Find("ARP1");
            Steps[Steps.Count-1].Distance=1000f;
            Steps[Steps.Count-1].MessageBriefing=Localization.Get("msg_takeoffcarrier");
            Steps[Steps.Count-1].Message=TextMessageEntity.CreateLocalized("msg_takeoffcarrier");// "Клиар фор тейкофф (взлет разрешен)";
            Steps[Steps.Count-1].AudioClipName="takeoffcarrier";
        } else {
            // When CarrierEnabled is false, the taxi variant is used instead. It aims at the
            // "Carrier" scene object under the name "CAR" rather than at ARP1.
            LevelStep_TakeOffCarrierTaxi step=new LevelStep_TakeOffCarrierTaxi();
            step.TargetName="CAR";
            step.TargetGO=GameObject.Find("Carrier");
            step.Distance=1000f;
            step.MessageBriefing=Localization.Get("msg_takeoffcarrier");
            step.Message=TextMessageEntity.CreateLocalized("msg_takeoffcarrier");// "Клиар фор тейкофф (взлет разрешен)";
            Steps.Add(step);
        }
        //лететь к аэродрому
        LevelStep_FlyTo levelStep_FlyToBase=new LevelStep_FlyTo();
        levelStep_FlyToBase.TargetGO=GameObject.Find("ARP1");
        levelStep_FlyToBase.TargetName="ARP1";
        levelStep_FlyToBase.MessageBriefing=Localization.Get("msg_flytoairbase");
        levelStep_FlyToBase.Message=TextMessageEntity.CreateLocalized("msg_flytoairbase");// "Пролети 5 миль в направлении аэродрома.";
        // This leg uses a Distance of 8000, against 1000 for the departure.
        levelStep_FlyToBase.Distance=8000f;
        levelStep_FlyToBase.AudioClipName="flyairbase";
        Steps.Add(levelStep_FlyToBase);

        //посадка на аэродром
        Steps.Add(new LevelStep_LandingAirbase());
        Steps[Steps.Count-1].TargetGO=GameObject.Find("ARP1");
        Steps[Steps.Count-1].TargetName="ARP1";
        Steps[Steps.Count-1].MessageBriefing=Localization.Get("msg_landonairbase");
        Steps[Steps.Count-1].Message=TextMessageEntity.CreateLocalized("msg_landonairbase");// "Посадите ваш самолет на аэродром.";
        Steps[Steps.Count-1].AudioClipName="landairbase";
    }
}
