/*
 * Builds a transfer challenge. Awake fills Steps with a take-off from Airport, then a flight to
 * Destination and a landing there, with no altitude step in between. Win saves the score with
 * LevelTime before calling the base win. At either end, "CAR" picks the carrier steps aimed at the
 * scene object "Carrier"; any other value must name an airbase object in the scene.
 */
using UnityEngine;

/// <summary>
/// Level.
/// </summary>
public class Level_Transfert : Level_Challenge
{
	/// <summary>
	/// This value is chosen independently of Airport, so carrier-to-airbase, airbase-to-carrier and
	/// same-place trips are all possible. It defaults to the carrier.
	/// </summary>
	public string Destination="CAR";
	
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
			// The start pose comes from the origin airbase's child "TakeoffTag": its position and
			// its yaw only.
			StepTO.StartPosition = TakeoffTag.transform.position;
			StepTO.StartAngle = TakeoffTag.transform.eulerAngles.y;
			StepTO.Distance = 1000f; // feet
			Steps.Add(StepTO);
		}
		
		// Only Destination decides the arrival half. Whenever it is not "CAR",
		// GameObject.Find(Destination) has to resolve to an airbase object.
		if (Destination=="CAR")
		{
			// Setup wayback to carrier
			LevelStep_FlyTo StepFly = new LevelStep_FlyTo();
			StepFly.TargetGO = GameObject.Find("Carrier");
			StepFly.TargetName = "CAR";
			StepFly.MessageBriefing = Localization.Get("msg_flytocarrier");
			StepFly.Message = TextMessageEntity.CreateLocalized("msg_flytocarrier");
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
			StepFly.TargetGO = GameObject.Find(Destination);
			StepFly.TargetName = Destination;
			StepFly.MessageBriefing = Localization.Get("msg_flytoairbase");
			StepFly.Message = TextMessageEntity.CreateLocalized("msg_flytoairbase");
			// An airbase approach uses 5000 feet, where the carrier approach uses 3000.
			StepFly.Distance = 5000f; // feet
			StepFly.AudioClipName = "flyairbase";
			Steps.Add(StepFly);
			
			// Setup land on airbase
			LevelStep_LandingAirbase StepLnd = new LevelStep_LandingAirbase();
			StepLnd.TargetGO = GameObject.Find(Destination);
			StepLnd.TargetName = Destination;
			StepLnd.MessageBriefing = Localization.Get("msg_landonairbase");
			// Both landing variants show the same "msg_clearedland" text; only the briefing and
			// the audio clip differ.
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
