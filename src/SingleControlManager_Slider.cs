/*
 * Controls how a UISlider-based control looks: its background, foreground and thumb fade together,
 * and two arrow widgets named "up" and "down" sit under the thumb. Awake finds these widgets,
 * hides both arrows and records where they rest before calling base.Awake. showEvidenceVerb turns
 * the thumb red and reveals the arrow that matches the verb. setEvidence tints the thumb and fades
 * and moves the arrows in step with the evidence value. hideEvidenceVerb hides both arrows and
 * returns them to their rest positions.
 */
using UnityEngine;

public class SingleControlManager_Slider : SingleControlManager {
	
	protected UISlider slider;
	private UIWidget backgroundWidget;
	private UIWidget foregroundWidget;
	private UIWidget thumbWidget;
	
	private UIWidget upEvidenceWidget;
	private UIWidget downEvidenceWidget;
	public float evidenceArrowMoveAmount = 30f;
	/// <summary>
	/// These are the arrows' rest positions. setEvidence offsets from them rather than from the
	/// current position, so repeated calls do not add up.
	/// </summary>
	private Vector3 upOriginalPosition, downOriginalPosition;
	
	protected override void Awake() {
		slider = GetComponent<UISlider>();
		backgroundWidget = getBoundWidget();
		foregroundWidget = transform.Find ("Foreground").GetComponent<UIWidget>();
		thumbWidget = transform.Find ("Thumb").GetComponent<UIWidget>();
		
		upEvidenceWidget = thumbWidget.transform.Find ("up").GetComponent<UIWidget>();
		downEvidenceWidget = thumbWidget.transform.Find ("down").GetComponent<UIWidget>();	
		
		upEvidenceWidget.gameObject.SetActive(false);
		downEvidenceWidget.gameObject.SetActive(false);
		downOriginalPosition = downEvidenceWidget.transform.localPosition;
		upOriginalPosition = upEvidenceWidget.transform.localPosition;
		
		base.Awake();
	}
	
	public override void setIsControlEnabled (bool enabled) {
		base.setIsControlEnabled(enabled);
		// The UISlider component is switched along with the base state, so dragging stops when the
		// control is disabled.
		slider.enabled = enabled;
	}
	
	public override void setAlpha(float alpha) {
		// RGB is forced to white, so this also clears any evidence tint on the thumb.
		Color color = new Color(1f,1f,1f,alpha);
		backgroundWidget.color = color;
		foregroundWidget.color = color;
		thumbWidget.color = color;
	}
	
	public override void setEvidence(float evidence, string verb) {
		Color color = new Color(1f, 1f, 1f, 1f);
		// The arrows' alpha equals the evidence value, so evidence 0 makes them invisible even
		// while they are active.
		Color fade = new Color(1f, 1f, 1f, evidence);
		backgroundWidget.color = color;
		foregroundWidget.color = color;
		// The verb is ignored here. Evidence 0 gives a thumb of (1, 0.5, 0.5), evidence 0.5 gives
		// (1, 0.75, 0.75), and evidence 1 gives white.
		thumbWidget.color = new Color(1f, .5f + evidence/2, .5f + evidence/2, 1f);
		
		upEvidenceWidget.color = fade;
		downEvidenceWidget.color = fade;
		
		// The two arrows move apart symmetrically. With the default amount of 30 and evidence 0.5,
		// the down arrow sits 15 units below its rest position and the up arrow 15 units above.
		downEvidenceWidget.transform.localPosition = downOriginalPosition - Vector3.up * evidenceArrowMoveAmount * evidence;
		upEvidenceWidget.transform.localPosition = upOriginalPosition + Vector3.up * evidenceArrowMoveAmount * evidence;
	}
	
	protected override void showEvidenceVerb (string verb) {
		thumbWidget.color = Color.red;
		// The match is exact and case-sensitive, and verb must not be null. Any other verb only
		// turns the thumb red.
		if(verb.Equals("up")) {
			upEvidenceWidget.gameObject.SetActive(true);
		}
		if(verb.Equals("down")) {
			downEvidenceWidget.gameObject.SetActive(true);
			
		}
	}
	
	protected override void hideEvidenceVerb (string verb) {
		// Both arrows are reset whatever the verb is.
		thumbWidget.color = Color.white;
		upEvidenceWidget.gameObject.SetActive(false);
		upEvidenceWidget.transform.localPosition = upOriginalPosition;
		downEvidenceWidget.gameObject.SetActive(false);
		downEvidenceWidget.transform.localPosition = downOriginalPosition;
	}
}
