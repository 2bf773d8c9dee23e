using UnityEngine;

/// <summary>
/// Base of the tutorials: the briefing hides the control-mode settings.
/// </summary>
public class Level_Tutorial : Level_Replay
{
	public override bool IsTutorial { get { return true; } }
}
