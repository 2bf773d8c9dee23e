// Stand-in for the PaperPlaneTools rating plugin (cannot be had here). Its prefab script only holds the texts and store
// identifiers the game gives it: nothing in the game shows the rate box or listens to it, so no prompt is shown.
// RateBoxSettings and IAlertPlatformAdapter are the game's own files.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBoxPrefabScript : MonoBehaviour
    {
        public string appStoreAppId, playMarketAppBundleId, title, message, rateButton, postponeButton, rejectButton;
    }

    public class Alert { }
}
