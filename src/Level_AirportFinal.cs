/*
 * Sets up a three-step replay level around one airport: fly within 5000 units of it, land there,
 * then fly freely. The airport is picked at random from the scenario whose scene matches the
 * active scene, falling back to ARP1. The start pose is placed relative to that airport's
 * TakeoffTag child.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_AirportFinal : Level_Replay
{
	protected override void Awake ()
	{
        string targetName = "ARP1";

        string ScenaAttiva = SceneManager.GetActiveScene().name;
        // FirstOrDefault returns null when no scenario lists this scene, which keeps the ARP1
        // default.
        ScenarioItem s = Master.ScenariosAvailable.FirstOrDefault(a => a.Scene == ScenaAttiva);
        if (s != null)
        {
            targetName = s.GetRandomAirport();
        }

        GameObject takeoffTag = Level.FindGO(GameObject.Find(targetName), "TakeoffTag");
        // The start point lies 6500 units along the tag's forward axis: with the tag at the origin
        // and yaw 0 that is (0, 6500), and the added 180 degrees turns the aircraft back toward
        // the tag.
        Vector3 pos = takeoffTag.transform.position + takeoffTag.transform.forward * 6500f;
		StartX = pos.x;
		StartZ = pos.z;
		StartRotationY = takeoffTag.transform.eulerAngles.y + 180f;

		base.Awake ();

        //Step 1
        LevelStep_FlyTo step_flytoairbase = new LevelStep_FlyTo();
        step_flytoairbase.TargetGO = GameObject.Find(targetName);
        step_flytoairbase.TargetName = targetName;
        step_flytoairbase.MessageBriefing = Localization.Get ("msg_flytoairbase");
		step_flytoairbase.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
		step_flytoairbase.Distance = 5000f;
		step_flytoairbase.AudioClipName = "flyairbase";
		Steps.Add(step_flytoairbase);

        //Step 2
        LevelStep_LandingAirbase step_land = new LevelStep_LandingAirbase();
        step_land.TargetGO = GameObject.Find(targetName); 
        step_land.TargetName = targetName;
        step_land.MessageBriefing = Localization.Get ("msg_landonairbase");
		step_land.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
		step_land.AudioClipName = "landairbase";
		Steps.Add(step_land);

        //Step 3
        LevelStep_FreeFlight step_freeflight = new LevelStep_FreeFlight();
		step_freeflight.MessageBriefing = Localization.Get ("msg_freeflight");
		step_freeflight.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
		Steps.Add(step_freeflight);
	}
}
