/*
 * Each frame moves the displayed fraction part way toward the live fuel ratio and writes it to any
 * child progress bar and percentage label; UpdateImmediate skips the easing.
 */
using UnityEngine;

// Fuel gauge: a bar and/or label showing FuelLeft / InitialFuel, easing toward the value.
public class GUIFuel : MonoBehaviour
{
	private float shown;

	public void UpdateImmediate()
	{
		Show(Ratio());
	}

	private static float Ratio()
	{
		Aircraft a = Level.ActiveLevel != null ? Level.ActiveLevel.ActiveAircraft : null;
		if (a != null && a.InitialFuel > 0)
			return Mathf.Clamp01(a.FuelLeft / a.InitialFuel);
		// When there is no active aircraft with positive initial fuel, falls back to the state
		// manager's FuelLeft, or to 0.
		return StateManager.ActiveStateManager != null ? StateManager.ActiveStateManager.FuelLeft : 0;
	}

	void Update()
	{
		Show(Mathf.Lerp(shown, Ratio(), Time.deltaTime * 2));
	}

	private void Show(float value)
	{
		shown = value;
		UIProgressBar bar = GetComponentInChildren<UIProgressBar>();
		if (bar != null) bar.value = value;
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null) label.text = Mathf.RoundToInt(value * 100) + "%";
	}
}
