using UnityEngine;

// Sets the aircraft on the first catapult; done once airborne Distance away from the carrier.
public class LevelStep_TakeOffCarrier : LevelStep
{
	public override void Init()
	{
		base.Init();
		Place();
	}

	protected virtual void Place()
	{
		Aircraft.SetLancioPronto(0);
	}

	public override bool Check()
	{
		GameObject carrier = Level.ActiveLevel.ActiveCarrier;
		return Accomplished || (Aircraft.Stato == eAereoState.INVOLO && (carrier == null || Vector3.Distance(Aircraft.transform.position, carrier.transform.position) > Distance));
	}
}
