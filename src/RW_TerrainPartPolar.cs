using UnityEngine;

// One of the nine ground tiles of the polar window (square tiles of 25000 m), named by its pixel block
// (PxX, PxY) like the Mercator ones, laid flat from its origin corner towards +x (east) and +z (north).
public class RW_TerrainPartPolar : RW_TerrainPart
{
	RW_TerrainManagerPolar polar;

	public void Init(RW_TerrainManagerPolar manager)
	{
		polar = manager;
		InitPart();
	}

	protected override Vector2 TileSize() { return new Vector2(polar.LongitudeWidth, polar.LatitudeHeight); }
	protected override Vector2 PxStart() { return new Vector2(polar.PxStartX, polar.PxStartY); }
}
