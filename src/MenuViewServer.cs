/*
 * Starts the server if one is not already running and shows the device address with connection
 * help. Update rebuilds that text every frame and names the client address while remote control is
 * active. Back closes the server and returns to Settings.
 */
using UnityEngine;

public class MenuViewServer : MenuView
{
	public UILabel LblText;

	public override void InitView()
	{
		base.InitView();
		
		if(!NetworkMain.IsServer)
		{	
			RNetworkManager.instance.RStartServer();
		}
		LblText.text = string.Format(Localization.Get("serverhelp"), Network.player.ipAddress)+"\n\n"+Localization.Get("networkhelp");
	}

	public override void Back()
	{	
		RNetworkManager.instance.RCloseServer();
		MenuMaster.instance.LoadView("Settings");
	}
	
	void Update()
	{	
		if(Master.RemoteControlled)
		{
			LblText.text = string.Format(Localization.Get("serverhelp"), Network.player.ipAddress)+"\n\n"+string.Format(Localization.Get("networkhelp2"), RNetworkManager.instance.clientIP);
		}
		else
		{
			LblText.text = string.Format(Localization.Get("serverhelp"), Network.player.ipAddress)+"\n\n"+Localization.Get("networkhelp");
		}
	}
}
