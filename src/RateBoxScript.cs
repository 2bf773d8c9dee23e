/*
 * On Awake, copies the store identifiers for this build, lite or pro, and the localized popup
 * texts into the referenced popup component; rateBoxPrefabScript must be assigned in the
 * inspector, or Awake fails on its first line.
 */
using PaperPlaneTools;
using UnityEngine;

public class RateBoxScript : MonoBehaviour
{
    [SerializeField]
    private string liteAppStoreAppId;

    [SerializeField]
    private string litePlayMarketAppBundleId;

    [SerializeField]
    private string proAppStoreAppId;

    [SerializeField]
    private string proPlayMarketAppBundleId;

    [SerializeField]
    private RateBoxPrefabScript rateBoxPrefabScript;

    void Awake()
    {
        // The popup is configured with the store identifiers of this build, lite or pro.
        rateBoxPrefabScript.appStoreAppId = Master.LiteVersion ? liteAppStoreAppId : proAppStoreAppId;
        rateBoxPrefabScript.playMarketAppBundleId = Master.LiteVersion ? litePlayMarketAppBundleId : proPlayMarketAppBundleId;
        // Any {0} placeholder in the localized title and message receives the product name; a
        // placeholder with a higher index would make string.Format throw a FormatException.
        rateBoxPrefabScript.title = string.Format(Localization.Get("rate_popup_title"), Application.productName);
        rateBoxPrefabScript.message = string.Format(Localization.Get("rate_popup_message"), Application.productName);
        // Button labels are used exactly as localized, without formatting.
        rateBoxPrefabScript.rateButton = Localization.Get("rate_popup_rate_button");
        rateBoxPrefabScript.postponeButton = Localization.Get("rate_popup_postpone_button");
        rateBoxPrefabScript.rejectButton = Localization.Get("rate_popup_reject_button");
    }
}
