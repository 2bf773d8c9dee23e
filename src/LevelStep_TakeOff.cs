using UnityEngine;

// Places the aircraft on the runway (when a start pose is given); done once airborne Distance away.
public class LevelStep_TakeOff : LevelStep
{
	public Vector3 StartPosition;
	public float StartAngle;

	private Vector3 start;

	public override void Init()
	{
		base.Init();
		if (StartPosition != Vector3.zero)
		{
			Aircraft.SetPosition(StartPosition);
			Aircraft.transform.eulerAngles = new Vector3(0, StartAngle, 0);
		}
		start = Aircraft.transform.position;
	}

	public override bool Check()
	{
		return Accomplished || (Aircraft.Stato == eAereoState.INVOLO && Vector3.Distance(Aircraft.transform.position, start) > Distance);
	}
}
