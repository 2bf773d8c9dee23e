using UnityEngine;

/// <summary>
/// Base of the scripted missions (Level1_Mission01..04).
/// </summary>
public class Level_Mission : Level_Replay
{
}
