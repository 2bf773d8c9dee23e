/*
 * Keeps a 3 by 3 grid of terrain tiles centred on the active aircraft and converts between
 * latitude/longitude and Mercator pixel coordinates. LoadWorld fills the grid, either one step per
 * frame in Update with progress reports or all at once. FixedUpdate then tracks the aircraft's
 * geographic position. When the aircraft goes 500 units past the centre tile's edge, it rotates
 * one row or column of tiles to the far side and reloads only that row or column. Splat textures
 * and neighbour links are applied later by setSplats and setNeighbors. setNeighbors clears
 * IsLoading, which allows the next shift.
 */
using UnityEngine;
using System;

public class RW_TerrainManager : MonoBehaviour
{
	//4225 = 65*65
	public Texture2D heightNoise;
	/// <summary>
	/// Row-major: entry i*65+j holds the alpha of pixel x=j, y=i.
	/// </summary>
	[HideInInspector]public float[] Noise;//4225

	/// <summary>
	/// First index is the column from west (0) to east (2); second index is the row from north (0)
	/// to south (2). The shift methods reorder the entries while each grid slot keeps its place.
	/// </summary>
	[HideInInspector]public RW_TerrainPart[,] terrainPart = new RW_TerrainPart[3,3];

	/// <summary>
	/// Initialize copies these nine fields into the array in the order shown. The shifts reorder
	/// the array but not these fields, so after a shift a field names a part, not a grid slot.
	/// </summary>
	public RW_TerrainPart Terrain1;//0,0
	public RW_TerrainPart Terrain2;//1,0
	public RW_TerrainPart Terrain3;//2,0

	public RW_TerrainPart Terrain4;//0,1
	public RW_TerrainPart Terrain5;//1,1
	public RW_TerrainPart Terrain6;//2,1

	public RW_TerrainPart Terrain7;//0,2
	public RW_TerrainPart Terrain8;//1,2
	public RW_TerrainPart Terrain9;//2,2

	/// <summary>
	/// Recomputed every FixedUpdate from the aircraft position once Loaded is set, and copied to
	/// RW_WorldManager.
	/// </summary>
	[HideInInspector]public float CurrentLatitude;
	[HideInInspector]public float CurrentLongitude;

	/// <summary>
	/// World-unit size of one tile. LoadWorld sets it equal to LatitudeHeight, so tiles are square.
	/// </summary>
	[HideInInspector]public float LongitudeWidth;//in meters
	[HideInInspector]public float LatitudeHeight;
	
	/// <summary>
	/// Loaded enables position tracking in FixedUpdate. IsLoading drives Update's staged load and
	/// blocks any further shift while it is true.
	/// </summary>
	[HideInInspector]public bool Loaded = false;
	[HideInInspector]public bool IsLoading = false;
	
	/// <summary>
	/// Net tiles shifted since LoadWorld reset them: up and right add one, down and left subtract
	/// one.
	/// </summary>
	[HideInInspector] public int pxoffsetx = 0;
	[HideInInspector] public int pxoffsety = 0;

	/// <summary>
	/// Pixel offset, from RW_WorldManager's PxAbs values, of the grid's western and southern edge.
	/// Each tile spans 16 pixels, so the centre tile runs from +16 to +32.
	/// </summary>
	[HideInInspector] public int PxStartX = 256;//pixel center of viewing mercator
	[HideInInspector] public int PxStartY = 256;

	/// <summary>
	/// Step counter for the staged load in Update, from 0 to 10.
	/// </summary>
	int index;
	/// <summary>
	/// Can be null when the parameterless LoadWorld is used.
	/// </summary>
	IUpdateProgress updateProgress;

	bool initialized = false;
	/// <summary>
	/// Runs its body once only: it samples the noise, fills the grid from the nine fields, and
	/// hands each part this manager. Every Terrain field must be assigned before the first call.
	/// </summary>
	public void Initialize(){
		if(!initialized){
			Noise = new float[65*65];
			for(int i=0;i<65;i++){for(int j=0;j<65;j++){
				Noise[i*65+j]=heightNoise.GetPixel(j,i).a;}}
			
			initialized = true;
			
			// Field number n (1 to 9) goes to column (n-1)%3, row (n-1)/3.
			terrainPart[0,0]=Terrain1;
			terrainPart[1,0]=Terrain2;
			terrainPart[2,0]=Terrain3;
			
			terrainPart[0,1]=Terrain4;
			terrainPart[1,1]=Terrain5;
			terrainPart[2,1]=Terrain6;
			
			terrainPart[0,2]=Terrain7;
			terrainPart[1,2]=Terrain8;
			terrainPart[2,2]=Terrain9;

			// Parts are initialised only after all nine slots are filled.
			terrainPart[0,0].Init(this);
			terrainPart[1,0].Init(this);
			terrainPart[2,0].Init(this);
			
			terrainPart[0,1].Init(this);
			terrainPart[1,1].Init(this);
			terrainPart[2,1].Init(this);
			
			terrainPart[0,2].Init(this);
			terrainPart[1,2].Init(this);
			terrainPart[2,2].Init(this);
		}
	}
	
	/// <summary>
	/// Latitude 0 gives log((1+0)/1) = 0, so the pixel is 5376. The result rises with latitude, so
	/// a larger pixel y is further north, which upMercator and downMercator rely on. The divisor
	/// cos(lat) reaches zero at ±90 degrees.
	/// </summary>
	public static float CalculatePixelFromLatitude(float lat){
		return 5376+2607.5945f*Mathf.Log((1+Mathf.Sin(lat*Mathf.Deg2Rad))/Mathf.Cos(lat*Mathf.Deg2Rad));
	}
	
	/// <summary>
	/// Inverse of CalculatePixelFromLatitude: y = 5376 gives asin(tanh 0) = 0 degrees.
	/// </summary>
	public static float CalculateLatitudeFromPixel(float y){
		return (Mathf.Asin((float)Math.Tanh((y-5376)/2607.594515054685)))*180/Mathf.PI;
	}
	
	/// <summary>
	/// Longitude -180 maps to 0, 0 maps to 8192, and 180 maps to 16384.
	/// </summary>
	public static float CalculatePixelFromLongitude(float lon){
		return (180 + lon) * 16384/360; // normalize width 16384 for -180 to +180 degree equal 0 to 360 degree
	}
	
	/// <summary>
	/// Pixel 8192 gives 0 degrees, and 16384 gives exactly 180, so no wrap. Pixel 20480 gives 270,
	/// which wraps once to 90. Only one wrap of 360 is applied.
	/// </summary>
	public static float CalculateLongitudeFromPixel(float x){
		float lon = -180 + (x* 360f / 16384);// normalize longitude
		if(lon > 180f){
			lon-=360f;
		}
		else if (lon < -180f){
			lon+=360;
		}
		return lon;
	}
	
	public void LoadWorld(){
		LoadWorld(null);
	}
	
	/// <summary>
	/// Starts a staged load at the latitude and longitude held by RW_WorldManager. The tiles are
	/// actually built over the following frames in Update.
	/// </summary>
	public void LoadWorld(IUpdateProgress updateProgress){
		// The object and component must be active for Update to run the steps.
		if(!gameObject.activeSelf) gameObject.SetActive(true);
		enabled = true;
		
		// Restarts the staged load from step 0, even if one was already running.
		index=0;
		
		Loaded = false;
		IsLoading = true;
		
		float latitude = RW_WorldManager.instance.CurrentLatitude;
		float longitude = RW_WorldManager.instance.CurrentLongitude;
		
		this.updateProgress = updateProgress;
		
		Initialize();
		
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}

		// Both sizes come from RW_WorldManager's LatitudeHeight, which keeps tiles square.
		LongitudeWidth = LatitudeHeight = RW_WorldManager.instance.LatitudeHeight;
		
		float pxy = CalculatePixelFromLatitude(latitude);
		float pxx = CalculatePixelFromLongitude(longitude);
		
		// Snaps to a 16-pixel boundary one tile before the target. For example, if pxx minus the
		// quadro start is 250, then (234)/16 floors to 14, giving 224. The centre tile then covers
		// 240 to 256, which contains 250.
		PxStartX=(int)Mathf.Floor((pxx-RW_WorldManager.instance.PxAbsQuadroStartX-16)/16)*16;
		PxStartY=(int)Mathf.Floor((pxy-RW_WorldManager.instance.PxAbsQuadroStartY-16)/16)*16;
		
		
		pxoffsetx = 0;
		pxoffsety = 0;
	}

	/// <summary>
	/// Performs one load step per frame while IsLoading is set, so the work spreads over eleven
	/// frames.
	/// </summary>
	void Update () {
		if (IsLoading){
			
			switch (index){
			case 0:
				// Each slot sits half or one and a half tiles off the origin. This is consistent
				// with FixedUpdate, which treats -W/2 and +W/2 as the centre tile's edges, and
				// with WorldPositionFromCoords, which puts its centre at the origin.
				terrainPart[0,0].transform.localPosition = new Vector3(-LongitudeWidth/2*3,0,LatitudeHeight/2);
				terrainPart[1,0].transform.localPosition = new Vector3(-LongitudeWidth/2,0,LatitudeHeight/2);
				terrainPart[2,0].transform.localPosition = new Vector3(LongitudeWidth/2,0,LatitudeHeight/2);
				
				terrainPart[0,1].transform.localPosition = new Vector3(-LongitudeWidth/2*3,0,-LatitudeHeight/2);
				terrainPart[1,1].transform.localPosition = new Vector3(-LongitudeWidth/2,0,-LatitudeHeight/2);
				terrainPart[2,1].transform.localPosition = new Vector3(LongitudeWidth/2,0,-LatitudeHeight/2);
				
				terrainPart[0,2].transform.localPosition = new Vector3(-LongitudeWidth/2*3,0,-LatitudeHeight/2*3);
				terrainPart[1,2].transform.localPosition = new Vector3(-LongitudeWidth/2,0,-LatitudeHeight/2*3);
				terrainPart[2,2].transform.localPosition = new Vector3(LongitudeWidth/2,0,-LatitudeHeight/2*3);
				
				terrainPart[0,0].InitTerrain();
				// The row argument counts from the south: array row 0 (north) loads row 2, and row
				// 2 loads row 0.
				terrainPart[0,0].LoadTerrain(0,2);

				break;
			case 1:
				terrainPart[1,0].InitTerrain();
				terrainPart[1,0].LoadTerrain(1,2);
				break;
			case 2:
				terrainPart[2,0].InitTerrain();
				terrainPart[2,0].LoadTerrain(2,2);
				break;
			case 3:
				terrainPart[0,1].InitTerrain();
				terrainPart[0,1].LoadTerrain(0,1);
				break;
				
			case 4:
				terrainPart[1,1].InitTerrain();
				terrainPart[1,1].LoadTerrain(1,1);
				break;
			case 5:
				terrainPart[2,1].InitTerrain();
				terrainPart[2,1].LoadTerrain(2,1);
				break;
			case 6:
				terrainPart[0,2].InitTerrain();
				terrainPart[0,2].LoadTerrain(0,0);
				break;
				
			case 7:
				terrainPart[1,2].InitTerrain();
				terrainPart[1,2].LoadTerrain(1,0);
				break;
			case 8:
				terrainPart[2,2].InitTerrain();
				terrainPart[2,2].LoadTerrain(2,0);
				break;
			// Splats are applied only after all nine tiles have been loaded in steps 0 to 8.
			case 9:
				setSplats();
				break;
			case 10:
				// setNeighbors itself clears IsLoading. The lines below also set Loaded, which
				// starts position tracking in FixedUpdate.
				setNeighbors();
				Resources.UnloadUnusedAssets();
				IsLoading = false;
				Loaded = true;
				RW_WorldManager.instance.Repos();
				RW_SkyDome.instance.refreshSkyboxCube();
				if(updateProgress != null){updateProgress.Completed();}
				break;
			}

			
			if(updateProgress != null){
				// Reports index/10, so step 10 reports 1.0, after Completed has already been
				// called.
				updateProgress.UpdateProgress(index/10f);
			}
		
			if(QualitySet.forceMemoryRelease){
				Resources.UnloadUnusedAssets();
			}
			
			// After step 10 the index becomes 11, but IsLoading is false, so Update does nothing
			// more until the next LoadWorld.
			index++;
		}
	}
	
	/// <summary>
	/// Loads the grid synchronously at the given pixel offsets. It uses the current LongitudeWidth
	/// and LatitudeHeight and leaves pxoffsetx, pxoffsety and Loaded unchanged.
	/// </summary>
	public void LoadWorld(int pxstartx, int pxstarty){
		
		if(!gameObject.activeSelf) gameObject.SetActive(true);
		enabled = true;
		
		Initialize();
		
		PxStartX = pxstartx;
		PxStartY = pxstarty;
		
		loadTerrains();
	}
	
	/// <summary>
	/// Places the slots as in Update, initialises all nine parts, then loads them. The order of the
	/// nine calls matches Update's.
	/// </summary>
	void loadTerrains()
	{
		terrainPart[0,0].transform.localPosition = new Vector3(-LongitudeWidth/2*3,0,LatitudeHeight/2);
		terrainPart[1,0].transform.localPosition = new Vector3(-LongitudeWidth/2,0,LatitudeHeight/2);
		terrainPart[2,0].transform.localPosition = new Vector3(LongitudeWidth/2,0,LatitudeHeight/2);
		
		terrainPart[0,1].transform.localPosition = new Vector3(-LongitudeWidth/2*3,0,-LatitudeHeight/2);
		terrainPart[1,1].transform.localPosition = new Vector3(-LongitudeWidth/2,0,-LatitudeHeight/2);
		terrainPart[2,1].transform.localPosition = new Vector3(LongitudeWidth/2,0,-LatitudeHeight/2);
		
		terrainPart[0,2].transform.localPosition = new Vector3(-LongitudeWidth/2*3,0,-LatitudeHeight/2*3);
		terrainPart[1,2].transform.localPosition = new Vector3(-LongitudeWidth/2,0,-LatitudeHeight/2*3);
		terrainPart[2,2].transform.localPosition = new Vector3(LongitudeWidth/2,0,-LatitudeHeight/2*3);
		
		// These calls use the fields rather than the grid array.
		Terrain1.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		Terrain2.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		Terrain3.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		Terrain4.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		Terrain5.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		Terrain6.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		Terrain7.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		Terrain8.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		Terrain9.InitTerrain();
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[0,0].LoadTerrain(0,2);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[1,0].LoadTerrain(1,2);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		
		terrainPart[2,0].LoadTerrain(2,2);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[0,1].LoadTerrain(0,1);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[1,1].LoadTerrain(1,1);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[2,1].LoadTerrain(2,1);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[0,2].LoadTerrain(0,0);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[1,2].LoadTerrain(1,0);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		
		terrainPart[2,2].LoadTerrain(2,0);
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}
		// Splats are applied after 0.05 s and neighbour links after 0.1 s, so the links come after
		// the splats.
		Invoke("setSplats",0.05f);
		Invoke("setNeighbors",0.1f);
		
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Gives each tile a different argument, rising in steps of 0.02 from 0 to 0.16 in the same
	/// order as the staged load.
	/// </summary>
	void setSplats(){

		terrainPart[0,0].CreateTerrainAirportControlTexture(0);
		terrainPart[1,0].CreateTerrainAirportControlTexture(0.02f);
		terrainPart[2,0].CreateTerrainAirportControlTexture(0.04f);
		
		terrainPart[0,1].CreateTerrainAirportControlTexture(0.06f);
		terrainPart[1,1].CreateTerrainAirportControlTexture(0.08f);
		terrainPart[2,1].CreateTerrainAirportControlTexture(0.1f);
		
		terrainPart[0,2].CreateTerrainAirportControlTexture(0.12f);
		terrainPart[1,2].CreateTerrainAirportControlTexture(0.14f);
		terrainPart[2,2].CreateTerrainAirportControlTexture(0.16f);
	}
	
	void setNeighbors(){
		
		// Arguments are given by grid index as west, north, east, south. Edge slots pass null on
		// the sides where the grid has no tile.
		terrainPart[0,0].PartTerrain.SetNeighbors(null,null,terrainPart[1,0].PartTerrain,terrainPart[0,1].PartTerrain);
		terrainPart[1,0].PartTerrain.SetNeighbors(terrainPart[0,0].PartTerrain,null,terrainPart[2,0].PartTerrain,terrainPart[1,1].PartTerrain);
		terrainPart[2,0].PartTerrain.SetNeighbors(terrainPart[1,0].PartTerrain,null,null,terrainPart[2,1].PartTerrain);
		
		terrainPart[0,1].PartTerrain.SetNeighbors(null,terrainPart[0,0].PartTerrain,terrainPart[1,1].PartTerrain,terrainPart[0,2].PartTerrain);
		terrainPart[1,1].PartTerrain.SetNeighbors(terrainPart[0,1].PartTerrain,terrainPart[1,0].PartTerrain,terrainPart[2,1].PartTerrain,terrainPart[1,2].PartTerrain);
		terrainPart[2,1].PartTerrain.SetNeighbors(terrainPart[1,1].PartTerrain,terrainPart[2,0].PartTerrain,null,terrainPart[2,2].PartTerrain);
		
		terrainPart[0,2].PartTerrain.SetNeighbors(null,terrainPart[0,1].PartTerrain,terrainPart[1,2].PartTerrain,null);
		terrainPart[1,2].PartTerrain.SetNeighbors(terrainPart[0,2].PartTerrain,terrainPart[1,1].PartTerrain,terrainPart[2,2].PartTerrain,null);
		terrainPart[2,2].PartTerrain.SetNeighbors(terrainPart[1,2].PartTerrain,terrainPart[2,1].PartTerrain,null,null);
		
		// This is where every load and every shift ends, so further shifts resume only after this
		// runs.
		IsLoading = false;
	}

	/// <summary>
	/// Moves the grid one tile north. Past the pixel limit it asks RW_WorldManager to reload the
	/// world at the current coordinates instead.
	/// </summary>
	void upMercator(){
		if(PxStartY > 440){
			
			RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
		}
		else{
			IsLoading = true;
			// Pixel y rises northward, so adding 16 moves the grid's southern edge one tile north.
			PxStartY+=16;
			RW_WorldManager.instance.RefreshTerrainsSizeAndTextureSet();
			up();
			
		}
		if (Master.Replay){
			Level.ActiveLevel.ResetCameraCinema();
		}
	}
	/// <summary>
	/// Rotates the rows so the southern row is reused as the new northern row. The three slot
	/// positions stay fixed; only which part sits in each slot changes.
	/// </summary>
	void up()
	{
		pxoffsety++;
		Debug.Log("UP");
		// These positions are saved before any are overwritten, because the southern row must end
		// up in them.
		Vector3 pos00 = terrainPart[0,0].transform.position;
		Vector3 pos10 = terrainPart[1,0].transform.position;
		Vector3 pos20 = terrainPart[2,0].transform.position;
		
		RW_TerrainPart  t02 = terrainPart[0,2],
						t12 = terrainPart[1,2],
						t22 = terrainPart[2,2];
		
		terrainPart[0,0].transform.position = terrainPart[0,1].transform.position;
		terrainPart[1,0].transform.position = terrainPart[1,1].transform.position;
		terrainPart[2,0].transform.position = terrainPart[2,1].transform.position;
		
		terrainPart[0,1].transform.position = terrainPart[0,2].transform.position;
		terrainPart[1,1].transform.position = terrainPart[1,2].transform.position;
		terrainPart[2,1].transform.position = terrainPart[2,2].transform.position;
		
		terrainPart[0,2].transform.position = pos00;
		terrainPart[1,2].transform.position = pos10;
		terrainPart[2,2].transform.position = pos20;
		
		
		// The array is reordered to match the new positions: old row 1 becomes row 2, old row 0
		// becomes row 1, and the saved old row 2 becomes row 0.
		terrainPart[0,2]=terrainPart[0,1];
		terrainPart[1,2]=terrainPart[1,1];
		terrainPart[2,2]=terrainPart[2,1];
		
		terrainPart[0,1]=terrainPart[0,0];
		terrainPart[1,1]=terrainPart[1,0];
		terrainPart[2,1]=terrainPart[2,0];
		
		terrainPart[0,0] = t02;
		terrainPart[1,0] = t12;
		terrainPart[2,0] = t22;
		
		// Only the recycled northern row is reloaded, with row argument 2 as in the full load, and
		// a third argument of 0, 0.5 and 1 across the row.
		terrainPart[0,0].LoadTerrain(0,2,0);
		terrainPart[1,0].LoadTerrain(1,2,0.5f);
		terrainPart[2,0].LoadTerrain(2,2,1);

		// The delta is opposite in sign to the grid's move north.
		RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(0,-LatitudeHeight));

		TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
		
		// IsLoading stays true until setNeighbors runs 3 s later, so FixedUpdate cannot start
		// another shift before then.
		Invoke("setSplats",2.0f);
		Invoke("setNeighbors",3.0f);
	}
	
	/// <summary>
	/// Moves the grid one tile south. Below the pixel limit it reloads the world at the current
	/// coordinates instead.
	/// </summary>
	void downMercator(){
		if(PxStartY < 20){
			
			RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
		}
		else{
			IsLoading = true;
			PxStartY-=16;
			RW_WorldManager.instance.RefreshTerrainsSizeAndTextureSet();
			down();
		}
		if (Master.Replay){
			Level.ActiveLevel.ResetCameraCinema();
		}
	}
	/// <summary>
	/// Mirror of up: the northern row is reused as the new southern row and reloaded with row
	/// argument 0.
	/// </summary>
	void down()
	{
		pxoffsety--;
		Debug.Log("DOWN");
		Vector3 pos02 = terrainPart[0,2].transform.position;
		Vector3 pos12 = terrainPart[1,2].transform.position;
		Vector3 pos22 = terrainPart[2,2].transform.position;
		
		RW_TerrainPart  t00 = terrainPart[0,0],
						t10 = terrainPart[1,0],
						t20 = terrainPart[2,0];
		
		terrainPart[0,2].transform.position = terrainPart[0,1].transform.position;
		terrainPart[1,2].transform.position = terrainPart[1,1].transform.position;
		terrainPart[2,2].transform.position = terrainPart[2,1].transform.position;
		
		
		terrainPart[0,1].transform.position = terrainPart[0,0].transform.position;
		terrainPart[1,1].transform.position = terrainPart[1,0].transform.position;
		terrainPart[2,1].transform.position = terrainPart[2,0].transform.position;
		
		terrainPart[0,0].transform.position = pos02;
		terrainPart[1,0].transform.position = pos12;
		terrainPart[2,0].transform.position = pos22;
		
		
		terrainPart[0,0]=terrainPart[0,1];
		terrainPart[1,0]=terrainPart[1,1];
		terrainPart[2,0]=terrainPart[2,1];
		
		terrainPart[0,1]=terrainPart[0,2];
		terrainPart[1,1]=terrainPart[1,2];
		terrainPart[2,1]=terrainPart[2,2];
		
		terrainPart[0,2] = t00;
		terrainPart[1,2] = t10;
		terrainPart[2,2] = t20;

		terrainPart[0,2].LoadTerrain(0,0,0);
		terrainPart[1,2].LoadTerrain(1,0,0.5f);
		terrainPart[2,2].LoadTerrain(2,0,1);
			
		RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(0,LatitudeHeight));

		TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
		
		Invoke("setSplats",2.0f);
		Invoke("setNeighbors",3.0f);
	}

	/// <summary>
	/// Moves the grid one tile west. Below the pixel limit it reloads the world at the current
	/// coordinates instead.
	/// </summary>
	void leftMercator(){
		if(PxStartX < 20){
			
			RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
		}
		else{
			IsLoading = true;
			PxStartX-=16;
			RW_WorldManager.instance.RefreshTerrainsSizeAndTextureSet();
			left();
		}
		if (Master.Replay){
			Level.ActiveLevel.ResetCameraCinema();
		}
	}
	/// <summary>
	/// Rotates the columns so the eastern column is reused as the new western column. The new
	/// column is reloaded with column argument 0 and rows 0, 1, 2 taken south to north.
	/// </summary>
	void left()
	{
		pxoffsetx--;
		Debug.Log("LEFT");
		Vector3 pos00 = terrainPart[0,0].transform.position;
		Vector3 pos01 = terrainPart[0,1].transform.position;
		Vector3 pos02 = terrainPart[0,2].transform.position;
		
		RW_TerrainPart  t20 = terrainPart[2,0],
						t21 = terrainPart[2,1],
						t22 = terrainPart[2,2];
		
		terrainPart[0,0].transform.position = terrainPart[1,0].transform.position;
		terrainPart[0,1].transform.position = terrainPart[1,1].transform.position;
		terrainPart[0,2].transform.position = terrainPart[1,2].transform.position;
		
		terrainPart[1,0].transform.position = terrainPart[2,0].transform.position;
		terrainPart[1,1].transform.position = terrainPart[2,1].transform.position;
		terrainPart[1,2].transform.position = terrainPart[2,2].transform.position;
		
		terrainPart[2,0].transform.position = pos00;
		terrainPart[2,1].transform.position = pos01;
		terrainPart[2,2].transform.position = pos02;
		
		terrainPart[2,0]=terrainPart[1,0];
		terrainPart[2,1]=terrainPart[1,1];
		terrainPart[2,2]=terrainPart[1,2];
		
		terrainPart[1,0]=terrainPart[0,0];
		terrainPart[1,1]=terrainPart[0,1];
		terrainPart[1,2]=terrainPart[0,2];
		
		terrainPart[0,0] = t20;
		terrainPart[0,1] = t21;
		terrainPart[0,2] = t22;

		terrainPart[0,2].LoadTerrain(0,0,0);
		terrainPart[0,1].LoadTerrain(0,1,0.5f);
		terrainPart[0,0].LoadTerrain(0,2,1);
		
		// The delta is +LongitudeWidth in x.
		RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(LongitudeWidth,0));

		TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
		
		Invoke("setSplats",2.0f);
		Invoke("setNeighbors",3.0f);
	}
	
	/// <summary>
	/// Moves the grid one tile east. Past the pixel limit it reloads the world at the current
	/// coordinates instead.
	/// </summary>
	void rightMercator(){
		if(PxStartX > 440){
			
			RW_WorldManager.instance.LoadWorld(CurrentLatitude, CurrentLongitude);
		}
		else{
			IsLoading = true;
			PxStartX+=16;
			RW_WorldManager.instance.RefreshTerrainsSizeAndTextureSet();
			right();
		}
		if (Master.Replay){
			Level.ActiveLevel.ResetCameraCinema();
		}
	}
	/// <summary>
	/// Mirror of left: the western column becomes the new eastern column and is reloaded with
	/// column argument 2.
	/// </summary>
	void right()
	{
		pxoffsetx++;
		Debug.Log("RIGHT");
		Vector3 pos20 = terrainPart[2,0].transform.position;
		Vector3 pos21 = terrainPart[2,1].transform.position;
		Vector3 pos22 = terrainPart[2,2].transform.position;
		
		RW_TerrainPart  t00 = terrainPart[0,0],
						t01 = terrainPart[0,1],
						t02 = terrainPart[0,2];
		
		terrainPart[2,0].transform.position = terrainPart[1,0].transform.position;
		terrainPart[2,1].transform.position = terrainPart[1,1].transform.position;
		terrainPart[2,2].transform.position = terrainPart[1,2].transform.position;
		
		terrainPart[1,0].transform.position = terrainPart[0,0].transform.position;
		terrainPart[1,1].transform.position = terrainPart[0,1].transform.position;
		terrainPart[1,2].transform.position = terrainPart[0,2].transform.position;
		
		terrainPart[0,0].transform.position = pos20;
		terrainPart[0,1].transform.position = pos21;
		terrainPart[0,2].transform.position = pos22;
		
		terrainPart[0,0]=terrainPart[1,0];
		terrainPart[0,1]=terrainPart[1,1];
		terrainPart[0,2]=terrainPart[1,2];
		
		terrainPart[1,0]=terrainPart[2,0];
		terrainPart[1,1]=terrainPart[2,1];
		terrainPart[1,2]=terrainPart[2,2];
		
		terrainPart[2,0] = t00;
		terrainPart[2,1] = t01;
		terrainPart[2,2] = t02;
		
		terrainPart[2,2].LoadTerrain(2,0,0);
		terrainPart[2,1].LoadTerrain(2,1,0.5f);
		terrainPart[2,0].LoadTerrain(2,2,1);

		
		RW_WorldManager.instance.MoveWorldAirsDelta(new Vector2(-LongitudeWidth,0));

		TOD_Sky.Instance.Components.Animation.SetOffset2(Level.ActiveLevel.CameraGroup.transform.position);
		
		Invoke("setSplats",2.0f);
		Invoke("setNeighbors",3.0f);
	}
	
	/// <summary>
	/// Skipped during replay. While loaded, it updates the coordinates every physics step and
	/// starts at most one shift, checking north, south, east and west in that order.
	/// </summary>
	protected void FixedUpdate () {
		if (!Master.Replay){
			if (Loaded){
				// The aircraft's x offset from the centre tile's western edge, divided by W/16
				// units per pixel, gives its pixel within that tile. For example, x = 0 adds 8,
				// giving PxStartX + 24, the centre of the centre tile.
				CurrentLongitude = CalculateLongitudeFromPixel(RW_WorldManager.instance.PxAbsQuadroStartX + PxStartX + 16f + (Level.ActiveLevel.ActiveAircraft.transform.position.x+LongitudeWidth/2)/(LongitudeWidth/16f));
				CurrentLatitude = CalculateLatitudeFromPixel(RW_WorldManager.instance.PxAbsQuadroStartY + PxStartY + 16f + (Level.ActiveLevel.ActiveAircraft.transform.position.z+LatitudeHeight/2)/(LatitudeHeight/16f));
				RW_WorldManager.instance.CurrentLatitude=CurrentLatitude;
				RW_WorldManager.instance.CurrentLongitude=CurrentLongitude;	
				if (!IsLoading){
					// The 500-unit margin past the tile edge keeps an aircraft hovering near the
					// edge from shifting back and forth.
					if(Level.ActiveLevel.ActiveAircraft.transform.position.z > LatitudeHeight/2+500){
						upMercator();Level.ActiveLevel.ResetReplay();
						return;
					}
				}
				
				if (!IsLoading){
					if(Level.ActiveLevel.ActiveAircraft.transform.position.z < -LatitudeHeight/2-500){
						downMercator();Level.ActiveLevel.ResetReplay();
						return;
					}
				}
				
				if (!IsLoading){
					if(Level.ActiveLevel.ActiveAircraft.transform.position.x > LongitudeWidth/2+500){
						rightMercator();Level.ActiveLevel.ResetReplay();
						return;
					}
				}
				
				if (!IsLoading){
					if(Level.ActiveLevel.ActiveAircraft.transform.position.x < -LongitudeWidth/2-500){
						leftMercator();Level.ActiveLevel.ResetReplay();
					}
				}
			}
		}
	}

	/// <summary>
	/// The origin coordinates are taken at pixel +24, the centre of the centre tile. The result
	/// always has y = 0.
	/// </summary>
	public Vector3 WorldPositionFromCoords(float Latitude, float Longitude){
		
		float lon0 = CalculateLongitudeFromPixel(RW_WorldManager.instance.PxAbsQuadroStartX + PxStartX + 24);
		float lat0 = CalculateLatitudeFromPixel(RW_WorldManager.instance.PxAbsQuadroStartY + PxStartY + 24);
		
		// The east offset becomes the x component and the north offset
		// becomes z. This matches FixedUpdate, where x follows longitude and z latitude. The
		// origin is the centre of the centre tile (pixel +24). Example: with a tile size of 39103,
		// one degree of longitude is 111132.95 units; a degree of latitude is that long at any
		// latitude (Mercator tiles shrink with the cosine, but so do their degrees of latitude).
		float east = (Longitude-lon0)*((LongitudeWidth/39103) * 111132.95f);
		float north = (Latitude-lat0)*111132.95f;
		float y = 0;
		
		return new Vector3(east,y,north);
	}
	
	/// <summary>
	/// Same as the two-argument form, with y replaced by Altitude.
	/// </summary>
	public Vector3 WorldPositionFromCoords(float Latitude, float Longitude, float Altitude){
		
		Vector3 Pos = WorldPositionFromCoords(Latitude, Longitude);
		
		Pos = new Vector3(Pos.x, Altitude, Pos.z);
		return Pos;
	}
	
	public void Unload (){
		// Nothing to unload before the first load (a world that starts polar).
		if(!initialized) return;
		for(int i=0;i<3;i++){
			for(int j=0;j<3;j++){
				// Walks the current arrangement of the grid, so all nine parts are unloaded
				// whatever shifts have occurred.
				terrainPart[i,j].Unload();
			}
		}
		if(QualitySet.forceMemoryRelease){
			Resources.UnloadUnusedAssets();
		}

	}

}
