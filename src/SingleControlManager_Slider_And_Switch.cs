/*
 * Combines an auto-returning UISlider with an on/off switch built from Checkmark and Background
 * widgets, only one of which is shown and clickable at a time. RevealWidget looks up all child
 * widgets by name. Awake calls it and then applies startChecked, and the Checked setter calls it
 * too if it runs before Awake. OnSwitchClick flips Checked and sends OnSwitch. The verbs "brake",
 * "brakedown" and "gear" decide which evidence visuals change. Update eases the slider back to
 * ReleasePosition only while AutoReturn is set and the slider is not pressed.
 */
using UnityEngine;

public class SingleControlManager_Slider_And_Switch : SingleControlManager {
	
	protected UISlider slider;
	
	/// <summary>
	/// Awake overwrites this with startChecked.
	/// </summary>
	private bool _checked = true;
	
	public bool startChecked;
	
	public float ReleasePosition;
	public float ReturnVelocity = 10;
	
	public bool AutoReturn = true;
	
	private UIWidget backgroundWidget;
	private UIWidget sliderWidget;
	private UIWidget thumbWidget;
	private UIWidget checkmarkWidget;
	
	
	private UIWidget brakeEvidenceWidget;
	private UIWidget gearEvidenceWidget;
	private Vector3 brakeEvidenceOriginalPosition;
	
	public float evidenceArrowMoveAmount = 30f;
	
	private void RevealWidget() {
		sliderWidget = transform.Find("Slider").GetComponent<UIWidget>();
		slider = sliderWidget.GetComponent<UISlider>();
		thumbWidget = transform.Find ("Thumb").GetComponent<UIWidget>();
		
		brakeEvidenceWidget = thumbWidget.transform.Find ("brakeEvidence").GetComponent<UIWidget>();
		// The brake arrow's rest position; setEvidence always offsets from it.
		brakeEvidenceOriginalPosition = brakeEvidenceWidget.transform.localPosition;
		
		backgroundWidget = transform.Find ("Background").GetComponent<UIWidget>();
		checkmarkWidget = transform.Find ("Checkmark").GetComponent<UIWidget>();
		
		gearEvidenceWidget = transform.Find("gearEvidence").GetComponent<UIWidget>();
	}
	
	protected override void Awake() {
		RevealWidget();
		Checked = startChecked;
		base.Awake();
		
	}
	
	public bool Checked {
		get {
			return _checked;
		}
		set {
			// A null widget means the lookups have not run yet, so Checked can be set before
			// Awake.
			if(backgroundWidget==null) {
				RevealWidget();
			}
			
			// Background marks the unchecked state and Checkmark the checked one. Each widget's
			// collider follows its visibility, so only the visible half receives clicks.
			backgroundWidget.enabled = !value;
			
			backgroundWidget.GetComponent<Collider>().enabled = !value;
			
			checkmarkWidget.enabled = value;
			checkmarkWidget.GetComponent<Collider>().enabled = value;
			
			_checked = value;
		}
		
	}
	
	
	public override void setAlpha(float alpha) {
		Color color = new Color(1f,1f,1f,alpha);
		backgroundWidget.color = color;
		thumbWidget.color = color;
		sliderWidget.color = color;
		checkmarkWidget.color = color;
	}
	
	public override void setEvidence(float evidence, string verb) {
		
		Color colorEvidenceChange = new Color(1f, 1f, 1f, evidence);

		if(verb.Equals("brake")) {
			// Evidence 0 gives a red thumb and evidence 1 a white one. Unknown verbs change
			// nothing.
			thumbWidget.color = new Color(1f, evidence, evidence, 1f);
		} else if(verb.Equals ("brakedown")) {
			thumbWidget.color = new Color(1f, evidence, evidence, 1f);
			brakeEvidenceWidget.color = colorEvidenceChange;
			// With the default amount of 30 and evidence 1, the arrow sits 30 units below its rest
			// position.
			brakeEvidenceWidget.transform.localPosition = brakeEvidenceOriginalPosition - Vector3.up * evidenceArrowMoveAmount * evidence;
		} else if(verb.Equals ("gear")) {
			gearEvidenceWidget.color = colorEvidenceChange;
		}
	}
	
	protected override void showEvidenceVerb(string verb) {
		backgroundWidget.color = Color.white;
		sliderWidget.color = Color.white;
		checkmarkWidget.color = Color.white;
		thumbWidget.color = Color.white;
		// Only the marker that matches the verb is active, so "brake" shows neither marker.
		gearEvidenceWidget.gameObject.SetActive(verb.Equals("gear"));
		brakeEvidenceWidget.gameObject.SetActive(verb.Equals("brakedown"));
	}
	protected override void hideEvidenceVerb(string verb) {
		
		gearEvidenceWidget.gameObject.SetActive(false);
		brakeEvidenceWidget.gameObject.SetActive(false);
	}
	
	public virtual void OnSwitchClick() {
		Checked = !Checked;
		SendMessage("OnSwitch", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void setIsControlEnabled (bool enabled)
	{
		GetComponent<Collider>().enabled = enabled;
		// The switch colliders are worked out again from _checked, so re-enabling keeps only the
		// visible half clickable.
		backgroundWidget.GetComponent<Collider>().enabled = enabled && !_checked;
		checkmarkWidget.GetComponent<Collider>().enabled = enabled && _checked;
	}
	
	protected override void Update() {
		if(Master.Paused) {
			
			return;
		}
		base.Update();
		if(!AutoReturn) {
			return;
		}
		if(!isCurrentlyPressed && slider.value != ReleasePosition) {
			// At 60 fps and a ReturnVelocity of 10, each frame closes about a sixth of the gap
			// before the 0.01 snap.
			slider.value = Mathf.Lerp(slider.value, ReleasePosition, Time.deltaTime * ReturnVelocity);
			if(Mathf.Abs(slider.value - ReleasePosition) < 0.01f) {
				slider.value = ReleasePosition;
			}
		}
	}
}
