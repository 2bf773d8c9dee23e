/*
 * Key bindings view; its Home button returns to the Settings view.
 */
using UnityEngine;

public class MenuViewKeys : MenuView {
    public void Home() {
        MenuMaster.instance.LoadView("Settings");
    }
}
