using UnityEngine;

// Done when stopped on the ground at the target airport.
public class LevelStep_LandingAirbase : LevelStep
{
	public LevelStep_LandingAirbase()
	{
	}

	public LevelStep_LandingAirbase(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || ((Aircraft.Stato == eAereoState.ATTERRATOBASE || Aircraft.Stato == eAereoState.ATTERRATOHANGAR)
			&& (string.IsNullOrEmpty(TargetName) || Aircraft.AtterratoIn == TargetName));
	}
}
