/*
 * Initializes the OneSignal SDK on Start with APP_ID, registers a handler for opened
 * notifications, and hides notifications that arrive while the app is in focus.
 */
using UnityEngine;

public class OneSignalScript : MonoBehaviour
{
    public static string APP_ID = "YOUR_ONESIGNAL_APP_ID";
    private static OneSignal.NotificationOpened notificationOpened;    
    // Use this for initialization
    void Start()
    {
        OneSignal.StartInit(APP_ID)
        .HandleNotificationOpened(HandleNotificationOpened).InFocusDisplaying(OneSignal.OSInFocusDisplayOption.None).EndInit();
        }
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }   
}
