/*
 * Gives a two-propeller aircraft its flap table, and spins both propellers from the current
 * Potenza on each physics step and each replay frame.
 */
using UnityEngine;

public class Aircraft_C2A : Aircraft
{
    public GameObject goElica_dx;
    public GameObject goElica_sx;
    public Aircraft_C2A() {
    }
    public override void SetFlaps(float Value) {
        base.SetFlaps(Value);
        // Half-open bands: 5 falls in the second and 12.5 in the third, and the stall speed drops
        // from 54 to 44 across them.
        if (Value < 5f)
        {
            StallSpeed = 54f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
        }
        else if (Value >= 5f && Value < 12.5f)
        {
            StallSpeed = 52f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
        }
        else if (Value >= 12.5f && Value < 20f)
        {
            StallSpeed = 50f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
        }
        else if (Value >= 20f && Value < 32.5f)
        {
            StallSpeed = 48f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
        }
        else if (Value >= 32.5f)
        {
            StallSpeed = 44f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        // The turn per step is (30 − 150 × Potenza) × deltaTime degrees about local Z; e.g.
        // Potenza 0.5 gives −45°/s, and the spin reverses once Potenza passes 0.2.
        this.goElica_dx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_sx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
    }
    public override void SetReplayFrame(ObjectFrame Frame)
    {
        // Replay frames get the same spin as live steps.
        base.SetReplayFrame(Frame);
        this.goElica_dx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
        this.goElica_sx.transform.Rotate(0.0f, 0.0f, (30f - 150f * Potenza) * Time.deltaTime);
    }
}
