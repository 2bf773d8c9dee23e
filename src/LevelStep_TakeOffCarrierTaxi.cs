using UnityEngine;

// Deck run from the taxi position instead of the catapult.
public class LevelStep_TakeOffCarrierTaxi : LevelStep_TakeOffCarrier
{
	protected override void Place()
	{
		Aircraft.SetLancioProntoTaxi();
	}
}
