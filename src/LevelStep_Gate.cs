using UnityEngine;

// Done when the aircraft flies through the target gate (Gate trigger calls Pass).
public class LevelStep_Gate : LevelStep
{
	public void Pass()
	{
		Accomplished = true;
	}
}
