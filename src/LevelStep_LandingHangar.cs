using UnityEngine;

// Done when the aircraft has taxied to the hangar of the target airport.
public class LevelStep_LandingHangar : LevelStep
{
	public override bool Check()
	{
		return Accomplished || (Aircraft.Stato == eAereoState.ATTERRATOHANGAR && (string.IsNullOrEmpty(TargetName) || Aircraft.AtterratoIn == TargetName));
	}
}
