/*
 * Challenge in which the aircraft flies to within 500 units of the airport named by Airport and
 * then completes the hangar landing step there. The level time is saved to the play box on win.
 */
using UnityEngine;

public class Level_Hangar : Level_Challenge
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep_FlyTo gotoAirportstep = new LevelStep_FlyTo();
        gotoAirportstep.TargetGO = GameObject.Find(Airport);
        gotoAirportstep.TargetName = Airport;
        gotoAirportstep.MessageBriefing = Localization.Get("msg_flytoairbase");
        gotoAirportstep.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
        gotoAirportstep.Distance = 500f;
        gotoAirportstep.AudioClipName = "flyairbase";
        Steps.Add(gotoAirportstep);

        LevelStep_LandingHangar landingHangar = new LevelStep_LandingHangar();
        landingHangar.TargetGO = GameObject.Find(Airport);
        landingHangar.TargetName = Airport;
        landingHangar.MessageBriefing = Localization.Get("msg_hangar");
        landingHangar.Message = TextMessageEntity.CreateLocalized("msg_hangar");
        Steps.Add(landingHangar);
    }

    public override void Win()
    {
        Master.SelectedPlayBox.SaveScore(LevelTime);
        base.Win();
    }
}
