using UnityEngine;

// Script of scene "intro": offers the menu_firsttime interstitial, then loads the menu.
public class Intro : MonoBehaviour
{
	void Start()
	{
		AdController.Instance.ShowInterstitial(AdController.MENU_FIRSTTIME, () => MenuMaster.PlaySceneLevel("menu"));
	}
}
