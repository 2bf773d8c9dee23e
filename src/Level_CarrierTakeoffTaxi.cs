/*
 * Same layout as the carrier takeoff level, but the first step is the taxi variant of the carrier
 * takeoff. It also uses the 1000-unit distance, the "CAR" label and the "msg_takeoffcarrier"
 * texts, and it too keeps the carrier as the target of the free-flight step that follows.
 */
using UnityEngine;

public class Level_CarrierTakeoffTaxi : Level_Replay
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep_TakeOffCarrierTaxi takeOffCarrierTaxiStep = new LevelStep_TakeOffCarrierTaxi();
        takeOffCarrierTaxiStep.TargetName = "CAR";
        takeOffCarrierTaxiStep.TargetGO = GameObject.Find("Carrier");
        takeOffCarrierTaxiStep.Distance = 1000f;
        takeOffCarrierTaxiStep.MessageBriefing = Localization.Get("msg_takeoffcarrier");
        takeOffCarrierTaxiStep.Message = TextMessageEntity.CreateLocalized("msg_takeoffcarrier");
        Steps.Add(takeOffCarrierTaxiStep);

        LevelStep_FreeFlight freeFlightStep = new LevelStep_FreeFlight();
        freeFlightStep.TargetName = "CAR";
        freeFlightStep.TargetGO = GameObject.Find("Carrier");
        freeFlightStep.MessageBriefing = Localization.Get("msg_freeflight");
        freeFlightStep.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(freeFlightStep);
    }
}
