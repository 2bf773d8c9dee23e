using System.Collections.Generic;
using UnityEngine;

// One airport as drawn in the designer; its name is the airport ident. Positions are in metres, airport-local (x east, z north).
public class RAirportCompactDefinition : Object
{
	public string AirportName;
	public float AirportElevation;
	public Vector3[] basePoints = new Vector3[0];
	public bool AirportBaseIs3d;
	public bool AirportBaseIs3d_InvertCulling;
	public float TextureSize_AirportBase = 100f;
	public RAirportDesignerRunway[] runways = new RAirportDesignerRunway[0];
	public List<RAirportDesignerTaxi> taxis = new List<RAirportDesignerTaxi>();
	public string[] buildings = new string[0];
	public Vector3[] buildingsPositions = new Vector3[0];
	public float[] buildingsRotation = new float[0];
}
