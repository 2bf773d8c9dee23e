using UnityEngine;

// View "Loading": opens the start panel of Master.SelectedPlayBox (Loading sits outside the view, which
// it hides while the panel shows); Back closes the panel and returns to the view it came from.
public class MenuViewLoading : MenuView
{
	public Loading Loading;

	public override void InitView()
	{
		base.InitView();
		Loading.gameObject.SetActive(true);
		Loading.StartLoading();
	}

	public override void Back()
	{
		Loading.Back();
		base.Back();
	}
}
