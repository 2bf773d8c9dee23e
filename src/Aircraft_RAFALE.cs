/*
 * Sorts the flap value into the same five bands and coefficient multipliers as Aircraft_M29. The
 * stall speeds are lower, falling by 4 per band from 74 to 58.
 */
using UnityEngine;

#pragma warning disable 1591

public class Aircraft_RAFALE : Aircraft {
    public override void SetFlaps(float Value) {
        base.SetFlaps(Value);
        if (Value < 5f) {
            StallSpeed = 74f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        } else if (Value >= 5f && Value < 12.5f) {
            // Band edges are 5, 12.5, 20 and 32.5, and each lower edge is inclusive.
            StallSpeed = 70f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        } else if (Value >= 12.5f && Value < 20f) {
            StallSpeed = 66f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.10f;
        } else if (Value >= 20f && Value < 32.5f) {
            StallSpeed = 62f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.20f;
        } else if (Value >= 32.5f) {
            // At 32.5 or more, stall speed bottoms out at 58, which is 16 below the flaps-up
            // value, and the coefficient reaches 1.30 times base.
            StallSpeed = 58f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.30f;
        }
    }
}
