using UnityEngine;

// Catalogue entry of a scenario (filled by Master.LoadScenarios). State as StoreItem.State.
public class ScenarioItem
{
	public string ID;
	public string Scene;
	public string Airports;
	public bool isStandard;
	public int State;
	public float DownloadProgress;

	// One of the ';'-separated airport codes, e.g. "ARP1;ARP2".
	public string GetRandomAirport()
	{
		string[] airports = Airports.Split(';');
		return airports[Random.Range(0, airports.Length)];
	}
}
