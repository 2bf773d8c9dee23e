using UnityEngine;

public class LevelStep_FlyUpTo : LevelStep
{
	public override bool Check()
	{
		return Accomplished || Aircraft.Altitude > AltLimit;
	}
}
