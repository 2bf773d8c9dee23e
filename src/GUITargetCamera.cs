/*
 * Shows a small inset camera in the top-right of the screen that sits at the active aircraft and
 * keeps facing the current step's target.
 */
using UnityEngine;

public class GUITargetCamera : MonoBehaviour
{
    private void Start()
    {
        // Height is scaled by the aspect ratio so the inset is square in pixels: on 1920x1080,
        // 0.15 * 1920 / 1080 ≈ 0.267.
        this.GetComponent<Camera>().rect = new Rect(0.84f, 0.7f, 0.15f, 0.15f * Screen.width / Screen.height);
    }

    private void OnEnable()
    {
        this.GetComponent<Camera>().enabled = true;
    }

    private void OnDisable()
    {
        this.GetComponent<Camera>().enabled = false;
    }

    #region Controller
    private void FixedUpdate()
    {
        // With no current step or target, the camera keeps its last pose.
        if (Level.ActiveLevel.CurrentStep != null && Level.ActiveLevel.CurrentStep.TargetGO != null)
        {
            this.transform.position = Level.ActiveLevel.ActiveAircraft.transform.position;
            this.GetComponent<Camera>().transform.LookAt(Level.ActiveLevel.CurrentStep.TargetGO.transform.position);
        }
    }
    #endregion
}
