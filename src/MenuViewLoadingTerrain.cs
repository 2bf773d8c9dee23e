using UnityEngine;

// Shown while the world manager loads the terrain; when done, the view it covered comes back.
public class MenuViewLoadingTerrain : MenuView, IUpdateProgress
{
	public UIProgressBar Progress;

	public void UpdateProgress(float progress)
	{
		if (Progress != null)
			Progress.value = progress;
	}

	public void Completed()
	{
		if (MenuMaster.instance.ActiveMenuView == this && MenuMaster.instance.MenuViewToLoad == null)
			MenuMaster.instance.Back();
	}
}
