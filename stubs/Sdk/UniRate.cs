// Stand-in for the UniRate rating plugin (cannot be had here): a component with the plugin's outcome events. It never
// prompts the user, so they are never raised.
using System;
using UnityEngine;

#pragma warning disable CS0067
public class UniRate : MonoBehaviour
{
    public event Action OnUserAttemptToRate, OnUserDeclinedToRate, OnUserWantReminderToRate;
}
