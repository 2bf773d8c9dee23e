using UnityEngine;

// Done when the player has switched to the given camera view.
public class LevelStep_SwitchView : LevelStep
{
	public int View;

	public LevelStep_SwitchView(TextMessageEntity Message, string TargetName, int View) : base(Message, TargetName)
	{
		this.View = View;
	}

	public override bool Check()
	{
		return Accomplished || Level.ActiveLevel.CameraView == View;
	}
}
