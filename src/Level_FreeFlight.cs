/*
 * Simplest replay-recording level: one free-flight step with briefing and message
 * "msg_freeflight", and no target.
 */
using UnityEngine;

public class Level_FreeFlight : Level_Replay
{
    protected override void Awake()
    {
        base.Awake();

        LevelStep_FreeFlight freeFlight = new LevelStep_FreeFlight();
        freeFlight.MessageBriefing = Localization.Get("msg_freeflight");
        freeFlight.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(freeFlight);
    }
}
