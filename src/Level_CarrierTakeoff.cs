/*
 * Defines a carrier takeoff level with two steps: take off from the object named "Carrier" and get
 * 1000 units away, then free flight. The free-flight step keeps the carrier as its target and
 * label.
 */
using UnityEngine;

public class Level_CarrierTakeoff : Level_Replay
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep_TakeOffCarrier takeOffCarrierStep = new LevelStep_TakeOffCarrier();
        takeOffCarrierStep.TargetName = "CAR";
        takeOffCarrierStep.TargetGO = GameObject.Find("Carrier");
        takeOffCarrierStep.Distance = 1000f;
        takeOffCarrierStep.MessageBriefing = Localization.Get("msg_takeoffcarrier");
        takeOffCarrierStep.Message = TextMessageEntity.CreateLocalized("msg_takeoffcarrier");
        Steps.Add(takeOffCarrierStep);

        LevelStep_FreeFlight freeFlightStep = new LevelStep_FreeFlight();
        freeFlightStep.TargetName = "CAR";
        freeFlightStep.TargetGO = GameObject.Find("Carrier");
        freeFlightStep.MessageBriefing = Localization.Get("msg_freeflight");
        freeFlightStep.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(freeFlightStep);
    }
}
