/*
 * Keeps a switch control in step with the state manager's vertical flag and passes its toggles,
 * from a click or the Wings button, on to the input manager.
 */
using UnityEngine;

public class GUI_Vertical_NGUI : MonoBehaviour {
	SingleControlManager_SwitchVertical control_switch;

	void Awake(){
		control_switch=this.GetComponent<SingleControlManager_SwitchVertical>();
	}
	void Start(){
		control_switch.Checked=StateManager.ActiveStateManager.Vertical;
	}

	void OnEnable(){
		// The re-sync is skipped until the switch reports it is initialized.
		if(InputManager.ActiveInputManager!=null && control_switch.Inizialized)control_switch.Checked=StateManager.ActiveStateManager.Vertical;
	}
	
	// Update is called once per frame
	void Update () {
		if(Master.Paused==true)return;
		if(Input.GetButtonDown("Wings")){
			control_switch.OnSwitchClick();
		}
	}

	public void OnSwitch(){
		InputManager.ActiveInputManager.SetVertical(control_switch.Checked);
	}
}
