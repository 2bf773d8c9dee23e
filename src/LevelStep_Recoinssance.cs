using UnityEngine;

// Ten seconds within Distance of the target and under AltLimit record it; the clock stops outside.
public class LevelStep_Recoinssance : LevelStep
{
	public float RecoinssanceTimeLeft = 10f;

	public override bool Check()
	{
		if (TargetDistance < Distance && (AltLimit <= 0 || Aircraft.Altitude < AltLimit))
			RecoinssanceTimeLeft = Mathf.Max(0, RecoinssanceTimeLeft - Time.deltaTime);
		return Accomplished || RecoinssanceTimeLeft <= 0;
	}
}
