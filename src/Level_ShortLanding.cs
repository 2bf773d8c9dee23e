/*
 * Runs a short-landing challenge at the level's airport. Awake adds a fly-to step and a landing
 * step and looks up the two runway-start markers. Update turns the ground roll after touchdown
 * into a distance score, which is saved on a win.
 */
using UnityEngine;

public class Level_ShortLanding : Level_Challenge
{
    /// <summary>
    /// Zero means no touchdown distance has been taken yet; the first landed frame records the
    /// distance to each runway start.
    /// </summary>
    private float touchDistance1 = 0.0F;
    private float touchDistance2 = 0.0F;

    private Transform runwayStart1;
    private Transform runwayStart2;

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

        runwayStart1 = Master.FindGO(Landing2.TargetGO.transform, "runwaystart1");
        runwayStart2 = Master.FindGO(Landing2.TargetGO.transform, "runwaystart2");
    }

    public override void Win()
    {
        Master.SelectedPlayBox.SaveScore(Level.ActiveLevel.Score);

        base.Win();
    }

    public void Update()
    {
        if (!Master.Replay && Master.GameState == eGameState.PLAYING && !Master.Paused)
        {
            if (ActiveAircraft.Stato == eAereoState.ATERRA && ActiveAircraft.AtterratoIn == Airport)
            {
                float d1 = Vector3.Distance(ActiveAircraft.transform.position, runwayStart1.position);
                float d2 = Vector3.Distance(ActiveAircraft.transform.position, runwayStart2.position);

                if (touchDistance1 == 0.0F) touchDistance1 = d1;
                if (touchDistance2 == 0.0F) touchDistance2 = d2;

                // Scoring waits until d1 differs from its touchdown value by at least 20. If the
                // aircraft moved away from runway start 1 the score is d1, otherwise d2, and the
                // score only grows. Touching down 300 from start 1 and rolling on to 325 scores at
                // least 325.
                if (Mathf.Abs(d1 - touchDistance1) >= 20.0F)
                {
                    if (d1 - touchDistance1 >= 10.0F)
                        Score = Mathf.Max(Score, d1);
                    else Score = Mathf.Max(Score, d2);
                }

                SingleControls["Score"].GetComponent<GUI_Score_Label>().UpdateScore("{0:#,##0.00}", Master.SelectedPlayBox.formatUnit());
            }
            else if (ActiveAircraft.Stato == eAereoState.ATTERRATOHANGAR)
            {
                // In the ATTERRATOHANGAR state the score drops back to zero and the label is
                // refreshed with its default format.
                Score = 0;

                SingleControls["Score"].GetComponent<GUI_Score_Label>().UpdateScore();
            }
        }
    }
}
