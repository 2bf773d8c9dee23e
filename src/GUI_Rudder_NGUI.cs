/*
 * Each unpaused frame this eases the input manager's rudder toward -1 or 1 while a keyboard rudder
 * button is held. Otherwise it eases the rudder toward a target built up from pressed on-screen
 * buttons.
 */
using UnityEngine;

public class GUI_Rudder_NGUI : MonoBehaviour {

	/// <summary>
	/// This target is shared by every instance, so each pressed button's Value adds in: held
	/// buttons of 1 and -1 give 0.
	/// </summary>
	protected static float targetValue = 0;

	public float Value = 1f;

	void Start(){
		targetValue = 0f;
	}



	// Update is called once per frame
	void Update () {
		if(Master.Paused==true) return;
		if (Input.GetButton("Rudder Left")||Input.GetButton("Rudder Right")) {
			if (Input.GetButton("Rudder Left")) {
	
				// Lerping by deltaTime moves only a fraction of the remaining gap. From 0 with
				// deltaTime 0.02, the rudder becomes -0.02.
				InputManager.ActiveInputManager.setRudder(Mathf.Lerp(InputManager.ActiveInputManager.Rudder,-1,Time.deltaTime));

			}
			else if (Input.GetButton("Rudder Right")) {

				InputManager.ActiveInputManager.setRudder(Mathf.Lerp(InputManager.ActiveInputManager.Rudder,1,Time.deltaTime));
			}

		}else {

			InputManager.ActiveInputManager.setRudder(Mathf.Lerp(InputManager.ActiveInputManager.Rudder,GUI_Rudder_NGUI.targetValue,Time.deltaTime));

		}


	}

	public void OnPress(bool val) {

		if(val) {
			GUI_Rudder_NGUI.targetValue += Value;
		}
		else {
			GUI_Rudder_NGUI.targetValue -= Value;
		}
	}
}
