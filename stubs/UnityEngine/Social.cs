// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a device with no game service, whose local user is never signed in; sign-in and reports answer false (the engine cannot be had here).
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string id { get; } }
    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : SocialPlatforms.ILocalUser
        {
            public string id { get { return "0"; } }
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { Debug.Log("Social: sign-in refused, no game service"); callback?.Invoke(false); }
        }
        public static SocialPlatforms.ILocalUser localUser { get; } = new LocalUser();
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Debug.Log("Social: progress " + achievementID + " " + progress + " not sent"); callback?.Invoke(false); }
        public static void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI"); }
        public static void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI"); }
    }
}
