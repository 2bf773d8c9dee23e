/*
 * Wraps the Google Mobile Ads SDK around one interstitial and one top banner held in static
 * fields. It translates their SDK events into AdController state strings through the callback
 * given to Init. Init reads the ad unit ids from Master and, when ads are enabled, replaces both
 * ads with freshly requested ones. When ads are disabled it destroys any existing ones instead.
 * Each closed interstitial is destroyed and replaced by a newly loading one, so the next showing
 * has an ad to wait for. The Show and Close methods report by their bool result whether they
 * acted.
 */
using UnityEngine;

using System;

using GoogleMobileAds.Api;

using _NorvoTia_;
	
/// <summary>
/// Classe che gestisce la logica per la visualizzazione degli AD.
/// </summary>
class AdMob
{
    /// <summary>
    /// All state is static, so an instance carries nothing.
    /// </summary>
    public AdMob()
    {
    }

    static InterstitialAd interstitial = null;
    static BannerView bannerView;

    static string ad_Interstitial_Id;
    static string ad_Banner_Id;

    /// <summary>
    /// Every SDK handler below forwards its state through this delegate.
    /// </summary>
    static Action<string, string> onAdEventChangeCbk;

    public static void Init(Action<string, string> onAdEventChangeCallback = null)
    {
        onAdEventChangeCbk = onAdEventChangeCallback;
        ad_Interstitial_Id = Master.AdMobInterstitialId;
        ad_Banner_Id = Master.AdMobBannerId;

        if (Master.Ads)
        {

            // Interstitial
            if (interstitial != null)
            {
                // The previous ad is destroyed before its field is replaced, so repeated Init
                // calls do not keep old SDK ads alive.
                interstitial.Destroy();
            }
            interstitial = new InterstitialAd(ad_Interstitial_Id);
            interstitial.OnAdLoaded += HandleOnAdLoaded;
            interstitial.OnAdFailedToLoad += HandleOnFailedToLoad;
            interstitial.OnAdLeavingApplication += HandleOnLeavingApplication;
            interstitial.OnAdOpening += HandleOnAdOpening;
            interstitial.OnAdClosed += HandleOnAdInterstitialClosed;

            AdRequest interstitial_request = new AdRequest.Builder().Build();
            interstitial.LoadAd(interstitial_request);

            // Banner
            if (bannerView != null)
            {
                bannerView.Destroy();
            }
            // The banner is created at the top of the screen in the standard banner size.
            bannerView = new BannerView(ad_Banner_Id, AdSize.Banner, AdPosition.Top);
            AdRequest banner_request = new AdRequest.Builder().Build();
            bannerView.LoadAd(banner_request);
            bannerView.OnAdLoaded += HandleOnAdLoaded;
            bannerView.OnAdFailedToLoad += HandleOnFailedToLoad;
            bannerView.OnAdOpening += HandleOnAdOpening;
            bannerView.OnAdClosed += HandleOnAdBannerClosed;
            bannerView.OnAdLeavingApplication += HandleOnLeavingApplication;
        }
        else
        {
            // With ads disabled, existing ads are destroyed and no new requests are made.
            if (interstitial != null)
            {
                interstitial.Destroy();
            }
            if (bannerView != null)
            {
                bannerView.Destroy();
            }
        }  
    }

    static void HandleOnAdLoaded(object sender, EventArgs args)
    {
        onAdEventChangeCbk(AdController.AD_STATE_AVAIABLE, string.Empty);
    }

    static void HandleOnFailedToLoad(object sender, EventArgs args)
    {
        onAdEventChangeCbk(AdController.AD_STATE_FETCH_FAILED, string.Empty);
    }

    /// <summary>
    /// Leaving the application is reported as audio_finished, a state AdController takes no action
    /// on.
    /// </summary>
    static void HandleOnLeavingApplication(object sender, EventArgs args)
    {
        onAdEventChangeCbk(AdController.AD_STATE_AUDIO_FINISHED, string.Empty);
    }

    static void HandleOnAdOpening(object sender, EventArgs args)
    {
        onAdEventChangeCbk(AdController.AD_STATE_SHOW, string.Empty);
    }

    /// <summary>
    /// A banner close is reported as hide, so it goes through the same popup and continuation logic
    /// as an interstitial close.
    /// </summary>
    static void HandleOnAdBannerClosed(object sender, EventArgs args)
    {
        onAdEventChangeCbk(AdController.AD_STATE_HIDE, string.Empty);
    }

    /// <summary>
    /// The replacement is requested before hide is reported, so by the time AdController resumes
    /// play the next interstitial is already loading.
    /// </summary>
    static void HandleOnAdInterstitialClosed(object sender, EventArgs args)
    {
        Debug.Log("HandleOnAdInterstitialClosed CHIAMATA!");
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(ad_Interstitial_Id);
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnFailedToLoad;
        interstitial.OnAdLeavingApplication += HandleOnLeavingApplication;
        interstitial.OnAdOpening += HandleOnAdOpening;
        interstitial.OnAdClosed += HandleOnAdInterstitialClosed;
        AdRequest interstitial_request = new AdRequest.Builder().Build();
        interstitial.LoadAd(interstitial_request);

        onAdEventChangeCbk(AdController.AD_STATE_HIDE, string.Empty);
    }

    public static void ShowTestSuite()
    {
        Debug.Log("Show MediationTestSuite");
        AdRequest request = new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("TEST_DEVICE_ID")
            .Build();
    }

    /// <summary>
    /// It returns true only when the SDK reports a loaded ad. Otherwise it logs a NotAvailable
    /// analytics event under the tag AdController set just before calling.
    /// </summary>
    public static bool ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            return true;
        }
        else
        {
            Debug.LogFormat("INTRO - Ad not available");
            RAnalytics.DesignEvents("AD", AdController.Instance.GetLastTag(), "NotAvailable");
            return false;
        }
    }

    /// <summary>
    /// Returns true whenever the banner object exists, whether or not its ad has loaded.
    /// </summary>
    public static bool ShowBanner()
    {
        if (bannerView != null)
        {
            bannerView.Show();
            return true;
        }
        else
        {
            Debug.LogFormat("INTRO - Ad not available");
            RAnalytics.DesignEvents("AD", AdController.Instance.GetLastTag(), "NotAvailable");
            return false;
        }
    }

    /// <summary>
    /// The banner is hidden rather than destroyed, so a later ShowBanner can reuse the same view.
    /// </summary>
    public static bool CloseBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
            return true;
        }
        else
        {
            return false;
        }
    }
}
