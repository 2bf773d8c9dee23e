using System.Collections;
using UnityEngine;

// One of the nine ground tiles of the Mercator window: the 16×16-pixel block of the world map at
// (PxX, PxY) of the loaded 512×512 block, laid flat from its origin corner towards +x (east) and +z (north).
public class RW_TerrainPart : MonoBehaviour
{
	[HideInInspector] public Terrain PartTerrain;
	[HideInInspector] public int PxX;
	[HideInInspector] public int PxY;
	[HideInInspector] public bool Loaded;

	RW_TerrainManager manager;
	BoxCollider ground;

	public void Init(RW_TerrainManager manager)
	{
		this.manager = manager;
		InitPart();
	}

	protected void InitPart()
	{
		PartTerrain = GetComponent<Terrain>();
		if (PartTerrain == null)
			PartTerrain = gameObject.AddComponent<Terrain>();
	}

	// Sizes the ground to the manager's tile; its top is at height 0.
	public void InitTerrain()
	{
		if (!gameObject.activeSelf) gameObject.SetActive(true);
		if (ground == null) ground = gameObject.AddComponent<BoxCollider>();
		Vector2 size = TileSize();
		ground.size = new Vector3(size.x, 10f, size.y);
		ground.center = new Vector3(size.x / 2, -5f, size.y / 2);
	}

	// Width (east) and height (north) of a tile in metres, and the pixel where the window starts.
	protected virtual Vector2 TileSize() { return new Vector2(manager.LongitudeWidth, manager.LatitudeHeight); }
	protected virtual Vector2 PxStart() { return new Vector2(manager.PxStartX, manager.PxStartY); }

	public void LoadTerrain(int col, int rowFromSouth)
	{
		PxX = (int)PxStart().x + 16 * col;
		PxY = (int)PxStart().y + 16 * rowFromSouth;
		Loaded = true;
	}

	public void LoadTerrain(int col, int rowFromSouth, float delaySeconds)
	{
		StartCoroutine(loadLater(col, rowFromSouth, delaySeconds));
	}

	IEnumerator loadLater(int col, int rowFromSouth, float delaySeconds)
	{
		yield return new WaitForSeconds(delaySeconds);
		InitTerrain();
		LoadTerrain(col, rowFromSouth);
	}

	// The blank art has no splat layers, so there is no airport control texture to paint.
	public void CreateTerrainAirportControlTexture(float delaySeconds)
	{
	}

	public void Unload()
	{
		if (ground != null) Destroy(ground);
		ground = null;
		Loaded = false;
	}
}
