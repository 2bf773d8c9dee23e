/*
 * Challenge level that times a carrier landing. It adds only two steps, a fly-to with a short
 * 500-unit distance and the carrier landing, with no free-flight step afterwards. Aircraft and
 * weather come from the play box through Level_Challenge.
 */
using UnityEngine;

public class Level_FastCarrierLanding : Level_Challenge
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep_FlyTo flyToStep = new LevelStep_FlyTo();
        flyToStep.TargetGO = GameObject.Find("Carrier");
        flyToStep.TargetName = "CAR";
        flyToStep.MessageBriefing = Localization.Get("msg_flytocarrier");
        flyToStep.Message = TextMessageEntity.CreateLocalized("msg_flytocarrier");
        flyToStep.Distance = 500f;
        flyToStep.AudioClipName = "flycarrier";
        Steps.Add(flyToStep);

        LevelStep_LandingCarrier landingCarrierStep = new LevelStep_LandingCarrier();
        landingCarrierStep.TargetGO = GameObject.Find("Carrier");
        landingCarrierStep.TargetName = "CAR";
        landingCarrierStep.MessageBriefing = Localization.Get("msg_landoncarrier");
        landingCarrierStep.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
        landingCarrierStep.AudioClipName = "land";
        Steps.Add(landingCarrierStep);
    }

    public override void Win()
    {
        // The score saved is the elapsed level time, and it is saved before the base win logic
        // runs.
        Master.SelectedPlayBox.SaveScore(LevelTime);
        base.Win();
    }
}
