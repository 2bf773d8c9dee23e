/*
 * Serializable settings binding one input axis name to a mapping type, scene sliders and a target
 * object, with hidden fields that keep runtime state such as the last value.
 */
using System;
using UnityEngine;


[Serializable]
public class JoyMapping
{
	public string AxisName;

	public bool IsKeyboard;

	[HideInInspector]
	public UISlider SceneSlider;

	[HideInInspector]
	public SingleControlManager singleControlManager;

	public UISlider[] SceneSliders;

	public JoyMappingType MapType = JoyMappingType.Brake;

	public float secondZonePosition = 0.3f;

	public GameObject target;

	[HideInInspector]
	public float lastValue;

	[HideInInspector]
	public bool started;

	public override string ToString()
	{
		// Reads the axis live, so the last field can differ from lastValue.
		return $"[KeyMapping] {AxisName} ({lastValue}) {MapType} {target} {Input.GetAxis(AxisName)}";
	}

	public enum JoyMappingType
	{
		Brake = 0,
		Throttle = 1,
		MultiThrootle = 2,
		Flap = 3,
		Rudder = 4
	}
}
