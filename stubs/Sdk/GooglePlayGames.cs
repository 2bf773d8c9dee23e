// Stand-in for the Google Play Games plugin (cannot be had here): it logs what it is asked; nobody ever signs in.
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;

    public class PlayGamesPlatform
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        static bool initialized;
        public static bool DebugLogEnabled { get; set; }
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { initialized = true; Debug.Log("PlayGamesPlatform.InitializeInstance"); }
        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform.Activate" + (initialized ? "" : " (not initialized)") + ": not signed in");
            return instance;
        }
    }
}
