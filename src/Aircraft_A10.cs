/// <summary>
/// Sets this aircraft's stall speed and aerodynamic coefficient from the flap setting, overriding
/// whatever the base flap handling set.
/// </summary>
public class Aircraft_A10 : Aircraft
{
    public Aircraft_A10()
    {
    }
    public override void SetFlaps(float Value)
    {
        base.SetFlaps(Value);
        // Bands are half-open, so 5 falls in the second and 12.5 in the third; negatives take the
        // first, and NaN matches none, keeping the base values.
        if (Value < 5f)
        {
            StallSpeed = 60f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5f && Value < 12.5f)
        {
            StallSpeed = 58f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        }
        else if (Value >= 12.5f && Value < 20f)
        {
            StallSpeed = 56f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
        }
        else if (Value >= 20f && Value < 32.5f)
        {
            StallSpeed = 54f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
        }
        else if (Value >= 32.5f)
        {
            StallSpeed = 52f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
    }
}
