/*
 * Each frame this reads every mapping's input axis and pushes the value to a UI slider or to the
 * rudder. A mapping is ignored until its axis value first differs from the previous frame. Start
 * finds each target's slider and SingleControlManager first.
 */
using UnityEngine;

public class JoyBinder : MonoBehaviour {

	public JoyMapping[] JoyMappings;
	// Use this for initialization
	void Start () {
		foreach( JoyMapping j in JoyMappings) {
			if(j.target  != null){
				j.SceneSlider = j.target.GetComponent<UISlider>();
				j.singleControlManager = j.target.GetComponent<SingleControlManager> ();
				if(j.singleControlManager == null){
					// Falls back to the parent's manager, so the target needs a parent here.
					j.singleControlManager = j.target.transform.parent.gameObject.GetComponent<SingleControlManager> ();
				}
			}
			j.started = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		foreach (JoyMapping j in JoyMappings) {
			float v = Input.GetAxis (j.AxisName);
			if(v != j.lastValue)
				j.started =true;

			if(j.started ==false) continue;
			// Maps the axis range -1..1 to 0..1, so v=0.5 gives 0.75, and the brake gets
			// 1-0.75=0.25.
			float sliderValue = (v + 1.0f) / 2.0f;
			switch(j.MapType){
				case JoyMapping.JoyMappingType.Brake:
					if(!j.IsKeyboard && j.SceneSlider != null)
						j.SceneSlider.value = 1- sliderValue;
				break;
				case JoyMapping.JoyMappingType.Flap:
					if(!j.IsKeyboard && j.SceneSlider != null)
						j.SceneSlider.value = sliderValue;
				break;
				case JoyMapping.JoyMappingType.Rudder:
					if(j.IsKeyboard){
					// Keyboard mappings act only while a key is held (raw axis non-zero), so the
					// smoothed value fading back does not move the control.
					if(Input.GetAxisRaw(j.AxisName)!= 0){
					InputManager.ActiveInputManager.setRudder(v);
						}}
					else {
						InputManager.ActiveInputManager.setRudder(v);
					}
				break;
				case JoyMapping.JoyMappingType.Throttle:
				if(j.IsKeyboard){
					if(Input.GetAxisRaw(j.AxisName)!= 0 && j.SceneSlider != null){
					j.SceneSlider.value = sliderValue;
					}}
					else {
					if(j.SceneSlider != null)
					j.SceneSlider.value = sliderValue;
					}
				break;
			}
			j.lastValue = v;
		}
	}
}
