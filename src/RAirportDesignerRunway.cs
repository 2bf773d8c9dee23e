using System;
using UnityEngine;

// A runway of the designer: centred on offset (x, z), length along its orientation; low end first.
[Serializable]
public class RAirportDesignerRunway
{
	public float orientation;
	public float lenght;
	public float width;
	// Width index 0.. picks the marking set; NormalizedWidth is the width of that set.
	public int RunwayWidthIndex;
	public float NormalizedWidth;
	public float Border;
	public string low_Ident;
	public string high_Ident;
	public Vector2 offset;
}
