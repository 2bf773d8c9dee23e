/*
 * Shows the current scenario name, with the lock marker when it is not among the available
 * scenarios; Next and Previous step through Master.Scenarios and wrap around at both ends.
 */
using System.Linq;
using UnityEngine;

// Scenario carousel: Next/Previous set Master.Scenario (saved only by MenuViewScenarios.Select).
public class ScenarioListManager : MonoBehaviour
{
	public UILabel LblScenario;
	public GameObject Locked;

	void OnEnable()
	{
		refreshSlideScenario();
	}

	public void Next()
	{
		Slide(1);
	}

	public void Previous()
	{
		Slide(-1);
	}

	void Slide(int step)
	{
		int n = Master.Scenarios.Count;
		int i = Master.Scenarios.FindIndex(a => a.ID == Master.Scenario);
		// The double modulo wraps negative steps: with n = 5, i = 0 and step -1 it gives 4. An
		// unknown current ID gives i = -1, so Next lands on 0.
		Master.Scenario = Master.Scenarios[((i + step) % n + n) % n].ID;
		refreshSlideScenario();
	}

	public void refreshSlideScenario()
	{
		LblScenario.text = Localization.Get(Master.Scenario);
		if (Locked != null)
			Locked.SetActive(!Master.ScenariosAvailable.Any(a => a.ID == Master.Scenario));
	}
}
