using UnityEngine;

public struct RW_NavigationState
{
	//General : airport and runway
	public bool isAlignedForLanding;
	public bool isInRange;
	public bool isILSAvailable;	//ils available on target
	public float VAngle;	//vertical angle ILS
	public float HAngle;	//horizontal angle ILS
	
	/// <summary>
	/// Stored in m/s. ToString divides by 0.514444 to print knots, so 80 m/s shows as 156.
	/// </summary>
	public float targetSpeed;	//landing airspeed m/s	
	/// <summary>
	/// Stored in metres MSL. ToString divides by 0.3048 to print feet, so 300 m shows as 984.
	/// </summary>
	public float targetAltitude;	//landing altitude (MSL in m)
	public string Ident;	//airport or navaid ident
	public bool isTo;	//aircraft on the forward side of the ILS point
	public bool IsAirport;
	public float Distance;	//m
	public float Heading;	//initial bearing to the target, degrees
	public Vector3 Position;	//target in world space
	public Vector3 Orientation;	//runway euler angles, zero for a waypoint
	public string Description;

    public override string ToString()
    {
        // isILSAvailable is printed under the isAirportIstantiate label.
        return string.Format("[Target:{7} ILSState:isAirportIstantiate:{6} inRange:{0} isAlignedForLanding:{5} vAngle:{1} hAngle:{2} TargetSpeed:{3:0} TargetAlt:{4:0} ]", isInRange, VAngle, HAngle, targetSpeed/0.514444f, targetAltitude/0.3048f, isAlignedForLanding, isILSAvailable, Ident);
    }
}
