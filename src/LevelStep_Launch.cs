using UnityEngine;

// Done when the catapult has thrown the aircraft Distance away from the target.
public class LevelStep_Launch : LevelStep
{
	public override bool Check()
	{
		return Accomplished || (Aircraft.Stato != eAereoState.LANCIOPRONTO && TargetDistance > Distance);
	}
}
