using UnityEngine;

// Done when its message has been shown; messages of 2000 s end when the level stops them.
public class LevelStep_Message : LevelStep
{
	public LevelStep_Message(TextMessageEntity Message) : base(Message)
	{
	}

	public LevelStep_Message(TextMessageEntity Message, string TargetName) : base(Message, TargetName)
	{
	}

	public override bool Check()
	{
		return Accomplished || !Level.ActiveLevel.GUIMessage.isProcessingAMessage();
	}
}
