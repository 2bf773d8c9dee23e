/// <summary>
/// Derives this aircraft's stall speed and aerodynamic coefficient from the flap setting,
/// overwriting what base.SetFlaps assigned.
/// </summary>
public class Aircraft_F22 : Aircraft
{
    public Aircraft_F22() {
    }
    public override void SetFlaps(float Value) {
        base.SetFlaps(Value);        
        if (Value < 5f)
        {
            StallSpeed = 80f;
            // E.g. with MaxPower 300 and MaxSpeed 10, 300 / 100 = 3 clean, 3.15 at flaps 5 and 3.9
            // from flaps 32.5 up; NaN flaps match no band.
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5f && Value < 12.5f)
        {
            StallSpeed = 78f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        }
        else if (Value >= 12.5f && Value < 20f)
        {
            StallSpeed = 76f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
        }
        else if (Value >= 20f && Value < 32.5f)
        {
            StallSpeed = 74f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
        }
        else if (Value >= 32.5f)
        {
            StallSpeed = 72f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
    }
}
