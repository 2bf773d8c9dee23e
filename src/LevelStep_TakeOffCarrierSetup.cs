using UnityEngine;

// Tutorial: sets the aircraft on the catapult and waits for the explanation to end.
public class LevelStep_TakeOffCarrierSetup : LevelStep_TakeOffCarrier
{
	public override bool Check()
	{
		return Accomplished || !Level.ActiveLevel.GUIMessage.isProcessingAMessage();
	}
}
