/*
 * Builds a street take-off level. The take-off step places the aircraft at the position and
 * heading of the TakeoffTag object under Street, and a free-flight step follows it in the step
 * list.
 */
using UnityEngine;

public class Level_StreetTakeoff : Level_Replay
{
    protected override void Awake()
    {
        base.Awake();

        GameObject Tag = Level.FindGO(GameObject.Find("Street"), "TakeoffTag");

        LevelStep_TakeOff TakeOff = new LevelStep_TakeOff();
        TakeOff.TargetName = "ARP1"; // deve corrispondere con un elemento in GUIGauges
        TakeOff.TargetGO = GameObject.Find("Street");
        TakeOff.MessageBriefing = Localization.Get("msg_takeoff");
        TakeOff.Message = TextMessageEntity.CreateLocalized("msg_takeoff");
        TakeOff.StartPosition = Tag.transform.position;
        // Only the tag's yaw is used as the start angle.
        TakeOff.StartAngle = Tag.transform.eulerAngles.y;
        TakeOff.Distance = 1000.0F;
        Steps.Add(TakeOff);

        LevelStep_FreeFlight Free = new LevelStep_FreeFlight();
        Free.TargetName = string.Empty;
        Free.MessageBriefing = Localization.Get("msg_freeflight");
        Free.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(Free);
    }
}
