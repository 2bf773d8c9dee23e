/*
 * Sets a flap-dependent stall speed and aerodynamic coefficient for this aircraft. It also
 * attaches the aircraft once to a named cable object through a spring joint, raising drag while it
 * is hooked.
 */
using UnityEngine;

public class Aircraft_A7 : Aircraft
{
    public Aircraft_A7() 
    {
    }
    public override void SetFlaps(float Value) 
    {
        base.SetFlaps(Value);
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
            StallSpeed = 50f;
            CoefficienteAerodinamica = MaxPower / (MaxSpeed * MaxSpeed) * 1.3f;
        }
    }
    /// <summary>
    /// Runs at most once while Agganciato is true; the wire number picks the body whose name is
    /// "cavo" plus the number, e.g. 3 gives "cavo3".
    /// </summary>
    public override void AgganciatoCavo(int wireNumber) {
        if (Agganciato)
            return;
        this.GetComponent<Rigidbody>().drag = 0.3f;
        this.GetComponent<Rigidbody>().angularDrag = 2f;
        SpringJoint springJoint = this.gameObject.GetComponent(typeof(SpringJoint)) as SpringJoint;
        // An existing SpringJoint is kept as is and not reconnected; only a newly added one is
        // configured. If no object has that name, GameObject.Find returns null and the
        // GetComponent call throws.
        if (springJoint == null)
        {
            springJoint = this.gameObject.AddComponent<SpringJoint>();
            springJoint.connectedBody = GameObject.Find("cavo" + wireNumber).GetComponent<Rigidbody>();
            springJoint.anchor = new Vector3(0.0f, -1f, -6f);
            springJoint.spring = 1200f;
            springJoint.damper = 1200f;
            springJoint.maxDistance = 40f;
        }
        this.Agganciato = true;
        this.WireNumber = wireNumber;
    }
}
