using UnityEngine;

//Convenience Class to handle activity indicator situations
public class MenuUtils {

    //Starts the Activity Menu
    public static void StartActivityIndicator()
    {
        // The style must be set before starting for the large spinner to show.
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
    }

    //Ends the Activity Menu
    public static void StopActivityIndicator()
    {
        Handheld.StopActivityIndicator();
    }
}
