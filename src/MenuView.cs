using UnityEngine;

// A screen of a MenuMaster, addressed by its GameObject name. Main is an optional scene root outside
// the UI shown with it.
public class MenuView : MonoBehaviour
{
	public GameObject Main;

	public virtual void InitView()
	{
		gameObject.SetActive(true);
		if (Main != null)
			Main.SetActive(true);
	}

	public virtual void Back()
	{
		MenuMaster.instance.Back();
	}

	public virtual void PreCloseView()
	{
	}

	public virtual void CloseView()
	{
		gameObject.SetActive(false);
		if (Main != null)
			Main.SetActive(false);
	}
}
