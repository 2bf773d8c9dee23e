using UnityEngine;

// Detailed terrain inside an RW_ZoneHD; with no zones listed in RW_Main.ZoneHDs it is never entered.
public class RW_TerrainManagerHD : MonoBehaviour
{
	[HideInInspector] public bool IsLoading;
	float lat0, lon0;

	// The load point becomes the world origin.
	public void LoadWorld(IUpdateProgress updateProgress)
	{
		if (!gameObject.activeSelf) gameObject.SetActive(true);
		lat0 = RW_WorldManager.instance.CurrentLatitude;
		lon0 = RW_WorldManager.instance.CurrentLongitude;
		IsLoading = false;
		if (updateProgress != null) { updateProgress.Completed(); updateProgress.UpdateProgress(1f); }
	}

	public void Unload()
	{
		gameObject.SetActive(false);
	}

	public Vector3 WorldPositionFromCoords(float Latitude, float Longitude)
	{
		return new Vector3((Longitude - lon0) * 111132.95f * Mathf.Cos(lat0 * Mathf.Deg2Rad), 0f, (Latitude - lat0) * 111132.95f);
	}
}
