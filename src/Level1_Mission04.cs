/*
 * Builds a six-step low-level reconnaissance mission. The player departs (from the carrier deck,
 * or by the taxi variant when AircraftItem.CarrierEnabled is false), stays under an altitude limit
 * on the way to "OIL", photographs it, flies back to ARP1 and lands. The four middle steps, from
 * the low flight through the return leg, share an AltLimit of 165; the departure and landing steps
 * set none. Steps run in the order they are added.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level1_Mission04 : Level_Mission {
    protected override void Awake() {
        base.Awake();

        if(AircraftItem.CarrierEnabled) {
            //взлёт с авианосца
            LevelStep_TakeOffCarrier levelStep_TakeOffCarrier=new LevelStep_TakeOffCarrier();
            levelStep_TakeOffCarrier.TargetName="OIL";
            levelStep_TakeOffCarrier.TargetGO=GameObject.Find("OIL");
            levelStep_TakeOffCarrier.Distance=1000f;
            levelStep_TakeOffCarrier.MessageBriefing=Localization.Get("msg_takeoffcarrier");
            levelStep_TakeOffCarrier.Message=TextMessageEntity.CreateLocalized("msg_clearedtakeoff");// "Клиар фор тейкофф (взлет разрешен)";
            levelStep_TakeOffCarrier.AudioClipName="takeoffcarrier";
            Steps.Add(levelStep_TakeOffCarrier);
        } else {
            LevelStep_TakeOffCarrierTaxi step=new LevelStep_TakeOffCarrierTaxi();
            step.TargetName="OIL";
            step.TargetGO=GameObject.Find("OIL");
            step.Distance=1000f;
            step.MessageBriefing=Localization.Get("msg_takeoffcarrier");
            step.Message=TextMessageEntity.CreateLocalized("msg_takeoffcarrier");// "Клиар фор тейкофф (взлет разрешен)";
            Steps.Add(step);
        }
        //под радарами
        LevelStep levelStep_FlyUnder500=new LevelStep_FlyUnder();
        levelStep_FlyUnder500.TargetName="OIL";
        levelStep_FlyUnder500.TargetGO=GameObject.Find("OIL");
        levelStep_FlyUnder500.AltLimit=165f;
        levelStep_FlyUnder500.Message=TextMessageEntity.CreateLocalized("msg_flyunder500");//Лети под радарами - ниже 500 футов AGL"
        levelStep_FlyUnder500.AudioClipName="avoidradars500";
        Steps.Add(levelStep_FlyUnder500);
        // The variable is typed as LevelStep so it can be reused for this second step. The first
        // step is already stored in Steps, so reassigning the variable leaves that step as it was.
        levelStep_FlyUnder500=new LevelStep_FlyTo ();
        levelStep_FlyUnder500.TargetName="OIL";
        levelStep_FlyUnder500.TargetGO=GameObject.Find("OIL");
        levelStep_FlyUnder500.AltLimit=165f;
        levelStep_FlyUnder500.Distance=2500f;
        levelStep_FlyUnder500.Message=TextMessageEntity.CreateLocalized("msg_flytotarget");//"Лечу к цели."	
        levelStep_FlyUnder500.AudioClipName="flytotarget";
        Steps.Add(levelStep_FlyUnder500);
        //фотографи         
        LevelStep levelStep_Reconnaissance=new LevelStep_Recoinssance();
        levelStep_Reconnaissance.TargetName="OIL";
        levelStep_Reconnaissance.TargetGO=GameObject.Find("OIL");
        levelStep_Reconnaissance.AltLimit=165f;
        levelStep_Reconnaissance.Distance=2000f;
        levelStep_Reconnaissance.MessageBriefing=Localization.Get("msg_level1mission04_01");
        levelStep_Reconnaissance.Message=TextMessageEntity.CreateLocalized("msg_approachrecord");//"Подойдите ближе для создания полного объема записи и идентификации объекта.";
        levelStep_Reconnaissance.AudioClipName="approachrecord";
        Steps.Add(levelStep_Reconnaissance);

        //лететь к аэродрому
        LevelStep_FlyTo levelStep_FlyToBase=new LevelStep_FlyTo();
        levelStep_FlyToBase.TargetGO=GameObject.Find("ARP1");
        // The altitude limit stays in force on the return leg as well, not only near the target.
        levelStep_FlyToBase.AltLimit=165f;
        levelStep_FlyToBase.TargetName="ARP1";
        levelStep_FlyToBase.Message=TextMessageEntity.CreateLocalized("msg_flytoairbase");// "Пролети 5 миль в направлении аэродрома.";
        levelStep_FlyToBase.Distance=5000f;
        levelStep_FlyToBase.AudioClipName="flyairbase";
        Steps.Add(levelStep_FlyToBase);

        //посадка на аэродром
        LevelStep_LandingAirbase levelStep_LandingAirbase=new LevelStep_LandingAirbase();
        // No AltLimit is set for the landing step, unlike the four steps before it.
        levelStep_LandingAirbase.TargetGO=GameObject.Find("ARP1");
        levelStep_LandingAirbase.TargetName="ARP1";
        levelStep_LandingAirbase.MessageBriefing=Localization.Get("msg_landonairbase");
        levelStep_LandingAirbase.Message=TextMessageEntity.CreateLocalized("msg_clearedland");// "Посадите ваш самолет на аэродром.";
        levelStep_LandingAirbase.AudioClipName="landairbase";
        Steps.Add(levelStep_LandingAirbase);
    }
}
