/*
 * Step that passes when the aircraft's throttle is at or below 0.3.
 */
using UnityEngine;

public class LevelStep_ThrottleLow : LevelStep
{
	public LevelStep_ThrottleLow(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || Aircraft.Potenza <= 0.3f;
	}
}
