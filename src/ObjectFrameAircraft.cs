/*
 * Extends ObjectFrame with a flat set of public aircraft fields, among them state enums, axis,
 * power, altitude, gear and flap values. It defines no methods.
 */
using UnityEngine;

#pragma warning disable 1591

public class ObjectFrameAircraft : ObjectFrame {
    public eAereoState StatoAereo;
    public float AsseH;
    public float AsseV;
    public float Potenza;
    public float Airbrake;
    public float Altitude;
    public bool Vertical;
    public float JATOPower;
    public bool HookVisible;
    public bool RefuelVisible;
    public eGearState GearState;
    public bool Agganciato;
    public float EnginesAngle;
    public float WingsAngle;
    public float Flaps;
}
