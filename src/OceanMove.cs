/*
 * Keeps this object under the active aircraft on x and z, holding its own height, and stops while
 * paused outside replay.
 */
using UnityEngine;
public class OceanMove : MonoBehaviour
{
    void Update()
    {
        if (Master.Paused && !Master.Replay)
            return;

        transform.position = new Vector3(Level.ActiveLevel.ActiveAircraft.transform.position.x, transform.position.y, Level.ActiveLevel.ActiveAircraft.transform.position.z);
    }
}
