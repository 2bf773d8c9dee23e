using UnityEngine;

/// <summary>
/// Replay view ("Replay"): plays the level's recording while it is shown.
/// </summary>
public class MenuViewReplay : MenuView
{
	public UILabel CameraTitle;

	public override void InitView()
	{
		base.InitView();
		Master.Replay = true;
		Level.ActiveLevel.InitReplay(0);
		Level.ActiveLevel.StartReplay();
		if (NetworkMain.IsServer && NetworkMain.instance != null)
			NetworkMain.instance.CallRpcLoadView("ReplayRemote");
	}

	public override void Back()
	{
		Master.Replay = false;
		base.Back();
		if (NetworkMain.IsServer && NetworkMain.instance != null)
			NetworkMain.instance.CallRpcLoadView("EndRemote");
	}

	public void Restart()
	{
		Level.ActiveLevel.InitReplay(0);
		Level.ActiveLevel.StartReplay();
	}

	public void PlayPause()
	{
		Level.ActiveLevel.PlayPauseReplay();
	}

	public void View()
	{
		Level.ActiveLevel.NextReplayCamera();
	}

	// The recording reached its end and was rewound: play it again (the replay loops).
	public void RecStop()
	{
		Level.ActiveLevel.StartReplay();
	}
}
