using UnityEngine;

public class Level_SoftLanding : Level_Challenge
{
    /// <summary>
    /// -9999 is a sentinel meaning the landing speed has not been captured yet; Update stops
    /// running once it holds any other value.
    /// </summary>
    private float landingVerticalSpeed = -9999.0F;

    protected override void Awake()
    {
        base.Awake();

        LevelStep_FlyTo Fly2 = new LevelStep_FlyTo();
        Fly2.TargetGO = GameObject.Find(Airport);
        Fly2.TargetName = Airport; // deve corrispondere con un elemento in GUIGauges
        Fly2.MessageBriefing = Localization.Get("msg_flytoairbase");
        Fly2.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
        Fly2.Distance = 5000.0F;
        Fly2.AudioClipName = "flyairbase";
        Steps.Add(Fly2);

        LevelStep_LandingAirbase Landing2 = new LevelStep_LandingAirbase();
        Landing2.TargetGO = GameObject.Find(Airport);
        Landing2.TargetName = Airport; // deve corrispondere con un elemento in GUIGauges
        Landing2.MessageBriefing = Localization.Get("msg_landonairbase");
        Landing2.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
        Landing2.AudioClipName = "landairbase";
        Steps.Add(Landing2);
    }

    public override void Win()
    {
        Master.SelectedPlayBox.SaveScore(landingVerticalSpeed);

        base.Win();
    }

    public void Update()
    {
        if (!Master.Replay && Master.GameState == eGameState.PLAYING && !Master.Paused && landingVerticalSpeed == -9999.0F)
        {
            if (Level.ActiveLevel.ActiveAircraft.Stato == eAereoState.INVOLO)
            {
                // While in flight the score follows the downward speed magnitude each
                // frame. The first frame landed at the airport freezes the last value as the landing
                // speed.
                Score = Vector3.Project(ActiveAircraft.Velocity, Vector3.down).magnitude;

                SingleControls["Score"].GetComponent<GUI_Score_Label>().UpdateScore("{0:#,##0.00}", Master.SelectedPlayBox.formatUnit());
            } else if (ActiveAircraft.AtterratoIn == Airport)
            {
                landingVerticalSpeed = Score;
            }
        }
    }
}
