/*
 * Builds a round-trip challenge. Awake fills the inherited Steps list, in play order, with four
 * steps: a take-off from the level's Airport, a climb to altitudeToReach feet, a flight back to
 * the same place and a landing there. Win saves the score with LevelTime and then runs the base
 * win logic. An Airport value of "CAR" selects the carrier variants, which use the scene object
 * named "Carrier". Any other value is used as the name of an airbase object, whose child
 * "TakeoffTag" sets the start pose.
 */
using UnityEngine;

/// <summary>
/// Level.
/// </summary>
public class Level_TakeoffLanding : Level_Challenge
{
	// Values
	public float altitudeToReach=10000f; // piedi
	
	/// <summary>
	/// Inits the level.
	/// </summary>
	protected override void Awake()
	{
		// Call base
		base.Awake();
		
		// Init steps here
		if (Airport=="CAR")
		{
			// Setup take-off from carrier
			LevelStep_TakeOffCarrier StepTO = new LevelStep_TakeOffCarrier();
			StepTO.TargetName = "CAR";
			// The carrier is looked up by the fixed name "Carrier", not by Airport, so the scene
			// must contain an object with exactly that name.
			StepTO.TargetGO = GameObject.Find("Carrier");
			StepTO.Distance = 1000f; // feet
			StepTO.MessageBriefing = Localization.Get("msg_takeoffcarrier");
			StepTO.Message = TextMessageEntity.CreateLocalized("msg_takeoffcarrier");
			Steps.Add(StepTO);
		}
		else
		{
			// Setup take-off from airbase
			GameObject TakeoffTag = Level.FindGO(GameObject.Find(Airport), "TakeoffTag");
			
			LevelStep_TakeOff StepTO = new LevelStep_TakeOff();
			StepTO.TargetName = Airport;
			StepTO.TargetGO = GameObject.Find(Airport);
			StepTO.MessageBriefing = Localization.Get("msg_takeoffairbase");
			StepTO.Message = TextMessageEntity.CreateLocalized("msg_takeoffairbase");
			// The aircraft starts at the tag's world position and takes only its yaw (rotation
			// about Y); the tag's pitch and roll are not used.
			StepTO.StartPosition = TakeoffTag.transform.position;
			StepTO.StartAngle = TakeoffTag.transform.eulerAngles.y;
			StepTO.Distance = 1000f; // feet
			Steps.Add(StepTO);
		}
		
		// Add FlyUpTo
		Steps.Add(new LevelStep_FlyUpTo());
		// Steps[Steps.Count-1] addresses the FlyUpTo just appended, so these assignments must come
		// after the Add.
		Steps[Steps.Count-1].TargetGO = GameObject.Find(Airport);
		Steps[Steps.Count-1].TargetName = Airport;
		Steps[Steps.Count-1].MessageBriefing = Localization.Get("msg_upto10000");
		Steps[Steps.Count-1].Message = TextMessageEntity.CreateLocalized("msg_upto10000");
		// The climb goal comes from the public field, 10000 by default, so each level instance can
		// set its own.
		Steps[Steps.Count-1].AltLimit = altitudeToReach; // feet
		
		// Airport is tested a second time so that the return leg goes back to the take-off point.
		if (Airport=="CAR")
		{
			// Setup wayback to carrier
			LevelStep_FlyTo StepFly = new LevelStep_FlyTo();
			StepFly.TargetGO = GameObject.Find("Carrier");
			StepFly.TargetName = "CAR";
			StepFly.MessageBriefing = Localization.Get("msg_flytocarrier");
			StepFly.Message = TextMessageEntity.CreateLocalized("msg_flytocarrier");
			// The carrier approach uses a 3000-foot Distance, where the airbase approach below
			// uses 5000.
			StepFly.Distance = 3000f; // feet
			StepFly.AudioClipName = "flycarrier";
			Steps.Add(StepFly);
			
			// Setup land on carrier
			LevelStep_LandingCarrier StepLnd = new LevelStep_LandingCarrier();
			StepLnd.TargetGO = GameObject.Find("Carrier");
			StepLnd.TargetName = "CAR";
			StepLnd.MessageBriefing = Localization.Get("msg_landoncarrier");
			StepLnd.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
			StepLnd.AudioClipName = "landcarrier";
			Steps.Add(StepLnd);
		}
		else
		{
			// Setup wayback to airbase
			LevelStep_FlyTo StepFly = new LevelStep_FlyTo();
			StepFly.TargetGO = GameObject.Find(Airport);
			StepFly.TargetName = Airport;
			StepFly.MessageBriefing = Localization.Get("msg_flytoairbase");
			StepFly.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
			StepFly.Distance = 5000f; // feet
			StepFly.AudioClipName = "flyairbase";
			Steps.Add(StepFly);
			
			// Setup land on airbase
			LevelStep_LandingAirbase StepLnd = new LevelStep_LandingAirbase();
			StepLnd.TargetGO = GameObject.Find(Airport);
			StepLnd.TargetName = Airport;
			StepLnd.MessageBriefing = Localization.Get("msg_landonairbase");
			StepLnd.Message = TextMessageEntity.CreateLocalized("msg_clearedland");
			StepLnd.AudioClipName = "landairbase";
			Steps.Add(StepLnd);
		}
	}
	
	/// <summary>
	/// Function Win.
	/// </summary>
	public override void Win()
	{
		// SAVE SCORE WITH EXTRA TIME
		Master.SelectedPlayBox.SaveScore(LevelTime);
		
		// Call Win
		base.Win();
	}
}
