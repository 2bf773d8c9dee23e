// Stand-ins for the phone SDKs (ads, push, crash reporting, expansion files): they log what they were asked and answer
// as a service that has nothing to give. The SDKs cannot be had here.
using System;
using UnityEngine;

namespace ChartboostSDK
{
    public sealed class CBLocation
    {
        readonly string name;
        CBLocation(string name) { this.name = name; }
        public override string ToString() { return name; }
        public static readonly CBLocation HomeScreen = new CBLocation("Home Screen");
    }
    public static class Chartboost
    {
        public static void cacheInterstitial(CBLocation location) { Debug.Log("Chartboost.cacheInterstitial " + location); }
        public static void showInterstitial(CBLocation location) { Debug.Log("Chartboost.showInterstitial " + location + ": no ad"); }
    }
}

namespace Fabric.Crashlytics
{
    public static class Crashlytics
    {
        public static void RecordCustomException(string name, string reason, string stackTrace) { Debug.Log("Crashlytics.RecordCustomException " + name + " " + reason); }
        public static void Log(string message) { Debug.Log("Crashlytics.Log " + message); }
    }
}

// Android expansion files: ExpansionPath is the device's folder for them (the host's option; none = no external storage);
// the main file is a "main.*.obb" there. Nothing can be downloaded here, so FetchOBB only logs.
public static class GooglePlayDownloader
{
    public static string ExpansionPath = null;
    public static string GetExpansionFilePath() { return ExpansionPath != null && System.IO.Directory.Exists(ExpansionPath) ? ExpansionPath : null; }
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (expansionFilePath == null) return null;
        string[] files = System.IO.Directory.GetFiles(expansionFilePath, "main.*.obb");
        return files.Length > 0 ? files[0] : null;
    }
    public static void FetchOBB() { Debug.Log("GooglePlayDownloader.FetchOBB: nothing to download from here"); }
}

public class OSNotificationOpenedResult { }

public static class OneSignal
{
    public delegate void NotificationOpened(OSNotificationOpenedResult result);
    public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

    public class Builder
    {
        internal string appId;
        internal NotificationOpened opened;
        internal OSInFocusDisplayOption display = OSInFocusDisplayOption.InAppAlert;
        public Builder HandleNotificationOpened(NotificationOpened handler) { opened = handler; return this; }
        public Builder InFocusDisplaying(OSInFocusDisplayOption option) { display = option; return this; }
        public void EndInit() { Debug.Log("OneSignal.Init " + appId + " in focus: " + display); }
    }
    public static Builder StartInit(string appId) { return new Builder { appId = appId }; }
}
