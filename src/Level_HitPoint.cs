/*
 * Challenge that scores how close the aircraft lands to a marker on the runway. After the fly-to
 * and landing steps, it spawns a target cylinder between the airport's "runwaystart1" and
 * "runwaystart2" child transforms, at the fraction relativePosition along that line. Update keeps
 * Score current during live play only. In the air, Score is the distance to the cylinder while
 * inside 400 units and 0 otherwise. Once the aircraft is on the ground at Airport, the first
 * measured distance is frozen as the score, and Win saves it to the play box.
 */
using UnityEngine;

public class Level_HitPoint : Level_Challenge
{

    /// <summary>
    /// Fraction along the runway line: 0 puts the cylinder at runwaystart1 and 1 at runwaystart2.
    /// </summary>
    public float relativePosition = 0.5f;

    protected override void Awake()
    {
        base.Awake();

        LevelStep_FlyTo gotoAirportstep = new LevelStep_FlyTo();
        gotoAirportstep.TargetGO = GameObject.Find(Airport);
        gotoAirportstep.TargetName = Airport;
        gotoAirportstep.MessageBriefing = Localization.Get("msg_flytoairbase");
        gotoAirportstep.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
        gotoAirportstep.Distance = 5000f;
        gotoAirportstep.AudioClipName = "flyairbase";        
        Steps.Add(gotoAirportstep);

        LevelStep_LandingAirbase landingAirbaseStep = new LevelStep_LandingAirbase();
        landingAirbaseStep.TargetGO = GameObject.Find(Airport);
        landingAirbaseStep.TargetName = Airport;
        landingAirbaseStep.MessageBriefing = Localization.Get("msg_landonairbase");
        landingAirbaseStep.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
        landingAirbaseStep.AudioClipName = "landairbase";
        Steps.Add(landingAirbaseStep);

        runwayStart1 = Master.FindGO(landingAirbaseStep.TargetGO.transform, "runwaystart1");
        runwayStart2 = Master.FindGO(landingAirbaseStep.TargetGO.transform, "runwaystart2");
        // Example: runway starts at (0,0,0) and (2000,0,0) with relativePosition 0.5 put the
        // cylinder at (1000,0,0); 0.25 puts it at (500,0,0).
        targetCylinder = GameObject.Instantiate(Resources.Load("Scene/TargetCylinder"), Vector3.Lerp(runwayStart1.position, runwayStart2.position, relativePosition), Quaternion.identity) as GameObject;
    }

    public override void Win()
    {
        Master.SelectedPlayBox.SaveScore(Score);
        base.Win();
    }

    /// <summary>
    /// Zero means no landing distance has been taken yet. Once set, it is not recomputed, so the
    /// first ground contact at Airport fixes the score.
    /// </summary>
    float distance = 0;
    Transform runwayStart1;
    Transform runwayStart2;
    GameObject targetCylinder;

    public void Update()
    {
        if (!Master.Replay)
        {
            if ((Master.GameState == eGameState.PLAYING) && !Master.Paused)
            {
                // AtterratoIn is compared with Airport, so touching down anywhere else does not
                // count.
                if (ActiveAircraft.Stato == eAereoState.ATERRA && ActiveAircraft.AtterratoIn == Airport)
                {
                    if (distance == 0)
                    {
                        distance = Vector3.Distance(ActiveAircraft.transform.position, targetCylinder.transform.position);
                        Score = distance;
                    }
                    ((GUI_Score_Label)SingleControls["Score"]).UpdateScore("{0:#,##0.00}", Master.SelectedPlayBox.formatUnit());

                }
                else if (ActiveAircraft.Stato == eAereoState.INVOLO)
                {
                    float currentDistance = Vector3.Distance(ActiveAircraft.transform.position, targetCylinder.transform.position);
                    // Inside 400 units the live distance is shown; outside it, Score drops to 0.
                    if (currentDistance < 400)
                    {
                        Score = currentDistance;
                        ((GUI_Score_Label)SingleControls["Score"]).UpdateScore();
                    }
                    else
                    {
                        Score = 0;
                        ((GUI_Score_Label)SingleControls["Score"]).UpdateScore();
                    }
                }
            }
        }
    }
}
