using UnityEngine;

/// <summary>
/// Replay view ("Replay"): plays the level's recording while it is shown.
/// </summary>
public class MenuViewReplay : MenuView
{
	public UILabel CameraTitle;
	// The PlayPause button's title: PLAY while the replay stands still, PAUSE while it plays.
	public UILabel PlayPauseTitle;

	public override void InitView()
	{
		base.InitView();
		Master.Replay = true;
		Level.ActiveLevel.InitReplay(0);
		Level.ActiveLevel.StartReplay();
		ShowPlayPause();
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
		ShowPlayPause();
	}

	public void PlayPause()
	{
		Level.ActiveLevel.PlayPauseReplay();
		ShowPlayPause();
	}

	public void View()
	{
		Level.ActiveLevel.NextReplayCamera();
	}

	// The recording reached its end and was rewound: it stays stopped at its start until PlayPause.
	public void RecStop()
	{
		Level.ActiveLevel.StopReplay();
		ShowPlayPause();
	}

	void ShowPlayPause()
	{
		PlayPauseTitle.text = Time.timeScale == 0 ? "PLAY" : "PAUSE";
	}
}
