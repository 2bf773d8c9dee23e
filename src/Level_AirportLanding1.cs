/*
 * Starts a free-flight replay level 2500 units out along the ARP1 TakeoffTag's forward axis,
 * turned 180 degrees to face back toward it, with the start values assigned before base.Awake()
 * runs.
 */
using UnityEngine;

public class Level_AirportLanding1 : Level_Replay
{
	protected override void Awake ()
	{
		string targetName = "ARP1";

		GameObject takeoffTag = Level.FindGO(GameObject.Find(targetName), "TakeoffTag");
		Vector3 pos = takeoffTag.transform.position + takeoffTag.transform.forward * 2500f;
		StartX = pos.x;
		StartZ = pos.z;
		StartRotationY = takeoffTag.transform.eulerAngles.y+ 180f;

		base.Awake ();

		//Step 1
		LevelStep_FreeFlight step_freeflight = new LevelStep_FreeFlight();
		step_freeflight.MessageBriefing = Localization.Get ("msg_freeflight");
		step_freeflight.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
		Steps.Add(step_freeflight);
	}
}
