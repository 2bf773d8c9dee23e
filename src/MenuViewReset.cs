/*
 * Confirms a preference reset: Reset wipes stored preferences, and both actions return to
 * Settings.
 */
using UnityEngine;

public class MenuViewReset : MenuView
{
	
	public override void Back()
	{		
		MenuMaster.instance.LoadView("Settings");
	}
	
	public void Reset()
	{
		Master.ResetPrefs();
		MenuMaster.instance.LoadView("Settings");
	}
}
