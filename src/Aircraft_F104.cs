using UnityEngine;

public class Aircraft_F104 : Aircraft
{
	public override void SetFlaps(float Value)
	{
		base.SetFlaps(Value);
		// Flap bands pick the stall speed and a multiplier on the drag coefficient. Lower edges
		// are inclusive: 5, 12.5, 20 and 32.5 fall into the higher band.
		if (Value < 5)
		{
			StallSpeed = 88f;
			// With the base coefficient MaxPower / MaxSpeed², drag at MaxSpeed equals MaxPower.
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed);
		} else if (Value >= 5 && Value < 12.5f)
		{
			StallSpeed = 86f;
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.05f;
		} else if (Value >= 12.5f && Value < 20)
		{
			StallSpeed = 84f;
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.1f;
		} else if (Value >= 20 && Value < 32.5f)
		{
			StallSpeed = 82f;
			// At 20–32.5 this gives 1.2 × MaxPower of drag at MaxSpeed.
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.2f;
		} else if (Value >= 32.5f)
		{
			StallSpeed = 82f;
			CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
		}
	}
}
