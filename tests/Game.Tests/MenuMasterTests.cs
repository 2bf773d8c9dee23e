// MenuMaster switches its views with the cross-fade and goes back through the views it came from.
using UnityEngine;
using Xunit;

public class MenuMasterTests : Fresh
{
    [Fact]
    public void Switches_views_and_goes_back_in_order()
    {
        MenuMaster master = null;
        EngineHost.Build(() =>
        {
            var root = new GameObject("Menu");
            var views = new MenuView[3];
            string[] names = { "Home", "Settings", "Store" };
            for (int i = 0; i < 3; i++)
            {
                var v = new GameObject(names[i]);
                v.transform.SetParent(root.transform, false);
                v.SetActive(false);
                views[i] = v.AddComponent<MenuView>();
            }
            var fade = new GameObject("CrossFade");
            fade.transform.SetParent(root.transform, false);
            fade.AddComponent<UIPanel>();
            master = root.AddComponent<MenuMaster>();
            master.Views = views;
            master.StartView = "Home";
            master.CrossFade = fade.AddComponent<MenuCrossFade>();
        });
        EngineHost.Seconds(1f);
        Assert.Equal("Home", master.ActiveMenuView.name);

        master.LoadView("Settings");
        EngineHost.Seconds(1f);
        master.LoadView("Store");
        EngineHost.Seconds(1f);
        Assert.Equal("Store", master.ActiveMenuView.name);
        Assert.False(master.GetView("Settings").gameObject.activeSelf);

        master.Back();
        EngineHost.Seconds(1f);
        Assert.Equal("Settings", master.ActiveMenuView.name);
        Assert.True(master.GetView("Settings").gameObject.activeSelf);
        master.GetView("Settings").Back();
        EngineHost.Seconds(1f);
        Assert.Equal("Home", master.ActiveMenuView.name);
        Assert.False(master.GetView("Store").gameObject.activeSelf);
        Assert.Empty(EngineHost.Exceptions);
    }
}
