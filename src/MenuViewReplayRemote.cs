/*
 * Remote replay controls: each button forwards one command to the replay server, and Back sends
 * the back command instead of loading a view.
 */
using UnityEngine;

public class MenuViewReplayRemote : MenuView
{
	public override void Back()
	{	
		RNetworkManager.instance.ReplayBackServer();
	}
	
	public void Restart()
	{
		RNetworkManager.instance.ReplayRestartServer();
	}

	public void PlayPause()
	{
		RNetworkManager.instance.ReplayPlayPauseServer();
	}
	
	public void View()
	{
		RNetworkManager.instance.ReplayViewServer();
	}
}
