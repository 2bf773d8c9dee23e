/*
 * Step that passes when the throttle reaches 0.99 or more.
 */
using UnityEngine;

public class LevelStep_ThrottleMax : LevelStep
{
	public override bool Check()
	{
		return Accomplished || Aircraft.Potenza >= 0.99f;
	}
}
