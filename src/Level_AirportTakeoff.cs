/*
 * Builds a two-step replay level: take off from an airport chosen at random from the active
 * scene's scenario (ARP1 if none matches), then fly freely around it. Unlike the landing levels,
 * base.Awake() runs first and no start fields are set here. The takeoff step is given the
 * TakeoffTag's position and yaw instead.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_AirportTakeoff : Level_Replay
{
	protected override void Awake ()
	{
		base.Awake ();

        string targetName = "ARP1";
        string ScenaAttiva = SceneManager.GetActiveScene().name;
        ScenarioItem s = Master.ScenariosAvailable.FirstOrDefault(a => a.Scene == ScenaAttiva);
        if (s != null)
        {
            targetName = s.GetRandomAirport();
        }

        GameObject takeoffTag = Level.FindGO(GameObject.Find(targetName), "TakeoffTag");

		//Step 1
		LevelStep_TakeOff step_takeoff = new LevelStep_TakeOff();
		step_takeoff.TargetName = targetName; 
		step_takeoff.TargetGO = GameObject.Find(targetName); 
		step_takeoff.MessageBriefing = Localization.Get("msg_takeoffairbase");
		step_takeoff.Message = TextMessageEntity.CreateLocalized("msg_takeoffairbase");

		// The runway pose comes straight from the tag, with no offset and no reversed heading.
		step_takeoff.StartPosition = takeoffTag.transform.position;
		step_takeoff.StartAngle = takeoffTag.transform.eulerAngles.y;
		step_takeoff.Distance = 1000f;

		Steps.Add(step_takeoff);

		//Step 2
		LevelStep_FreeFlight step_freeflight = new LevelStep_FreeFlight();
		step_freeflight.TargetName = targetName; 
		step_freeflight.TargetGO = GameObject.Find(targetName); 
		step_freeflight.MessageBriefing = Localization.Get ("msg_freeflight");
		step_freeflight.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
		Steps.Add(step_freeflight);
	}
}
