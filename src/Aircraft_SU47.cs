/*
 * Uses the same flap bands, stall speeds (80 to 72) and coefficient multipliers as Aircraft_M29,
 * after first passing Value to the base class.
 */
using UnityEngine;

#pragma warning disable 1591

public class Aircraft_SU47 : Aircraft {
    public override void SetFlaps(float Value) {
        base.SetFlaps(Value);
        if (Value < 5f) {
            StallSpeed = 80f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        } else if (Value >= 5f && Value < 12.5f) {
            StallSpeed = 78f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        } else if (Value >= 12.5f && Value < 20f) {
            StallSpeed = 76f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.10f;
        } else if (Value >= 20f && Value < 32.5f) {
            StallSpeed = 74f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.20f;
        } else if (Value >= 32.5f) {
            // Any Value of at least 32.5, however large, gives the values at this top band.
            StallSpeed = 72f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.30f;
        }
    }
}
