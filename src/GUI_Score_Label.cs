using UnityEngine;

// Score of the challenge (Level.Score) in the cockpit label, with the play box's format and unit.
public class GUI_Score_Label : SingleControlManager
{
	private string format = "{0:0}";
	private string unit = string.Empty;

	public void UpdateScore()
	{
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null && Level.ActiveLevel != null)
			label.text = (string.Format(format, Level.ActiveLevel.Score) + " " + unit).Trim();
	}

	public void UpdateScore(string format, string unit)
	{
		this.format = format;
		this.unit = unit;
		UpdateScore();
	}
}
