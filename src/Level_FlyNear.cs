/*
 * Scores a challenge by the closest distance the aircraft reaches to the targetWPT1 waypoint
 * during one free-flight step, and treats a timeout as a win so that the best distance is saved
 * when time runs out.
 */
using UnityEngine;

public class Level_FlyNear : Level_Challenge
{
	public GameObject targetWPT1;

	protected override void Awake ()
	{
		base.Awake ();

		//Step 1
		LevelStep_FreeFlight step_freeflight = new LevelStep_FreeFlight();
		step_freeflight.TargetGO = targetWPT1; 
		step_freeflight.TargetName = "WPT"; 
		step_freeflight.MessageBriefing = Localization.Get ("msg_flynear");
		step_freeflight.Message = TextMessageEntity.CreateLocalized("msg_flynear");
		Steps.Add(step_freeflight);
	}

	public override void Win ()
	{
        Master.SelectedPlayBox.SaveScore(Score);
        base.Win ();
	}
    
    public override void LevelTimeOut ()
	{
        Win();
    }     

    public void Update ()
	{
        // Tracking runs only in live, unpaused play with the aircraft in flight, so replays and pauses
        // never change the score.
        if (!Master.Replay && Master.GameState == eGameState.PLAYING && !Master.Paused && ActiveAircraft.Stato == eAereoState.INVOLO)
		{
			float dist = Vector3.Distance(ActiveAircraft.transform.position, targetWPT1.transform.position);
			// A Score of 0 means no sample has been taken yet, so the first reading is kept. After
			// that only a closer distance replaces it: 800 then 650 gives 650, and a later 900 is
			// ignored.
			if (dist < Score || Score == 0)
			{
				Score = dist;
				SingleControls["Score"].GetComponent<GUI_Score_Label>().UpdateScore();
			}
		}
	}       
}
