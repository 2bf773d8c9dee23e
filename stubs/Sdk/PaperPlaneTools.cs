// Stand-in for the PaperPlaneTools rating plugin (cannot be had here). The prefab script takes the texts and store ids the
// game gives it and at start shows its Alert until the user rates or refuses (kept in the preferences, so later starts know):
// Rate opens the store page, No thanks ends it, Later only closes it. The Alert is the plugin's own dialog, here an "Alert"
// object with NGUI labels and a button per choice, so the host can click them. RateBoxSettings and IAlertPlatformAdapter
// are the game's own files.
using System;
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBoxPrefabScript : MonoBehaviour
    {
        public string appStoreAppId, playMarketAppBundleId, title, message, rateButton, postponeButton, rejectButton;

        void Start()
        {
            if (PlayerPrefs.GetInt("RateBox.Done", 0) == 1) return;
            new Alert(title, message)
                .SetPositiveButton(rateButton, Rate)
                .SetNeutralButton(postponeButton, null)
                .SetNegativeButton(rejectButton, () => PlayerPrefs.SetInt("RateBox.Done", 1))
                .Show();
        }

        void Rate()
        {
            PlayerPrefs.SetInt("RateBox.Done", 1);
            Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer
                ? "itms-apps://itunes.apple.com/app/id" + appStoreAppId : "market://details?id=" + playMarketAppBundleId);
        }
    }

    public class Alert
    {
        readonly string title, message;
        readonly (string name, string text, Action action)[] buttons = new (string, string, Action)[3];

        public Alert(string title, string message) { this.title = title; this.message = message; }
        public Alert SetPositiveButton(string text, Action action) { buttons[0] = ("Positive", text, action); return this; }
        public Alert SetNeutralButton(string text, Action action) { buttons[1] = ("Neutral", text, action); return this; }
        public Alert SetNegativeButton(string text, Action action) { buttons[2] = ("Negative", text, action); return this; }

        public void Show()
        {
            Debug.Log("Alert: " + title);
            var go = new GameObject("Alert");
            Text(go, "Title", title);
            Text(go, "Message", message);
            foreach (var b in buttons)
            {
                if (b.text == null) continue;
                GameObject button = Text(go, b.name, b.text);
                button.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => { Debug.Log("Alert: " + button.name); UnityEngine.Object.Destroy(go); b.action?.Invoke(); }));
            }
        }

        static GameObject Text(GameObject parent, string name, string text)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.AddComponent<UILabel>().text = text;
            return go;
        }
    }
}
