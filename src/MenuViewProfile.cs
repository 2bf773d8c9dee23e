/*
 * Builds the pilot profile screen. It switches between named child panels with a cross-fade and
 * fills labels with landing statistics, mission records and medal states read from PlayerPrefs. It
 * also opens the platform achievement and leaderboard UIs. InitView must run first, since it hides
 * every panel, shows "Profile" and fills all labels. Switching panels takes two steps: a Panel*
 * method stores nextPanel, and CrossFadeMiddle later does the swap.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class MenuViewProfile : MenuView
{
	public List<GameObject> Panels;
	public MenuCrossFade CrossFade;
	public UIInput InpPilot;
	public UILabel LabelResult;
	public UILabel Label1;
	public UILabel Label1b;
	public UILabel Label2;
	public UILabel Label2b;
	public UISprite Medal1;
	public UISprite Medal2;
	public UISprite Medal3;
	public UISprite Medal4;
	public UISprite Medal5;
	public UISprite Medal6;
	public UISprite Medal7;
	public UISprite Medal8;

	[HideInInspector]
	protected GameObject ActivePanel;
	
	/// <summary>
	/// Target chosen by a Panel* method; it must be set before CrossFadeMiddle runs, which makes it
	/// the active panel.
	/// </summary>
	private GameObject nextPanel;
	
	public override void InitView()
	{
		base.InitView();
		
		foreach (GameObject panel in Panels)
		{
			panel.SetActive(false);
		}
		// First throws if no panel is named "Profile", so Panels must contain one.
		ActivePanel = Panels.First(a => a.name == "Profile");
		ActivePanel.SetActive(true);
		
		InpPilot.value = Master.Username;
		
		
		// Each stat key ends with the local user's id, so statistics are kept per user; a missing
		// key reads as 0.
		int total = PlayerPrefs.GetInt("StatTotalLandings" + Social.localUser.id );
		int wire0 = PlayerPrefs.GetInt("StatLandingsAirbase" + Social.localUser.id );
		int wire1 = PlayerPrefs.GetInt("StatLandingsWire1" + Social.localUser.id );
		int wire2 = PlayerPrefs.GetInt("StatLandingsWire2" + Social.localUser.id );
		int wire3 = PlayerPrefs.GetInt("StatLandingsWire3" + Social.localUser.id );
		int wire4 = PlayerPrefs.GetInt("StatLandingsWire4" + Social.localUser.id );

		string res = string.Empty;
		// Guards the division, so with no landings the rate shows as 0. Example: a total of 8 with
		// the airbase and wire counts summing to 6 gives 6/8*100 = 75.
		if(total > 0)
		{
			res += string.Format("{0:0.##}\n", ((float)(wire0 + wire1 + wire2 + wire3 + wire4) / (float)total) * 100);
		}
		else
		{
			res += "0\n";
		}

		// Line order: the summed airbase and wire landings, then total minus that sum, then wire
		// 3, 2, 1, 4 and the airbase count. This order decides which row each count appears on.
		res += string.Format(Master.AppCulture, "{0:#,##0}\n", wire0 + wire1 + wire2 + wire3 + wire4);
		res += string.Format(Master.AppCulture, "{0:#,##0}\n", total - (wire0 + wire1 + wire2 + wire3 + wire4));
		res += string.Format(Master.AppCulture, "{0:#,##0}\n", wire3);
		res += string.Format(Master.AppCulture, "{0:#,##0}\n", wire2);
		res += string.Format(Master.AppCulture, "{0:#,##0}\n", wire1);
		res += string.Format(Master.AppCulture, "{0:#,##0}\n", wire4);

		res += string.Format(Master.AppCulture, "{0:#,##0}", wire0);
		
		LabelResult.text = res;

		Label1.text = string.Format("{0} 1\n{0} 2\n{0} 3\n{0} 4\n{0} 5\n{0} 6", Localization.Get("mission"));
		Label2.text = string.Format("{0} 1\n{0} 2\n{0} 3\n{0} 4\n{0} 5\n{0} 6", Localization.Get("mission"));

		// Each line is the stored record of one mission, looked up by ID; First throws if no
		// PlayBox has that ID.
		Label1b.text = PlayBox.PlayBoxes.First(a => a.ID == "0101").GetRecord() + "\n"; 
		Label1b.text += PlayBox.PlayBoxes.First(a => a.ID == "0102").GetRecord() + "\n";
		Label1b.text += PlayBox.PlayBoxes.First(a => a.ID == "0103").GetRecord() + "\n";
		Label1b.text += PlayBox.PlayBoxes.First(a => a.ID == "0104").GetRecord() + "\n";
		Label1b.text += PlayBox.PlayBoxes.First(a => a.ID == "0105").GetRecord() + "\n";
		Label1b.text += PlayBox.PlayBoxes.First(a => a.ID == "0106").GetRecord();

		Label2b.text = PlayBox.PlayBoxes.First(a => a.ID == "0201").GetRecord() + "\n"; 
		Label2b.text += PlayBox.PlayBoxes.First(a => a.ID == "0202").GetRecord() + "\n";
		Label2b.text += PlayBox.PlayBoxes.First(a => a.ID == "0203").GetRecord() + "\n";
		Label2b.text += PlayBox.PlayBoxes.First(a => a.ID == "0204").GetRecord() + "\n";
		Label2b.text += PlayBox.PlayBoxes.First(a => a.ID == "0205").GetRecord() + "\n";
		Label2b.text += PlayBox.PlayBoxes.First(a => a.ID == "0206").GetRecord();
		
		// A medal shows only once its stored progress value reaches 100.
		Medal1.enabled = PlayerPrefs.GetFloat("ACH_LND1" + Social.localUser.id ) >= 100;
		Medal2.enabled = PlayerPrefs.GetFloat("ACH_LND10" + Social.localUser.id ) >= 100;
		Medal3.enabled = PlayerPrefs.GetFloat("ACH_LND25" + Social.localUser.id ) >= 100;
		Medal4.enabled = PlayerPrefs.GetFloat("ACH_LND100" + Social.localUser.id ) >= 100;
		Medal5.enabled = PlayerPrefs.GetFloat("ACH_LNDCAR1" + Social.localUser.id ) >= 100;
		Medal6.enabled = PlayerPrefs.GetFloat("ACH_LNDCAR10" + Social.localUser.id ) >= 100;
		Medal7.enabled = PlayerPrefs.GetFloat("ACH_LNDCAR25" + Social.localUser.id ) >= 100;
		Medal8.enabled = PlayerPrefs.GetFloat("ACH_LNDCAR100" + Social.localUser.id ) >= 100;

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

		PlayGamesPlatform.InitializeInstance(config);
		// Activate the Play Games platform. This will make it the default
		// implementation of Social.Active
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

	}
	
	void CrossFadeMiddle()
	{
		// The null check covers a swap made before any panel was active.
		if (ActivePanel != null)
		{
			ActivePanel.SetActive(false);
		}
		
		ActivePanel = nextPanel;
		ActivePanel.SetActive(true);
		
		// Remembers the shown panel's name under "LastSettings".
		PlayerPrefs.SetString("LastSettings", ActivePanel.name);
	}
	
	public void PanelProfile()
	{
		nextPanel = Panels.First(a => a.name == "Profile");
		CrossFade.CrossFade();
	}

	public void PanelLeaderboards()
	{
		nextPanel = Panels.First(a => a.name == "Leaderboards");
		CrossFade.CrossFade();
	}
	public void PanelAchievements()
	{
		nextPanel = Panels.First(a => a.name == "Achievements");
		CrossFade.CrossFade();
	}

	public override void Back()
	{
		// Saves the edited pilot name on leaving, so edits are kept only when leaving through
		// Back.
		Master.Username = InpPilot.value;
		base.Back();
	}

	public void Achievements()
	{
		// When signed out, this clears the SocialUserCancelled flag and starts sign-in. The
		// callback only logs failure, so the achievements UI opens on a later call once the user
		// is authenticated.
		if(!Social.localUser.authenticated)
		{	
			PlayerPrefs.SetInt("SocialUserCancelled", 0);
			Social.localUser.Authenticate (AuthenticateCBK);
		}
		else
		{
			Social.ShowAchievementsUI();
		}
		 
	}

	public void Leaderboards()
	{
		// Same sign-in path as Achievements; a successful sign-in does not open the leaderboard by
		// itself.
		if(!Social.localUser.authenticated)
		{	
			PlayerPrefs.SetInt("SocialUserCancelled", 0);
			Social.localUser.Authenticate (AuthenticateCBK);
		}
		else
		{
			Social.ShowLeaderboardUI();
		}
		 
	}
	
	void AuthenticateCBK(bool result)
	{
		if(!result)
		{
			Debug.LogError("Social authentication failed");
		}
	}	


}
