using UnityEngine;

// Catalogue entry of an aircraft (filled by Master.LoadAircrafts). Weights and fuel in kg.
public class AircraftItem
{
	public string ID;
	public string Name;
	public string Description;
	public string Details;
	public string CarrierType;
	public string Availability;
	public string StoreItemID;
	public float EmptyWeight;
	public float InternalFuel;
	public float ExternalFuel;
	public bool Vertical;
	public bool CarrierEnabled = true;
	public bool isNew;

	// Fuel to take off with, kept per aircraft; full internal tanks until set.
	public float GetSettingFuelKg()
	{
		return PlayerPrefs.GetFloat("FuelKg" + ID, InternalFuel);
	}

	public void SetSettingFuelKg(float kg)
	{
		PlayerPrefs.SetFloat("FuelKg" + ID, Mathf.Clamp(kg, 0, InternalFuel + ExternalFuel));
	}
}
