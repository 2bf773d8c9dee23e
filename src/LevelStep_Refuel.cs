using UnityEngine;

// Done once the aircraft has hooked up to the tanker and its tanks are full again.
public class LevelStep_Refuel : LevelStep
{
	private bool hooked;

	public override bool Check()
	{
		hooked |= Aircraft.Stato == eAereoState.REFUELING;
		return Accomplished || (hooked && Aircraft.FuelLeft >= Aircraft.InitialFuel);
	}
}
