/*
 * Free-flight level that starts the aircraft at a random point near a named target, already
 * heading toward it. TargetName is matched by name in the scene. When no match exists, the start
 * fields are left as they were.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Level_FlyOver : Level_Replay
{
    public string TargetName = string.Empty;

    protected override void Awake()
    {

        GameObject target = GameObject.Find(TargetName);
        if (target != null)
        {
            // The integer overload of Random.Range returns -8000 to 7999 on each horizontal axis.
            // The height is copied from the target.
            Vector3 startposizione = new Vector3(target.transform.position.x + UnityEngine.Random.Range(-8000, 8000), target.transform.position.y, target.transform.position.z + UnityEngine.Random.Range(-8000, 8000));
            StartX = startposizione.x;
            StartZ = startposizione.z;

            // Calcola la direzione dalla posizione originale al target
            float deltaX = target.transform.position.x - startposizione.x;
            float deltaZ = target.transform.position.z - startposizione.z;

            // Calcola l'angolo in gradi verso il target
            float angolo = Mathf.Atan2(deltaX, deltaZ) * Mathf.Rad2Deg;
            StartRotationY = angolo;
        }

        // The random start and heading are assigned before the base Awake runs.
        base.Awake();

        LevelStep_FreeFlight freeFlightStep = new LevelStep_FreeFlight();
        freeFlightStep.TargetName = TargetName;
        freeFlightStep.TargetGO = GameObject.Find(TargetName);
        freeFlightStep.MessageBriefing = Localization.Get("msg_freeflight");
        freeFlightStep.Message = TextMessageEntity.CreateLocalized("msg_freeflight");
        Steps.Add(freeFlightStep);
    }
}
