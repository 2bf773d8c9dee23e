// Stand-in for the Google Mobile Ads SDK (cannot be had here): it logs what it is asked and never has an ad to give,
// so every load fails at once and nothing is shown.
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
        protected readonly string what;
        protected AdStandIn(string what) { this.what = what; }
#pragma warning disable CS0067 // nothing loads, so never raised
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
#pragma warning restore CS0067
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public void LoadAd(AdRequest request)
        {
            Debug.Log(what + ".LoadAd: no fill");
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }
        public void Destroy() { Debug.Log(what + ".Destroy"); }
    }

    public class InterstitialAd : AdStandIn
    {
        public InterstitialAd(string adUnitId) : base("InterstitialAd " + adUnitId) { }
        public bool IsLoaded() { return false; }
        public void Show() { Debug.Log(what + ".Show: no ad loaded"); }
    }

    public class BannerView : AdStandIn
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base("BannerView " + adUnitId + " " + adSize + " " + position) { }
        public void Show() { Debug.Log(what + ".Show: no ad loaded"); }
        public void Hide() { Debug.Log(what + ".Hide"); }
    }
}
