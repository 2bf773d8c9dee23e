/*
 * Passes the flap value to the base class, then sorts it into one of five bands. Each band sets
 * StallSpeed from 80 down to 72 and scales a base coefficient by 1.00 to 1.30.
 */
using UnityEngine;

#pragma warning disable 1591

public class Aircraft_M29 : Aircraft {
    public override void SetFlaps(float Value) {
        base.SetFlaps(Value);
        // A NaN Value matches no band, so both fields keep their earlier values.
        if (Value < 5f) {
            StallSpeed = 80f;
            // With flaps up, this coefficient times MaxSpeed squared equals MaxPower.
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        } else if (Value >= 5f && Value < 12.5f) {
            StallSpeed = 78f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        } else if (Value >= 12.5f && Value < 20f) {
            // For example, Value 15 lands here and gives a stall speed of 76 and 1.10 times the
            // base coefficient.
            StallSpeed = 76f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.10f;
        } else if (Value >= 20f && Value < 32.5f) {
            StallSpeed = 74f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.20f;
        } else if (Value >= 32.5f) {
            StallSpeed = 72f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.30f;
        }
    }
}
