/*
 * Defines the plain carrier landing level as three steps in order: fly to within 3000 units of the
 * object named "Carrier", land on it, then fly freely. Both targeted steps look up "Carrier" by
 * name but show "CAR" as their label. Unlike the carrier-final level, it leaves the aircraft at
 * whatever start the base setup gives it.
 */
using UnityEngine;

public class Level_CarrierLanding : Level_Replay
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep_FlyTo flyToStep = new LevelStep_FlyTo();
        flyToStep.TargetGO = GameObject.Find("Carrier");
        flyToStep.TargetName = "CAR";
        flyToStep.MessageBriefing = Localization.Get("msg_flytocarrier");
        flyToStep.Message = TextMessageEntity.CreateLocalized("msg_flytocarrier");
        flyToStep.Distance = 3000f;
        flyToStep.AudioClipName = "flycarrier";
        Steps.Add(flyToStep);

        LevelStep_LandingCarrier landingCarrierStep = new LevelStep_LandingCarrier();
        landingCarrierStep.TargetGO = GameObject.Find("Carrier");
        landingCarrierStep.TargetName = "CAR";
        landingCarrierStep.MessageBriefing = Localization.Get("msg_landoncarrier");
        landingCarrierStep.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
        landingCarrierStep.AudioClipName = "landcarrier";
        Steps.Add(landingCarrierStep);

        LevelStep_FreeFlight freeFlightStep = new LevelStep_FreeFlight();
        freeFlightStep.MessageBriefing = Localization.Get("msg_freeflight");
        freeFlightStep.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(freeFlightStep);
    }
}
