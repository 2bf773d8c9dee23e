using UnityEngine;

// Done above AltLimit, given in feet by its caller (Level_TakeoffLanding, key "msg_upto10000").
public class LevelStep_FlyUpTo : LevelStep
{
	public override bool Check()
	{
		return Accomplished || Aircraft.Altitude / 0.3048f > AltLimit;
	}
}
