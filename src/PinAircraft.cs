/*
 * Drives the map pin for the player's aircraft. Each frame it copies the world manager's current
 * latitude and longitude onto its MapPin and turns the aircraft's yaw into the pin angle, with the
 * pole heading added in polar mode. It then moves the pin to that map position and rotates the
 * aircraft sprites and the compass. Until the map has been moved for the first time, it also
 * recentres the map on the aircraft with ZoomImmediate.
 */
using System;
using UnityEngine;

public class PinAircraft : PinSelectable
{
    public Transform[] aircraft;
    public TextMesh compassText;
    public Transform compass;

    float valueUpdate;
    
    /// <summary>
    /// Replaces PinBase.Start without calling it: only the aircraft transforms are rotated, not
    /// Main.
    /// </summary>
    protected override void Start()
    {
        foreach (Transform t in aircraft)
            t.eulerAngles = new Vector3(0, 0, -MapPin.Angle);
    }

    protected override void Update()
    {
        base.Update();
        valueUpdate += Time.deltaTime;

        // The compass text is refreshed at most every 0.5 s, not every frame, once there is a map pin.
        if (valueUpdate > 0.5f && MapPin != null)
        {
            updateValue();
            valueUpdate = 0;
        }

        if (MapPin == null)
            return;

        MapPin.Latitude = RW_WorldManager.instance.CurrentLatitude;
        MapPin.Longitude = RW_WorldManager.instance.CurrentLongitude;
        
        // The angle is the negated yaw, e.g. yaw 30 gives -30. In polar mode the pole heading is
        // subtracted first, e.g. PoleHeading 100 and yaw 30 give -70.
        if (RW_WorldManager.instance.Polar)
            MapPin.Angle = -(RW_WorldManager.instance.PoleHeading - Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.y);
        else
            MapPin.Angle = -(Level.ActiveLevel.ActiveAircraft.transform.eulerAngles.y);

        transform.position = MapManager.ActiveMapManager.CalculatePosition(MapPin.Latitude, MapPin.Longitude);

        if (!RW_WorldManager.instance.Polar)
        {
            compass.eulerAngles = Vector3.zero;
            foreach (Transform t in aircraft)
                t.eulerAngles = new Vector3(0, 0, -MapPin.Angle);
        }
        else
        {
            compass.eulerAngles = new Vector3(0, 0, MapPin.Longitude);
            foreach (Transform t in aircraft)
                t.eulerAngles = new Vector3(0, 0, -(-MapPin.Longitude + MapPin.Angle));
        }

        if (!MapManager.ActiveMapManager.FirstMoved)
            MapManager.ActiveMapManager.ZoomImmediate(MapPin.Latitude, MapPin.Longitude);
    }

    void updateValue()
    {
        // Mathf.Repeat wraps the angle into 0..360, and "000" rounds and pads it to three digits,
        // e.g. -30 becomes "330" and 5 becomes "005".
        compassText.text = String.Format("{0:000}", (Mathf.Repeat(MapPin.Angle, 360)));
    }
}
