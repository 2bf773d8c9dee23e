using UnityEngine;

// Done when stopped on the carrier deck.
public class LevelStep_LandingCarrier : LevelStep
{
	public LevelStep_LandingCarrier()
	{
	}

	public LevelStep_LandingCarrier(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || Aircraft.Stato == eAereoState.APPONTATO;
	}
}
