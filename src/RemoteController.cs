/*
 * Sets up a remote-control session scene. Awake registers the static instance, creates the Manager
 * prefab if none exists, and indexes every SingleControlManager under Controls by GameObject name.
 * Start then picks the aircraft, shows its extra control panel, and asks NetworkMain to start the
 * server level before marking the game as playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RemoteController : MonoBehaviour
{
	
	public Dictionary<string, SingleControlManager> SingleControls = new Dictionary<string, SingleControlManager>();
	public GameObject Controls;
	
	[HideInInspector]
	public static RemoteController instance;
	
	void Awake()
	{
		instance = this;
		
		if (GameObject.Find("Manager") == null)
		{
			Object.Instantiate(Resources.Load("Menu/Manager"));
		}
		
		foreach (SingleControlManager SCM in Controls.GetComponentsInChildren<SingleControlManager>(true))
		{
			// Dictionary.Add throws if two control objects share a name.
			SingleControls.Add(SCM.gameObject.name, SCM);
		}
	}
	
	void Start()
	{
		MenuUtils.StopActivityIndicator();
		
		Master.Paused = true;
		
		string selectedAircraftID = "F18";
		
		if (Master.SelectedPlayBox.playBoxType == PlayBox.PlayBoxType.Competition)
		{
			// Competition mode picks a random available aircraft, since Random.Range with ints
			// excludes the upper bound; other modes use Master.Aircraft, so the F18 default is
			// always replaced.
			selectedAircraftID = Master.AircraftsAvailable[Mathf.Clamp(0, Random.Range(0, Master.AircraftsAvailable.Count), Master.AircraftsAvailable.Count - 1)].ID;
		}
		else
		{
			selectedAircraftID = Master.Aircraft;
		}
		if (selectedAircraftID == "F14" || selectedAircraftID == "TORNADO")
		{
			Controls.GetComponent<ControlPanelManager>().ControlsWings.SetActive(true);
		}
		else if (selectedAircraftID == "HAR" || selectedAircraftID == "F35")
		{
			Controls.GetComponent<ControlPanelManager>().ControlsVertical.SetActive(true);
		}
		
		StateManager.ActiveStateManager.ControlModeFull = true;
		StateManager.ActiveStateManager.ControlModeSimulation = true;
		
		Debug.Log(Master.SelectedPlayBox.ID);
		Debug.Log(selectedAircraftID);
		switch (Master.SelectedPlayBox.ID)
		{
		// These three play boxes fly the user's flight plan, which is then serialized into the
		// server start call.
		case "0601":
		case "0602":
		case "0603":
			RW_Main.FlightPlan = RW_Main.UserFlightPlan;
			break;
		}							
		NetworkMain.instance.StartServerLevel(Master.SelectedPlayBox.ID, selectedAircraftID, Master.SelectedPlayBox.AircraftItem.GetSettingFuelKg(), RW_Main.FlightPlan.SerializeData());
		
		Resources.UnloadUnusedAssets();
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Master.GameState = eGameState.PLAYING;
    }   
}
