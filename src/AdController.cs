/*
 * Routes every ad request in the game through one lazily created instance that records the
 * caller's tag and a continuation, and lets a shown ad hand control back to the game later. The
 * Show and Close methods either get an ad displayed through the AdMob delegates, leaving the
 * continuation pending, or run the continuation at once. AdMob reports ad states back through
 * AdEventChangeCallback. That callback counts displays per tag, offers a remove-ads popup on hide
 * while its own counter allows, and otherwise resumes play. Per-tag limits are read from
 * PlayerPrefs strings and fall back to the constant defaults.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using _NorvoTia_;
	
public class AdController
{
    /// <summary>
    /// The first read creates the instance and runs Init, so that first access also sets up AdMob
    /// and reads PlayerPrefs. The empty setter discards any assignment.
    /// </summary>
    public static AdController Instance
	{
		get
		{
            if(instance == null)
            {
                instance = new AdController();
                instance.Init();
            }

			return instance;
		}
        private set { }
	}

    private static AdController instance = null;
    private AdController() { }

    /// <summary>
    /// These tags serve both as PlayerPrefs keys and as keys of adRepetitions.
    /// </summary>
    public const string MENU_FIRSTTIME = "menu_firsttime";
    public const string GAME_START = "game_start";
    public const string GAME_END = "game_end";
    public const string POPUPNOAD = "PopupNoAd";

    /// <summary>
    /// Fallback raw strings, used when the stored value is absent or fails Repetitions.ValidateData
    /// for its tag.
    /// </summary>
    private const string DEFAULT_MENU_FIRSTTIME_REPETITIONS = "0:-1";
    private const string DEFAULT_GAME_START_REPETITIONS = "0:-1";
    private const string DEFAULT_GAME_END_REPETITIONS = "0:0";
    private const string DEFAULT_POPUPNOAD_REPETITIONS = "0:-1";

    /// <summary>
    /// Starts as MENU_FIRSTTIME, so events and analytics arriving before any Show call are
    /// attributed to that tag.
    /// </summary>
    private string lastTag = MENU_FIRSTTIME;

    /// <summary>
    /// Stays null until LoadAdRepetitions runs, which is why ShowInterstitial checks it for null.
    /// </summary>
    private Dictionary<string, Repetitions> adRepetitions;
    private Repetitions popupNoAdsRepetitions;

    /// <summary>
    /// Each delegate returns true when the ad was handed to the SDK for display.
    /// </summary>
    private Func<bool> showInterstitialCallback;
    private Func<bool> showBannerCallback;
    private Func<bool> HideBannerCallback;

    /// <summary>
    /// The one pending continuation: every Show or Close call replaces it, and it is set to null
    /// right after it runs so later ad events do not run it again.
    /// </summary>
    private Action onContinueCallback;
    private Action showTestSuiteCallback;

    /// <summary>
    /// Calling Init again rebuilds the AdMob ads and reloads all counters, discarding the in-memory
    /// counts.
    /// </summary>
    public void Init()
    {
        /// ADMOB
        AdMob.Init(AdEventChangeCallback);

        showTestSuiteCallback = AdMob.ShowTestSuite;
        showInterstitialCallback = AdMob.ShowInterstitial;
        showBannerCallback = AdMob.ShowBanner;
        HideBannerCallback = AdMob.CloseBanner;

        LoadAdRepetitions();
        LoadPopupNoAds();
    }

    public string GetLastTag()
    {
        return lastTag;
    }

    /// <summary>
    /// Rebuilds the dictionary for the three ad tags only. Each stored string is checked by
    /// ValidateData, and the default replaces it if rejected. For example, with no GAME_END key
    /// saved, GetString returns "0:0" and that string is validated.
    /// </summary>
    public void LoadAdRepetitions()
    {

        adRepetitions = new Dictionary<string, Repetitions>();
        string menu_firsttime_repetitions_raw = Repetitions.ValidateData(MENU_FIRSTTIME, PlayerPrefs.GetString(MENU_FIRSTTIME, DEFAULT_MENU_FIRSTTIME_REPETITIONS)) ? PlayerPrefs.GetString(MENU_FIRSTTIME, DEFAULT_MENU_FIRSTTIME_REPETITIONS) : DEFAULT_MENU_FIRSTTIME_REPETITIONS;
        string game_start_repetitions_raw = Repetitions.ValidateData(GAME_START, PlayerPrefs.GetString(GAME_START, DEFAULT_GAME_START_REPETITIONS)) ? PlayerPrefs.GetString(GAME_START, DEFAULT_GAME_START_REPETITIONS) : DEFAULT_GAME_START_REPETITIONS;
        string game_end_repetitions_raw = Repetitions.ValidateData(GAME_END, PlayerPrefs.GetString(GAME_END, DEFAULT_GAME_END_REPETITIONS)) ? PlayerPrefs.GetString(GAME_END, DEFAULT_GAME_END_REPETITIONS) : DEFAULT_GAME_END_REPETITIONS;
 

        adRepetitions.Add(MENU_FIRSTTIME, new Repetitions(MENU_FIRSTTIME, menu_firsttime_repetitions_raw));
        adRepetitions.Add(GAME_START, new Repetitions(GAME_START, game_start_repetitions_raw));
        adRepetitions.Add(GAME_END, new Repetitions(GAME_END, game_end_repetitions_raw));
    }

    /// <summary>
    /// The popup limit lives apart from adRepetitions, so ShowInterstitial cannot use POPUPNOAD as
    /// a tag.
    /// </summary>
    public void LoadPopupNoAds()
    {
        string no_ad_repetitions_raw = Repetitions.ValidateData(POPUPNOAD, PlayerPrefs.GetString(POPUPNOAD, DEFAULT_POPUPNOAD_REPETITIONS)) ? PlayerPrefs.GetString(POPUPNOAD, DEFAULT_POPUPNOAD_REPETITIONS) : DEFAULT_POPUPNOAD_REPETITIONS;

        popupNoAdsRepetitions = new Repetitions(POPUPNOAD, no_ad_repetitions_raw);
    }

    public void ShowTestSuite()
    {
        showTestSuiteCallback();
    }

    /*********************************/

    public void ShowInterstitial(string tag, Action onContinueCallback = null)
    {
        lastTag = tag;

        this.onContinueCallback = onContinueCallback;

        // Short-circuiting means the AdMob delegate is invoked only when ads are enabled and the
        // tag's counter still allows a showing.
        if (Master.Ads && adRepetitions != null && adRepetitions.ContainsKey(tag) && adRepetitions[tag].CanRepeat())
        {
            Debug.LogFormat("INTRO - Ad_int for tag {0} can be shown", tag);
            // On success the continuation stays pending until AdEventChangeCallback receives a
            // hide, failed or fetch_failed state.
            if (showInterstitialCallback())
            {
                // Access ad available
                return;
            }

        }

        // No ad

        Debug.LogFormat("INTRO - Ad_int for tag {0} can't be shown", tag);

        // No-ad path: the continuation runs synchronously, before this method returns.
        if (this.onContinueCallback != null)
        {
            this.onContinueCallback();
            this.onContinueCallback = null;
        }

    }

    /*********************************/

    public void ShowBanner(string tag, Action onContinueCallback = null)
    {
        lastTag = tag;

        this.onContinueCallback = onContinueCallback;

        if (Master.Ads && showBannerCallback())
        {
            // Banner available
            return;
        }

        if (this.onContinueCallback != null)
        {
            this.onContinueCallback();
            this.onContinueCallback = null;
        }
    }

    /// <summary>
    /// The continuation runs here even when Master.Ads is false.
    /// </summary>
    public void CloseBanner(string tag, Action onContinueCallback = null)
    {
        lastTag = tag;

        this.onContinueCallback = onContinueCallback;

        // Hiding raises no ad event, so the continuation runs here whether or not a banner was
        // hidden.
        if (Master.Ads)
        {
            HideBannerCallback();
        }

        if (this.onContinueCallback != null)
        {
            this.onContinueCallback();
            this.onContinueCallback = null;
        }
    }

    /*********************************/


    public const string AD_STATE_SHOW = "show";                 // Informs that the Ad has been shown.
    public const string AD_STATE_HIDE = "hide";                 // Informs that the Ad has been hidden.
    public const string AD_STATE_FAILED = "failed";             // Informs that the Ad has failed to display
    public const string AD_STATE_AVAIABLE = "available";        // Informs that the Ad is available now.
    public const string AD_STATE_FETCH_FAILED = "fetch_failed";         // Informs that the Ad Fetch was failed.
    public const string AD_STATE_AUDIO_STARTING = "audio_starting";     // Informs audio can start playing.
    public const string AD_STATE_AUDIO_FINISHED = "audio_finished";     // Informs that the Ad's audio has finished.

    /// <summary>
    /// Dispatches on the state string sent by AdMob. The second argument is ignored, and each check
    /// is a separate if, so at most one branch matches a given string.
    /// </summary>
    private void AdEventChangeCallback(string adState, string unused)
    {
        Debug.LogFormat("INTRO - State of Ad for tag {0}: {1}", lastTag, adState);
        if (adState.Equals(AD_STATE_SHOW))
        {
            // HAI GIA' CONTROLLATO CHE SI PUO' MOSTRARE
            Debug.LogFormat("INTRO - Show ad for tag {0}", lastTag);
            // A banner opening also raises show, so it increments the counter of whatever tag was
            // last set.
            RAnalytics.DesignEvents("AD", lastTag, "Displayed");
            if (adRepetitions != null && adRepetitions.ContainsKey(lastTag))
            {
                adRepetitions[lastTag].IncreaseRepetition();
            }
        }
        if (adState.Equals(AD_STATE_HIDE))
        {
            // HAI GIA' CONTROLLATO CHE SI PUO' MOSTRARE

            Debug.LogFormat("INTRO - Hide ad for tag {0}", lastTag);
            // Each hide within the no-ads limit advances that counter and offers the popup, whose
            // buttons resume play or open the store.
            if (popupNoAdsRepetitions != null && popupNoAdsRepetitions.CanRepeat())
            {
                // Show popup for removing ads
                popupNoAdsRepetitions.IncreaseRepetition();
                // Returning here leaves the continuation pending. The popup's cancel handler runs
                // it, while the confirm handler leaves it stored.
                ShowNoMoreAdsPopup();
                return;
            }
            // Past the no-ads limit play resumes all the same.
            if (onContinueCallback != null)
            {
                onContinueCallback();
                onContinueCallback = null;
            }
        }
        // A display failure logs an error event and resumes play.
        if (adState.Equals(AD_STATE_FAILED))
        {
            // HAI GIA' CONTROLLATO CHE SI PUO' MOSTRARE
            Debug.LogWarningFormat("INTRO - Unavailable ad for tag {0}", lastTag);
            RAnalytics.DesignEvents("AD", lastTag, "Error");

            if (onContinueCallback != null)
            {
                onContinueCallback();
                onContinueCallback = null;
            }
        }
        // Availability needs no action, because ShowInterstitial asks the SDK directly whether an
        // ad is loaded.
        if (adState.Equals(AD_STATE_AVAIABLE))
        {
            // HAI GIA' CONTROLLATO CHE SI PUO' MOSTRARE
        }
        // AdMob sends this state for any load failure, including banner loads and the reload after
        // an interstitial closes, and it runs whichever continuation is pending.
        if (adState.Equals(AD_STATE_FETCH_FAILED))
        {
            if (onContinueCallback != null)
            {
                onContinueCallback();
                onContinueCallback = null;
            }
        }
        if (adState.Equals(AD_STATE_AUDIO_STARTING))
        {
            // HAI GIA' CONTROLLATO CHE SI PUO' MOSTRARE
        }
        // AdMob sends this state when an ad leaves the application, and nothing is done with it.
        if (adState.Equals(AD_STATE_AUDIO_FINISHED))
        {
            // HAI GIA' CONTROLLATO CHE SI PUO' MOSTRARE
        }
    }

    private void ShowNoMoreAdsPopup()
    {
        // The two handlers passed here decide whether the pending continuation ever runs.
        UIPopup.Instance.Init(Localization.Get("POPUPNOADS_HIGH"), Localization.Get("POPUPNOADS_LOW"), Localization.Get("POPUPNOADS_BUTTON"), Localization.Get("POPUPNOADS_NOT_NOW"), OnNoMoreAdsPopupConfirm, OnNoMoreAdsPopupCancel, true, true, true, null, true);
        RAnalytics.DesignEvents("POPUPNOADS", "View");
        UIPopup.Instance.Show();
    }

    private void OnNoMoreAdsPopupConfirm()
    {
        RAnalytics.DesignEvents("POPUPNOADS", "Shop");
        // Before the scene change, the menu to open and the tag that led to the store are
        // recorded.
        Master.ActiveMenu = "Store";
        MenuViewStore.SourceView = lastTag;

        // Single mode replaces the loaded scenes, and the continuation is not called.
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

    private void OnNoMoreAdsPopupCancel()
    {
        RAnalytics.DesignEvents("POPUPNOADS", "NoThanks");
        // Play resumes first, and then the menu scene is loaded all the same.
        if (onContinueCallback != null)
        {
            onContinueCallback();
            onContinueCallback = null;
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu", UnityEngine.SceneManagement.LoadSceneMode.Single);
    }

}
