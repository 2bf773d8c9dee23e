using UnityEngine;

// Ends when the followed aircraft reports its route done (message "FollowCompleted").
public class LevelStep_Follow : LevelStep
{
	public void Complete()
	{
		Accomplished = true;
	}
}
