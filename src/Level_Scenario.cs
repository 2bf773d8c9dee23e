/*
 * Scenario level built directly on Level, so it skips replay recording. It adds a single
 * untargeted step showing the localized "msg_freeflight" message.
 */
using UnityEngine;

public class Level_Scenario : Level
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep step = new LevelStep();
        step.TargetName = string.Empty;
        step.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(step);
    }
}
