/*
 * Blinks the first child on and off on a fixed cycle while a level with an active aircraft exists.
 * The loop coroutine switches the lights on every CicleTime seconds and starts a second coroutine
 * that turns them off OnTime seconds later.
 */
using UnityEngine;
using System.Collections;

public class TimeLights : MonoBehaviour {

    public float CicleTime = 2;
    public float OnTime = 1;

    bool LightsOn;
    GameObject LightsGroup;

    void OnEnable()
    {
        // Stopping first keeps a re-enable from running two loops.
        StopAllCoroutines();
        StartCoroutine(updateValue());     
    }
    void OnDisable()
    {
        // If this happens while the lights are on, the pending switch-off is cancelled and the
        // lights stay as they are.
        StopAllCoroutines();
    }
     
    IEnumerator updateValue()
    {
        while (true)
        {
            if (Level.ActiveLevel != null && Level.ActiveLevel.ActiveAircraft != null)
            {
                if (LightsGroup == null)
                {
                    LightsGroup = transform.GetChild(0).gameObject;
                }
                LightsOn = true;
                LightsGroup.SetActive(LightsOn);

                StartCoroutine(updateValueOff());
            }
            yield return new WaitForSeconds(CicleTime);
        }        
    }
    IEnumerator updateValueOff()
    {
        yield return new WaitForSeconds(OnTime);

        LightsOn = false;
        LightsGroup.SetActive(LightsOn);
    }
}
