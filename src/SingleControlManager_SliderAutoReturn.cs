/*
 * Springs the slider back to ReleasePosition. When disabled it jumps there at once and sends
 * OnSliderChange. When released it eases toward it each frame and snaps once within 0.01.
 */
using UnityEngine;

public class SingleControlManager_SliderAutoReturn : SingleControlManager_Slider {
	public float ReleasePosition;
	public float ReturnVelocity = 5f;
	protected override void Update ()
	{
		if(Master.Paused) {
			
			return;
		}
		base.Update();
		if(!slider.enabled && slider.value != ReleasePosition) {
			slider.value = ReleasePosition;
			gameObject.SendMessage("OnSliderChange", SendMessageOptions.DontRequireReceiver);
		}
		if(!isCurrentlyPressed && slider.value != ReleasePosition) {
			// At 60 fps and a ReturnVelocity of 5, each frame closes about 8% of the remaining
			// gap.
			slider.value = Mathf.Lerp(slider.value, ReleasePosition, Time.deltaTime * ReturnVelocity);
			if(Mathf.Abs(slider.value - ReleasePosition) < 0.01f) {
				slider.value = ReleasePosition;
			}
		}
	}
}
