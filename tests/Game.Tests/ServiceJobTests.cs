// The services' jobs (ads, rate prompt, expansion files, play games) typed into the program, then the ad rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class ServiceJobTests : Fresh
{
    static readonly StringBuilder log = new StringBuilder();
    /// <summary>
    /// The static constructor runs once per process, so the log handler is added only once. Each
    /// test's constructor clears the shared log instead.
    /// </summary>
    static ServiceJobTests() { Application.logMessageReceived += (text, trace, type) => log.AppendLine(text); }

    // A new process: nothing bought, ads on, the ad controller not made yet (Fresh), the ad service without fill.
    public ServiceJobTests()
    {
        // Each test sees only its own log lines.
        log.Clear();
        Master.Ads = true;
        Master.PurchasedItems = new List<string> { string.Empty };
        Master.ActiveMenu = string.Empty;
        // Reloads scenarios, aircraft, store items and preferences for this test.
        Master.InitScenarios(); Master.InitAircrafts(); Master.LoadStoreItems(); Master.LoadPrefs();
    }

    /// <summary>
    /// Ten frames let the first scene settle before the screen is read.
    /// </summary>
    string Start(params string[] args) { StartProgram(args); return Type("frames 10", "show"); }
    static string Config(string lines)
    {
        // A new temporary directory holding cfg_google.txt. Its path goes to --config-url.
        string dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "cfg_google.txt"), lines);
        return dir;
    }
    static int Asks(string tag)
    {
        string all = log.ToString(), key = "for tag " + tag + " can be shown";
        // Counts occurrences by what removing them takes away. For example, a 100-character log
        // with two copies of a 30-character key drops to 40 characters, and (100 - 40) / 30 = 2.
        return (all.Length - all.Replace(key, "").Length) / key.Length;
    }

    [Fact]
    public void Intro_asks_for_its_interstitial_only_when_the_config_allows_and_goes_on_to_the_menu()
    {
        // With menu_firsttime=0:0 the intro does not ask for its ad and still goes on to the menu.
        Assert.Contains("scene: menu", Start("--config-url", Config("menu_firsttime=0:0\n")));
        Assert.Equal(0, Asks("menu_firsttime"));
        Assert.Contains("for tag menu_firsttime can't be shown", log.ToString());

        // The config is read again a day later.
        PlayerPrefs.SetString("LastDownloadConfig", DateTime.Now.AddHours(-25).Ticks.ToString());
        Restart();
        NoController();
        Assert.Contains("scene: menu", Start("--config-url", Config("menu_firsttime=0:-1\n")));
        // With 0:-1 it asks once, gets no ad and still reaches the menu.
        Assert.Equal(1, Asks("menu_firsttime"));
        Assert.Contains("AD:menu_firsttime:NotAvailable", log.ToString());
    }

    [Fact]
    public void Game_start_and_game_end_ask_within_their_limits_and_play_goes_on()
    {
        Start("--config-url", Config("game_start=0:0\ngame_end=0:-1\n"));
        int goesOn = 0;
        AdController.Instance.ShowInterstitial(AdController.GAME_START, () => goesOn++);
        AdController.Instance.ShowInterstitial(AdController.GAME_END, () => goesOn++);
        // Both continuations run even though no ad is shown, with game_start asked 0 times and
        // game_end once.
        Assert.Equal((0, 1, 2), (Asks("game_start"), Asks("game_end"), goesOn));
    }

    [Fact]
    public void The_end_view_shows_the_banner_and_closes_it_on_leaving()
    {
        Start();
        Type("click TutorialStart/Play", "seconds 1");
        // Builds the end view by hand, giving it an inactive summary object before InitView.
        var end = new GameObject("End").AddComponent<MenuViewEnd>();
        end.SummaryGo = new GameObject("Summary");
        end.SummaryGo.SetActive(false);
        end.InitView();
        Assert.True(BannerView.Visible);
        Assert.Contains("for tag game_end can't be shown", log.ToString());
        // Home closes the banner and loads the menu.
        end.Home();
        Assert.False(BannerView.Visible);
        Assert.Contains("scene: menu", Type("frames 5", "show"));
    }

    [Fact]
    public void After_a_purchase_no_ad_is_asked_for_and_play_goes_on()
    {
        Billing.TestPurchase("aircraft.f14");
        // Restoring the test purchase turns ads off.
        Master.StoreManager.Restore();
        Assert.False(Master.Ads);
        Restart();
        Assert.Contains("scene: menu", Start());
        int goesOn = 0;
        foreach (string tag in new[] { AdController.GAME_START, AdController.GAME_END })
            AdController.Instance.ShowInterstitial(tag, () => goesOn++);
        AdController.Instance.ShowBanner(AdController.GAME_END, () => goesOn++);
        // Two interstitials and one banner, all skipped, and all three continuations still run.
        Assert.Equal(3, goesOn);
        Assert.DoesNotContain("can be shown", log.ToString());
        Assert.False(BannerView.Visible);
    }

    [Fact]
    public void The_menu_shows_the_rate_prompt_and_Rate_opens_the_lite_store_page_for_good()
    {
        // The prompt's title carries the product name.
        Assert.Contains("label Alert/Title: " + string.Format(Localization.Get("rate_popup_title"), Application.productName), Start());
        Type("click Alert/Positive");
        // Positive opens the store page.
        Assert.Contains("Application.OpenURL: market://details?id=YOUR_LITE_BUNDLE_ID", log.ToString());
        Restart();
        // Once rated, the prompt does not come back after a restart.
        Assert.DoesNotContain("Alert/", Start());
    }

    [Fact]
    public void The_expansion_file_check_shows_its_message_or_leads_to_the_config_scene()
    {
        // A storage path that does not exist gives the message.
        Assert.Contains("label UI/Message: External storage is not available!", Start("--expansion", Path.Combine(Path.GetTempPath(), "no-such-storage")));

        string storage = Directory.CreateTempSubdirectory().FullName;
        // Empty storage leads to the config scene, and it stays there.
        Assert.Contains("scene: obb", Start("--expansion", storage));
        Assert.Contains("scene: obb", Type("seconds 2", "show"));
        // Once the expansion file exists, Download goes on to the menu.
        File.WriteAllText(Path.Combine(storage, "main.1.game.obb"), "data");
        Type("click UI/Download");
        Assert.Contains("scene: menu", Type("seconds 1", "show"));
        // Splitting on a text gives one more piece than its number of occurrences, so this checks
        // two calls to FetchOBB.
        Assert.Equal(2, log.ToString().Split("GooglePlayDownloader.FetchOBB").Length - 1);
        Assert.Contains("OneSignal.Init", log.ToString());
    }

    [Fact]
    public void Profile_sign_in_reports_not_signed_in()
    {
        Start();
        // Opens the leaderboards through the menus, waiting a second before each click.
        Type("click TutorialStart/Skip", "seconds 1", "click Home/Profile", "seconds 1", "click Profile/PanelLeaderboards", "seconds 1", "click Leaderboards/Show");
        Assert.Contains("Social authentication failed", log.ToString());
        // Since sign-in fails, the leaderboard is never shown.
        Assert.DoesNotContain("ShowLeaderboardUI", log.ToString());
    }

    // -- the rules: limits per tag, the continuation, the ad's states (the service gives an ad only at TestFill).

    [Fact]
    public void Play_goes_on_whatever_the_tag_when_no_ad_is_shown()
    {
        int goesOn = 0;
        foreach (string tag in new[] { AdController.MENU_FIRSTTIME, AdController.GAME_START, AdController.GAME_END, AdController.POPUPNOAD, "other" })
            AdController.Instance.ShowInterstitial(tag, () => goesOn++);
        AdController.Instance.CloseBanner(AdController.GAME_END, () => goesOn++);   // a banner hides without an ad event
        // Five interstitials plus the banner close make 6 continuations, each run at once.
        Assert.Equal(6, goesOn);
        // POPUPNOAD and "other" are never asked for.
        Assert.Equal(0, Asks(AdController.POPUPNOAD) + Asks("other"));
    }

    [Fact]
    public void A_shown_ad_counts_for_its_tag_and_play_goes_on_when_it_closes()
    {
        // Limits set directly in preferences.
        PlayerPrefs.SetString(AdController.GAME_START, "0:1");
        PlayerPrefs.SetString(AdController.POPUPNOAD, "0:0");
        AdStandIn.TestFill = true;
        int goesOn = 0;
        AdController.Instance.ShowInterstitial(AdController.GAME_START, () => goesOn++);
        // While the ad is open the continuation waits. The count for the tag goes up when the ad
        // is shown.
        Assert.Equal(0, goesOn);
        Assert.Equal(1, PlayerPrefs.GetInt("game_start_repetition_count"));
        AdStandIn.TestClose();
        // Closing the ad runs the continuation.
        Assert.Equal(1, goesOn);

        AdController.Instance.ShowInterstitial(AdController.GAME_START, () => goesOn++);
        AdController.Instance.ShowInterstitial(AdController.MENU_FIRSTTIME, () => goesOn++);
        // A second game_start within its limit is not asked and goes on at once. menu_firsttime is
        // shown and waits.
        Assert.Equal((2, 1), (goesOn, Asks(AdController.GAME_START)));
        AdStandIn.TestClose();
        Assert.Equal(3, goesOn);
        // Its close runs the continuation and counts for menu_firsttime.
        Assert.Equal(1, PlayerPrefs.GetInt("menu_firsttime_repetition_count"));
    }

    [Fact]
    public void Within_its_limit_a_closed_ad_offers_the_no_ads_popup_and_Not_now_goes_on_to_the_menu()
    {
        QualitySet.PopupBGEffectLevel = QualitySet.QualityLevel.LOW;   // a slow device: the plain backdrop
        AdStandIn.TestFill = true;
        // The intro's ad is shown, so the program stays in the intro scene.
        Assert.Contains("scene: intro", Start("--config-url", Config("menu_firsttime=0:-1\nPopupNoAd=0:1\n")));
        // Closing the ad opens the no-ads popup with the message for the low level.
        AdStandIn.TestClose();
        GameObject backdrop = GameObject.Find("Popup/Background");
        Assert.Contains("label Popup/PostAds/Message: " + Localization.Get("POPUPNOADS_LOW"), Type("seconds 1", "show"));
        Type("click PostAds/Cancel", "seconds 1");
        // Set back before the assertions, so a failing one cannot leave the static low for later
        // tests.
        QualitySet.PopupBGEffectLevel = QualitySet.QualityLevel.HIGH;
        // After Not now, the backdrop is inactive and the menu opens.
        Assert.False(backdrop.activeSelf);
        Assert.Contains("scene: menu", Type("frames 5", "show"));
    }
}
