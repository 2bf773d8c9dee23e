using System.Linq;
using UnityEngine;

// View "TutorialStart", offered while the preference TutorialOnStart is "1": play the first tutorial or
// go on to the start view. Either answer turns the offer off (Settings turns it back on).
public class MenuViewTutorialStart : MenuView
{
	public void Play()
	{
		PlayerPrefs.SetString("TutorialOnStart", "0");
		Master.SelectedPlayBox = PlayBox.PlayBoxes.First(a => a.playBoxType == PlayBox.PlayBoxType.Tutorials);
		MenuMaster.instance.LoadViewImmediate("Loading");
	}

	public override void Back()
	{
		PlayerPrefs.SetString("TutorialOnStart", "0");
		MenuMaster.instance.LoadView(MenuMaster.instance.StartView);
	}
}
