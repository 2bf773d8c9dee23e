/*
 * Starts a remote-controlled level once by calibrating input and then resuming it.
 */
using UnityEngine;

public class MenuViewStartRemote : MenuView {

    private bool started;
    public void StartLevel() {
        if (!started) {
            started = true;
            
            InputManager.ActiveInputManager.SetCalibration();
            InputManager.ActiveInputManager.SetResumed();
        }
    }

}
