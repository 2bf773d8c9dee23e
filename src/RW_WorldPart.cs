using UnityEngine;

// One 256-pixel tile ("quadro", 5.625° of longitude) of the Mercator world map in the loaded 2×2 block.
public class RW_WorldPart
{
	public int QuadroX;
	public int QuadroY;
	public int TextureSet;
	// Metres covered by one 16-pixel terrain tile at the middle of this quadro: 39103 at the equator, shrinking with cos(latitude).
	public float LatitudeHeight;
	public float LongitudeWidth;

	public RW_WorldPart(int quadroX, int quadroY)
	{
		QuadroX = quadroX;
		QuadroY = quadroY;
		float lat = RW_WorldManager.CalculateLatitudeFromPixel(quadroY * 256 + 128);
		LatitudeHeight = LongitudeWidth = 39103f * Mathf.Cos(lat * Mathf.Deg2Rad);
	}

	// True when the current position lies in this quadro.
	public bool IsCurrent
	{
		get
		{
			RW_WorldManager wm = RW_WorldManager.instance;
			return wm != null && Mathf.FloorToInt(RW_WorldManager.CalculatePixelFromLongitude(wm.CurrentLongitude) / 256) == QuadroX
				&& Mathf.FloorToInt(RW_WorldManager.CalculatePixelFromLatitude(wm.CurrentLatitude) / 256) == QuadroY;
		}
	}
}
