// The services' objects: the expansion-file check in front of the start chain on Android (option --expansion DIR), the
// push service in the first scene, the rate box in the menu.
using PaperPlaneTools;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        public static string FirstScene { get; private set; } = First;

        static void RegisterServices(Options options)
        {
            GooglePlayDownloader.ExpansionPath = options.Expansion;
            FirstScene = options.Expansion != null && Application.platform == RuntimePlatform.Android ? "obb" : First;
            SceneManager.RegisterScene("obb", () =>
            {
                GameObject ui = Obj("UI");
                OOBDownload oob = Add<OOBDownload>(Obj("OOBDownload"), o => { o.Label = Add<UILabel>(Obj("Message", ui.transform)); o.NextScene = First; });
                Add<UIButton>(Obj("Download", ui.transform)).onClick.Add(new EventDelegate(oob.Download));
            });
            SceneManager.RegisterScene(First, () => { Config(); Add<OneSignalScript>(Obj("OneSignal")); });
            SceneManager.RegisterScene("menu", () =>
            {
                Menu();
                GameObject rate = Obj("RateBox");
                RateBoxPrefabScript box = Add<RateBoxPrefabScript>(rate);
                Add<RateBoxScript>(rate, r =>
                {
                    Set(r, "rateBoxPrefabScript", box);
                    Set(r, "liteAppStoreAppId", "YOUR_LITE_APPSTORE_ID"); Set(r, "litePlayMarketAppBundleId", "YOUR_LITE_BUNDLE_ID");
                    Set(r, "proAppStoreAppId", "YOUR_PRO_APPSTORE_ID"); Set(r, "proPlayMarketAppBundleId", "YOUR_PRO_BUNDLE_ID");
                });
            });
        }
    }
}
