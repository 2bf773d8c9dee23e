/*
 * Extends the base flap handling: the flap value falls into one of five bands, each setting a
 * lower StallSpeed and a larger multiple of CoefficienteAerodinamica.
 */
using UnityEngine;

public class Aircraft_F4E : Aircraft
{
    public override void SetFlaps(float Value)
    {
        // Runs first, so the band assignments below take precedence.
        base.SetFlaps(Value);
        //In questo caso dunque calcoleremo la funzione dentro Aircraft, e poi aggiungeremo ulteriogri elementi.

        if (Value < 5)
        {
            // The bands leave no gaps, so any value that is not NaN hits exactly one branch.
            StallSpeed = 80;
            // For example, MaxPower 1000 and MaxSpeed 100 give 0.1.
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5 && Value < 12.5f){
            StallSpeed = 78;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        }
        else if (Value >= 12.5f && Value < 20)
        {
            StallSpeed = 76;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
        }
        else if (Value >= 20 && Value < 32.5f)
        {
            StallSpeed = 74;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
        }
        else if (Value >= 32.5f)
        {
            StallSpeed = 72;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
    }
}
