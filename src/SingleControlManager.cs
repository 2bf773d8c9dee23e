using UnityEngine;

/// <summary>
/// Base of the in-cockpit touch controls: placement and scale for the screen, enabled state (ControlsDisabled,
/// startDisabled), transparency, and the tutorial hint ("evidence") of a verb.
/// </summary>
public class SingleControlManager : MonoBehaviour
{
	public bool ControlsDisabled;
	public bool startDisabled;
	public Vector2 Position;			// place at the reference screen height
	public float ReferenceHeight = 640f;
	public float DisabledAlpha = 0.3f;

	protected bool isCurrentlyPressed;
	private bool appliedDisabled;
	private string evidenceVerb = string.Empty;

	protected virtual void Awake()
	{
	}

	// Also sent as a message to start the control over (Level_Tutorial2).
	void Start()
	{
		ControlsDisabled = startDisabled;
		SetupPositionAndScale();
		ApplyDisabled();
	}

	protected virtual void Update()
	{
		if (appliedDisabled != ControlsDisabled)
			ApplyDisabled();
	}

	private void ApplyDisabled()
	{
		appliedDisabled = ControlsDisabled;
		setIsControlEnabled(!ControlsDisabled);
		setAlpha(ControlsDisabled ? DisabledAlpha : 1f);
	}

	void OnPress(bool pressed)
	{
		isCurrentlyPressed = pressed;
	}

	public virtual void setIsControlEnabled(bool enabled)
	{
		foreach (Collider c in GetComponentsInChildren<Collider>(true))
			c.enabled = enabled;
	}

	public virtual void setAlpha(float alpha)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
			w.color = new Color(w.color.r, w.color.g, w.color.b, alpha);
	}

	// evidence 1 shows the hint of verb, 0 hides it.
	public virtual void setEvidence(float evidence, string verb)
	{
		if (evidence > 0)
		{
			evidenceVerb = verb;
			showEvidenceVerb(verb);
		}
		else
			hideEvidenceVerb(evidenceVerb);
	}

	protected virtual void showEvidenceVerb(string verb)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
			w.color = Color.red;
	}

	protected virtual void hideEvidenceVerb(string verb)
	{
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>(true))
			w.color = Color.white;
	}

	public virtual void SetupPositionAndScale()
	{
		transform.localPosition = getTargetPos();
		transform.localScale = Vector3.one * getScaleRatio();
	}

	protected Vector3 getTargetPos()
	{
		return new Vector3(Position.x, Position.y, 0) * getScaleRatio();
	}

	protected float getScaleRatio()
	{
		return Screen.height > 0 ? Screen.height / ReferenceHeight : 1f;
	}

	protected UIWidget getBoundWidget()
	{
		UIWidget w = GetComponent<UIWidget>();
		return w != null ? w : GetComponentInChildren<UIWidget>();
	}

	public Vector3 getSizeForLocalcoordinate()
	{
		UIWidget w = getBoundWidget();
		return w == null ? Vector3.zero : Vector3.Scale(new Vector3(w.width, w.height, 0), transform.localScale);
	}
}
