/*
 * Step that passes once the landing gear is fully UP, or when already accomplished.
 */
using UnityEngine;

public class LevelStep_GearUp : LevelStep
{
	public LevelStep_GearUp(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || Aircraft.LandingGearState == eGearState.UP;
	}
}
