/*
 * Logs analytics events for rating-prompt outcomes from a UniRate component on the same
 * GameObject, if one exists.
 */
using UnityEngine;

public class UnirateHandler : MonoBehaviour
{
    void Awake()
    {
        UniRate uniRate = GetComponent<UniRate>();
        if (null == uniRate)
        {
            return;

        }
        // Each outcome logs a shared Prompt event followed by an event naming the choice.
        uniRate.OnUserAttemptToRate += delegate()
        {
            RAnalytics.DesignEvents("POPUPRATE", "Prompt");
            RAnalytics.DesignEvents("POPUPRATE", "AttemptToRate");
        };

        uniRate.OnUserDeclinedToRate += delegate()
        {
            RAnalytics.DesignEvents("POPUPRATE", "Prompt");
            RAnalytics.DesignEvents("POPUPRATE", "DeclinedToRate");
        };

        uniRate.OnUserWantReminderToRate += delegate()
        {
            RAnalytics.DesignEvents("POPUPRATE", "Prompt");
            RAnalytics.DesignEvents("POPUPRATE", "WantReminderToRate");
        };
    }
}
