// The services' objects: the expansion-file check in front of the start chain on Android (option --expansion DIR), the
// push service in the first scene, the rate box in the menu, the popup that offers to remove ads after one closes.
using PaperPlaneTools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Starts as First. RegisterServices may switch it to the expansion check.
        /// </summary>
        public static string FirstScene { get; private set; } = First;

        static void RegisterServices(Options options)
        {
            GooglePlayDownloader.ExpansionPath = options.Expansion;
            // The check runs only when --expansion is given and Application.platform is Android.
            // Otherwise the chain starts at First.
            FirstScene = options.Expansion != null && Application.platform == RuntimePlatform.Android ? "obb" : First;
            // The check scene holds a message label and a Download button that calls oob.Download.
            // NextScene sends the chain on to First afterwards.
            SceneManager.RegisterScene("obb", () =>
            {
                GameObject ui = Obj("UI");
                OOBDownload oob = Add<OOBDownload>(Obj("OOBDownload"), o => { o.Label = Add<UILabel>(Obj("Message", ui.transform)); o.NextScene = First; });
                Add<UIButton>(Obj("Download", ui.transform)).onClick.Add(new EventDelegate(oob.Download));
            });
            // The first scene builds the configuration objects and then the push-service object.
            SceneManager.RegisterScene(First, () => { Config(); Add<OneSignalScript>(Obj("OneSignal")); });
            SceneManager.RegisterScene("menu", () =>
            {
                Menu();
                GameObject rate = Obj("RateBox");
                RateBoxPrefabScript box = Add<RateBoxPrefabScript>(rate);
                // The rate box script gets its prefab script and the store identifiers through the
                // named fields that Set fills in.
                Add<RateBoxScript>(rate, r =>
                {
                    Set(r, "rateBoxPrefabScript", box);
                    Set(r, "liteAppStoreAppId", "YOUR_LITE_APPSTORE_ID"); Set(r, "litePlayMarketAppBundleId", "YOUR_LITE_BUNDLE_ID");
                    Set(r, "proAppStoreAppId", "YOUR_PRO_APPSTORE_ID"); Set(r, "proPlayMarketAppBundleId", "YOUR_PRO_BUNDLE_ID");
                });
            });
        }

        // The popup (UIPopup.Instance) of the scenes where an interstitial closes: intro and the game scenes. Hidden until shown.
        static void Popup()
        {
            GameObject go = Obj("Popup");
            Transform p = go.transform, post = Obj("PostAds", p).transform;
            // The popup's parts are filled in by field name. Both tweeners start from zero scale
            // or zero alpha, last 0.25 s and begin disabled.
            UIPopup popup = Add<UIPopup>(go, u =>
            {
                Set(u, "m_titleLabel", Label(p, "Title")); Set(u, "m_messageLabel", Label(p, "Message"));
                Set(u, "m_bgBlur", Add<UIBlur>(Obj("Blur", p))); Set(u, "m_bgForSlowDevices", Obj("Background", p));
                Set(u, "m_graphicContainer", Obj("Graphic", p)); Set(u, "m_AlignementGrid", Add<UIGrid>(Obj("Grid", p)));
                Set(u, "m_ImageScenariosPack", Obj("ScenariosPack", p)); Set(u, "m_ImageFlightSim", Obj("FlightSim", p));
                Set(u, "m_popupScaleTweener", Add<TweenScale>(go, t => { t.from = Vector3.zero; t.duration = 0.25f; t.enabled = false; }));
                Set(u, "m_popupAlphaTweener", Add<TweenAlpha>(go, t => { t.from = 0; t.duration = 0.25f; t.enabled = false; }));
                GameObject one = Obj("OneButton", p), two = Obj("TwoButtons", p);
                Set(u, "m_1ButtonConfig", one); Set(u, "m_1ButtonConfigGraphics", Obj("OneButtonGraphics", p)); Set(u, "m_confirmLabel1", Label(one.transform, "Confirm"));
                Set(u, "m_2ButtonsConfig", two); Set(u, "m_2ButtonsConfigGraphics", Obj("TwoButtonsGraphics", p));
                Set(u, "m_confirmLabel2", Label(two.transform, "Confirm")); Set(u, "m_cancelLabel2", Label(two.transform, "Cancel"));
                Set(u, "m_PostAdsConfig", post.gameObject); Set(u, "m_PostAdsConfigGraphics", Obj("PostAdsGraphics", p)); Set(u, "m_PostAdsMessageLabel", Label(post, "Message"));
            });
            // These buttons are wired after Add returns because their handlers are methods of the
            // popup instance.
            Set(popup, "m_PostAdsConfirmLabel", Add<UILabel>(Button(post, "Confirm", popup.OnConfirmButtonPressed)));
            Set(popup, "m_PostAdsCancelLabel", Add<UILabel>(Button(post, "Cancel", popup.OnCancelButtonPressed)));
            // Deactivated only after every part is wired, so the popup stays hidden until it is
            // shown.
            go.SetActive(false);
        }
    }
}
