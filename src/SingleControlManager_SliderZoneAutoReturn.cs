/*
 * Splits the slider at ReleasePosition into a primary zone above and a secondary zone below. A
 * release below ReleasePosition eases the value back up. While this slider is held below
 * ReleasePosition, its value is copied to every linked slider and their own return is held off,
 * until this slider is released or moves back up.
 */
using UnityEngine;

public class SingleControlManager_SliderZoneAutoReturn : SingleControlManager_Slider {
	
	public float ReleasePosition = .2f;
	public float ReturnVelocity = 10f;

	
	protected bool linked;
	protected bool haveLinked;
	
	public SingleControlManager_SliderZoneAutoReturn[] linkedSlider;
	
	protected override void Update ()
	{
		if(Master.Paused) {
		
			return;
		}
		
		base.Update ();
		
		if(isCurrentlyPressed && slider.value < ReleasePosition - 0.001f) {
			foreach(SingleControlManager_SliderZoneAutoReturn one in linkedSlider) {
				one.slider.value = slider.value;
				one.linked = true;
			}
			haveLinked = true;
		}
		
		if(!isCurrentlyPressed || slider.value >= ReleasePosition) {
			if(haveLinked) {
				foreach(SingleControlManager_SliderZoneAutoReturn one in linkedSlider) {
					one.linked = false;
				}
				haveLinked = false;
			}
			
		}
		
		// Unlike the other return logic, there is no snap, so the value only approaches
		// ReleasePosition.
		if(!isCurrentlyPressed && slider.value < ReleasePosition && !linked) {
			slider.value = Mathf.Lerp(slider.value, ReleasePosition, Time.deltaTime * ReturnVelocity);
		}
	}
	
	public float PrimaryZoneValue {
		get {
			// With ReleasePosition 0.2, a value of 0.6 gives (0.6 - 0.2) / 0.8 = 0.5, and any
			// value at or below 0.2 gives 0.
			return Mathf.Clamp01((slider.value - ReleasePosition)/(1 - ReleasePosition));
		}
		set {
			slider.value = Mathf.Clamp01(value*(1-ReleasePosition) + ReleasePosition);
		}
		
	}
	
	public float SecondaryZoneValue {
		get {
			// With ReleasePosition 0.2, a value of 0.1 gives 0.5, a value of 0 gives 1, and any
			// value of 0.2 or more gives 0.
			return 1-Mathf.Clamp01(slider.value/ReleasePosition);
		}
	}
	
	public void CopyState(SingleControlManager_SliderZoneAutoReturn source) {

		slider.value = source.slider.value;
	}
}
