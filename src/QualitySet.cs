using UnityEngine;

// Quality switches of the game, from the engine's quality level: 2 and up count as a fast device,
// the threshold the callers of GlobalLevel use.
public static class QualitySet
{
	public enum QualityLevel { LOW, HIGH }

	public static int GlobalLevel = QualitySettings.GetQualityLevel();
	public static bool forceMemoryRelease = GlobalLevel < 2;
	public static bool RealtimeShadows = GlobalLevel > 1;
	public static bool CockpitRain = GlobalLevel > 1;
	public static QualityLevel PopupBGEffectLevel = GlobalLevel > 1 ? QualityLevel.HIGH : QualityLevel.LOW;
}
