// The start chain and the menu: the scenes from the first one to every menu screen.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static partial class Scenes
    {
        public const string First = "start";

        static void RegisterMenus(Options options)
        {
            SceneManager.RegisterScene(First, Start);
        }

        // Until the game's own first scene can be built: the components already in the build.
        static void Start()
        {
            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            Add<Camera>(cam);
            Add<CameraToWorld>(cam);

            Light sun = Add<Light>(Obj("Sun"), l => l.intensity = 0.8f);
            GameObject cockpit = Obj("CockpitLight");
            Add<Light>(cockpit);
            Add<AereoLight>(cockpit, a => a.referenceLight = sun);

            GameObject indicator = Obj("ActivityIndicator");
            GameObject panel = Obj("Panel", indicator.transform);
            Obj("Background", panel.transform);
            GameObject loading = Obj("Loading", panel.transform);
            Add<ActivityIndicator>(indicator, a =>
            {
                Set(a, "m_panel", panel);
                Set(a, "m_background", panel.transform.Find("Background").gameObject);
                Set(a, "m_loading", loading);
                Set(a, "m_speed", 180f);
            });

            GameObject info = Obj("MenuInfoBox");
            Add<UIPanel>(info);
            Add<MenuInfoBox>(info, m =>
            {
                m.panel = info.GetComponent<UIPanel>();
                m.DetailButton = Obj("DetailButton", info.transform);
                m.message = Add<UILabel>(Obj("Message", info.transform));
                m.detailMessage = Add<UILabel>(Obj("DetailMessage", info.transform));
            });
        }
    }
}
