using System.Linq;
using UnityEngine;

// Mission list of the Missions view: the play boxes of the current scenario's scene (competitions are
// started from Home); Next/Previous set Master.SelectedPlayBox, which MenuViewMissions.Play starts.
public class MissionListManager : MonoBehaviour
{
	public UILabel LblMission;
	public UILabel LblDescription;

	void OnEnable()
	{
		Slide(0);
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
		string scene = Master.Scenarios.First(a => a.ID == Master.Scenario).Scene;
		var boxes = PlayBox.PlayBoxes.Where(a => a.sceneName == scene && a.playBoxType != PlayBox.PlayBoxType.Competition).ToList();
		int i = boxes.FindIndex(a => Master.SelectedPlayBox != null && a.ID == Master.SelectedPlayBox.ID);
		Master.SelectedPlayBox = boxes.Count == 0 ? null : boxes[i < 0 ? 0 : ((i + step) % boxes.Count + boxes.Count) % boxes.Count];
		LblMission.text = Master.SelectedPlayBox == null ? string.Empty : Master.SelectedPlayBox.FullTitleAndNumber;
		LblDescription.text = Master.SelectedPlayBox == null ? string.Empty : Master.SelectedPlayBox.GetRecord() + "\n" + Master.SelectedPlayBox.BoxDescription;
	}
}
