using UnityEngine;

// Done within Distance of the target; a positive AltLimit must be kept as a ceiling.
public class LevelStep_FlyTo : LevelStep
{
	public LevelStep_FlyTo()
	{
	}

	public LevelStep_FlyTo(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || (TargetDistance < Distance && (AltLimit <= 0 || Aircraft.Altitude < AltLimit));
	}
}
