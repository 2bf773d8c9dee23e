/*
 * Step that passes while the aircraft is INVOLO below AltLimit, or once accomplished.
 */
using UnityEngine;

public class LevelStep_FlyUnder : LevelStep
{
	public override bool Check()
	{
		return Accomplished || (Aircraft.Stato == eAereoState.INVOLO && Aircraft.Altitude < AltLimit);
	}
}
