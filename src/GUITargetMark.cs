/*
 * Places a marker on screen for the navigation manager's current target tag. Each fixed step first
 * hides every icon and text, then shows the waypoint icon and distance, the target icon, or an
 * edge arrow, depending on visibility and range. SetTargetTag supplies the tag and its name;
 * InitCamera picks the camera to project through.
 */
using System;
using UnityEngine;

public class GUITargetMark : MonoBehaviour
{
    public GameObject Waypoint;
    public GameObject TargetAquired;
    public GameObject Target;
    public GameObject TargetID;
    public GameObject TargetDistance;

    #region Private
    private Camera MainCamera;
    private TargetTag targetTag;
    private Rect screenEdgeRect;
    #endregion

    #region Init
    private void Start()
    {
        this.InitCamera();
        // The whole viewport, used to test whether the projected point is on screen.
        this.screenEdgeRect = new Rect(0f, 0f, 1f, 1f);
    }

    public void SetTargetTag(TargetTag target)
    {
        this.targetTag = target;
        this.TargetID.GetComponent<GUIText>().text = this.targetTag.Name;
    }

    /// <summary>
    /// Camera views 1 and 2 use the cockpit camera. The choice is read once here, called from
    /// Start.
    /// </summary>
    public void InitCamera()
    {
        switch (Level.ActiveLevel.CameraView)
        {
            case 1:
            case 2:
                this.MainCamera = Level.ActiveLevel.CockpitCamera.GetComponent<Camera>();
                break;

            default:
                this.MainCamera = Level.ActiveLevel.MainCamera.GetComponent<Camera>();
                break;
        }
    }
    #endregion

    #region Controller
    private void FixedUpdate()
    {
        this.Waypoint.GetComponent<GUITexture>().enabled = false;
        this.Target.GetComponent<GUITexture>().enabled = false;
        this.TargetAquired.GetComponent<GUITexture>().enabled = false;
        this.TargetID.GetComponent<GUIText>().enabled = false;
        this.TargetDistance.GetComponent<GUIText>().enabled = false;

        // comprobaciones
        if (Master.GameState != eGameState.PLAYING || this.targetTag == null || this.targetTag.transform == null)
        {
            // Everything stays hidden when not playing or when no tag is set.
            return;
        }

        if (RW_NavigationManager.instance.CurrentTargetTag == this.targetTag)
        {
            // world position to screen position
            float distance;
            // Viewport x and y run 0 to 1; z is positive only in front of the camera.
            var screenPos = MainCamera.WorldToViewportPoint(targetTag.transform.position);
            // if it's visible
            if (screenPos.z > 0 && this.screenEdgeRect.Contains(screenPos))
            {
                // calcular distancia
                distance = (Level.ActiveLevel.ActiveAircraft.transform.position - targetTag.transform.position).magnitude;
                if (distance > targetTag.OnDistance)
                {
                    // draw wp icon
                    this.transform.position = screenPos;
                    this.Waypoint.GetComponent<GUITexture>().enabled = true;
                    this.TargetDistance.GetComponent<GUIText>().enabled = true;
                    // Metres divided by 1852 give nautical miles, for example 9260 m shows "5.0".
                    this.TargetDistance.GetComponent<GUIText>().text = string.Format("{0:0.0}", distance / 1852);
                }
                else if (targetTag.IsAirTarget)
                {
                    // draw target icon
                    this.transform.position = screenPos;
                    this.Target.GetComponent<GUITexture>().enabled = true;
                }
            }
            // if it's not visible
            else if (targetTag.IsAirTarget || (Level.ActiveLevel.ActiveAircraft.transform.position - targetTag.transform.position).magnitude > targetTag.OnDistance)
            {
                // calc screen intersection
                var screenMiddle = new Vector2(screenPos.x - 0.5f, screenPos.y - 0.5f);
                float angle;
                if (screenPos.z > 0)
                {
                    // Turns the offset into a direction; a target straight to the right gives
                    // atan2(0.5, 0) minus this, roughly 0, so cos ≈ 1 and sin ≈ 0.
                    angle = Mathf.Atan2(screenMiddle.x, screenMiddle.y) - 1.5705f;
                }
                else
                {
                    // Behind the camera the projected point is mirrored, so the direction is
                    // turned the opposite way.
                    angle = Mathf.Atan2(screenMiddle.x, screenMiddle.y) + 1.5705f;
                }

                float cos = Mathf.Cos(angle);
                float sin = Mathf.Sin(angle);

                // Each value is how far along the direction from the centre the ray meets one
                // viewport edge; negative means that edge lies behind the ray.
                float slopeX0 = (0.0f - 0.5f) / cos;
                float slopeX1 = (1.0f - 0.5f) / cos;
                float slopeY0 = (0.0f - 0.5f) / sin;
                float slopeY1 = (1.0f - 0.5f) / sin;

                // Starting from the largest value lets the following minimums settle on the
                // smallest positive one, the edge the ray hits first.
                float slope = Mathf.Max(0, slopeX0);
                slope = Mathf.Max(slope, slopeX1);
                slope = Mathf.Max(slope, slopeY0);
                slope = Mathf.Max(slope, slopeY1);
                if (slopeX0 > 0)
                {
                    slope = Mathf.Min(slope, slopeX0);
                }

                if (slopeX1 > 0)
                {
                    slope = Mathf.Min(slope, slopeX1);
                }

                if (slopeY0 > 0)
                {
                    slope = Mathf.Min(slope, slopeY0);
                }

                if (slopeY1 > 0)
                {
                    slope = Mathf.Min(slope, slopeY1);
                }

                // draw waypoint icon on screen edge
                this.transform.position = new Vector2(0.5f + (slope * cos), 0.5f - (slope * sin));
                this.Waypoint.GetComponent<GUITexture>().enabled = true;
            }
        }
    }
    #endregion
}
