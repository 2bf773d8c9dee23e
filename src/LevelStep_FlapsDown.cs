/*
 * Tutorial step that passes once the aircraft's flaps are above zero, or once already
 * accomplished.
 */
using UnityEngine;

public class LevelStep_FlapsDown : LevelStep
{
	public LevelStep_FlapsDown(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || Aircraft.Flaps > 0;
	}
}
