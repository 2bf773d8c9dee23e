/*
 * Step that passes once the landing gear is fully DOWN, not while it is still lowering.
 */
using UnityEngine;

public class LevelStep_GearDown : LevelStep
{
	public LevelStep_GearDown(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || Aircraft.LandingGearState == eGearState.DOWN;
	}
}
