/*
 * Breaks the engine at engineIndex on the active aircraft when switched.
 */
using UnityEngine;

public class GUI_FuelSwitch : MonoBehaviour
{
    public int engineIndex = 1;
    private void OnSwitch(bool value)
    {
        // Ignores the value; either switch direction breaks it.
        Level.ActiveLevel.ActiveAircraft.goEngineManager[this.engineIndex].BrokeEngine();
    }
}
