/*
 * Starts a network client on entry and shows the device address with help text. Once a server
 * address appears, it announces that address and returns to Home after one second. Back stops the
 * client.
 */
using UnityEngine;

public class MenuViewRemote : MenuView
{
	public UILabel LblText;
	
	private bool connected;
	
	public override void InitView()
	{
		base.InitView();
		// Reset on each entry so Update announces the server once per visit.
		connected = false;
		
		RNetworkManager.instance.RStartClient();
		LblText.text = string.Format(Localization.Get("serversearch"), Network.player.ipAddress)+"\n\n"+Localization.Get("networkhelp");
	}

	public override void Back()
	{	
		RNetworkManager.instance.RStopClient();
		MenuMaster.instance.LoadView("Settings");
	}
	
	void Update()
	{	
		if(!string.IsNullOrEmpty(RNetworkManager.instance.ServerIP) && !connected)
		{	
			connected = true;
			LblText.text = string.Format(Localization.Get("connectedto"), RNetworkManager.instance.ServerIP);
			// Invoke looks the method up by name, so renaming Home breaks it.
			Invoke("Home",1f);
		}
	}	
	
	public void Home()
	{
		MenuMaster.instance.LoadView("Home");	
	}	

}
