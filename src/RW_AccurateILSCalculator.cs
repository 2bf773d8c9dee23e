/*
 * Computes instrument-landing guidance from a camera placed on the approach path. The aircraft's
 * viewport position minus the centre gives its sideways and vertical offset in x and y, and its
 * depth in world units in z. From these it fills the navigation state: range and to/from flags,
 * alignment, clamped deviation values, a smoothed target altitude, a target speed, the distance
 * and a heading.
 */
using UnityEngine;

public class RW_AccurateILSCalculator : MonoBehaviour {
    private Camera ILSPov;
    
    private void Awake()
    {
        ILSPov = GetComponent<Camera>();
    }
    
    public void Calculate(ref RW_NavigationState state)
    {
        Vector3 aircraftVector = ILSPov.WorldToViewportPoint(Level.ActiveLevel.ActiveAircraft.transform.position) - new Vector3(.5f, .5f, 0);
        // This point lies one unit from the camera opposite the aircraft's nose; a depth over 0.5
        // means the nose points within about 60 degrees of straight toward the camera.
        Vector3 povVector = ILSPov.WorldToViewportPoint(ILSPov.transform.position - Level.ActiveLevel.ActiveAircraft.transform.forward) - new Vector3(.5f, .5f, 0);

        state.isInRange = ((aircraftVector.z > 0 && aircraftVector.z < ILSPov.farClipPlane) || (aircraftVector.z < 0 && aircraftVector.sqrMagnitude > 3700f * 3700f));
        state.isTo = (aircraftVector.z > 0);

        // Aligned needs the nose facing the camera and either the aircraft in front within the far
        // plane, inside ±1.5 of centre in x and y or closer than the near plane, or behind the
        // camera and out of range.
        state.isAlignedForLanding = (povVector.z > 0.5f && ((aircraftVector.z > 0 && aircraftVector.z < ILSPov.farClipPlane && (aircraftVector.z < ILSPov.nearClipPlane || ((Mathf.Abs(aircraftVector.x) < 1.5f) && (Mathf.Abs(aircraftVector.y) < 1.5f)))) || (aircraftVector.z < 0 && !state.isInRange)));
        
        // Doubling maps the ±0.5 viewport edges to ±1, and anything beyond is clamped, e.g. x 0.25
        // gives 0.5 and x 0.6 gives 1.
        state.VAngle = Mathf.Clamp(aircraftVector.x * 2, -1, 1);
        state.HAngle = Mathf.Clamp(-aircraftVector.y * 2, -1, 1);

        Vector3 aircraft = Level.ActiveLevel.ActiveAircraft.transform.position;
        Vector3 target = transform.position + (transform.forward * aircraftVector.z);

        // The target altitude is the current altitude plus the height gap to the beam centre at
        // the aircraft's depth, eased from the previous target at a rate of deltaTime * 0.7.
        state.targetAltitude = StateManager.ActiveStateManager.Altitude + (target.y - aircraft.y);
        state.targetAltitude = Mathf.Lerp(RW_NavigationManager.instance.NavigationState.targetAltitude, state.targetAltitude, Time.deltaTime * 0.7f);

        float speedMin = Level.ActiveLevel.ActiveAircraft.StallSpeed * 1.3f;
        // Target speed rises linearly from 1.3 times stall speed at the camera to StableFlight at
        // the far plane, e.g. stall 50 and StableFlight 100 give 82.5 at half the far distance.
        state.targetSpeed = speedMin + (Level.ActiveLevel.ActiveAircraft.StableFlight - speedMin) * (Mathf.Abs(aircraftVector.z) / ILSPov.farClipPlane);
        state.Distance = Vector3.Distance(StateManager.ActiveStateManager.AircraftPosition, transform.position);

        state.Position = transform.position;

        Vector3 self = StateManager.ActiveStateManager.AircraftPosition;
        float deltaX = state.Position.x - self.x;
        float deltaZ = state.Position.z - self.z;
        // Atan2(x, z) measures the bearing from +z toward +x, e.g. equal positive deltas give 45
        // degrees.
        state.Heading = Mathf.Atan2(deltaX, deltaZ) * Mathf.Rad2Deg;
    }
}
