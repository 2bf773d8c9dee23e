/*
 * Remote-play results actions. Home loads the network menu server and the menu scene, Restart
 * reloads the competition or current scene at normal time, and Replay asks the network manager for
 * the replay server.
 */
using UnityEngine;

public class MenuViewEndRemote : MenuView {
    public void Home() {
        RNetworkManager.instance.LoadNetworkMenuServer();
        Master.ActiveMenu = "Home";
        MenuUtils.StartActivityIndicator();
        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }

    public void Restart() {
        Time.timeScale = 1;
        if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition) {
            MenuMaster.PlaySceneLevel(Master.SelectedPlayBox.sceneName);
        } else {
            // Non-competition play boxes reload whichever scene is currently active.
            UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }
    }

    public void Replay() {
        RNetworkManager.instance.LoadReplayServer();
    }
}
