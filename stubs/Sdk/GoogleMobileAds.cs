// Stand-in for the Google Mobile Ads SDK (cannot be had here): it logs what it is asked and never has an ad to give,
// so every load fails at once and nothing is shown. Only a test's own call (TestFill) gives the next loads an ad; TestClose
// is the user closing the ad on screen.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        internal readonly List<string> TestDevices;
        AdRequest(List<string> testDevices) { TestDevices = testDevices; }

        public class Builder
        {
            readonly List<string> testDevices = new List<string>();
            public Builder AddTestDevice(string deviceId) { testDevices.Add(deviceId); return this; }
            public AdRequest Build() { return new AdRequest(testDevices); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        readonly int width, height;
        AdSize(int width, int height) { this.width = width; this.height = height; }
        public override string ToString() { return width + "x" + height; }
    }

    public enum AdPosition { Top }

    public class AdFailedToLoadEventArgs : EventArgs { public string Message; }

    public abstract class AdStandIn
    {
        public static bool TestFill;
        static AdStandIn onScreen;
        protected readonly string what;
        protected bool loaded;
        protected AdStandIn(string what) { this.what = what; }
#pragma warning disable CS0067 // a banner is never opened
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
#pragma warning restore CS0067
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public void LoadAd(AdRequest request)
        {
            loaded = TestFill;
            Debug.Log(what + ".LoadAd: " + (loaded ? "loaded" : "no fill"));
            // Both load outcomes, the ad and the no-fill failure, reach their handlers inside this
            // call, before LoadAd returns; the real SDK raises these events later, when the ad
            // request completes.
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }
        public void Destroy() { Debug.Log(what + ".Destroy"); }
        protected void Open() { onScreen = this; Debug.Log(what + ".Show: on screen"); OnAdOpening?.Invoke(this, EventArgs.Empty); }
        public static void TestClose()
        {
            AdStandIn ad = onScreen;
            onScreen = null;
            if (ad != null) { Debug.Log(ad.what + " closed"); ad.OnAdClosed?.Invoke(ad, EventArgs.Empty); }
        }
    }

    public class InterstitialAd : AdStandIn
    {
        public InterstitialAd(string adUnitId) : base("InterstitialAd " + adUnitId) { }
        public bool IsLoaded() { return loaded; }
        public void Show() { if (loaded) { loaded = false; Open(); } else Debug.Log(what + ".Show: no ad loaded"); }
    }

    public class BannerView : AdStandIn
    {
        public static bool Visible { get; private set; }
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("BannerView " + adUnitId + " " + adSize + " " + position) { }
        public void Show() { Visible = true; Debug.Log(what + ".Show" + (loaded ? "" : ": no ad loaded")); }
        public void Hide() { Visible = false; Debug.Log(what + ".Hide"); }
    }
}
