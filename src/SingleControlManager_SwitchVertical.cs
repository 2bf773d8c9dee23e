using UnityEngine;

// On/off switch of the VTOL mode; a click flips it and sends OnSwitch (to GUI_Vertical_NGUI).
public class SingleControlManager_SwitchVertical : SingleControlManager
{
	private bool _checked;
	private bool inizialized;

	public bool Inizialized { get { return inizialized; } }

	public bool Checked
	{
		get { return _checked; }
		set
		{
			_checked = value;
			Transform mark = transform.Find("Checkmark");
			if (mark != null && mark.GetComponent<UIWidget>() != null)
				mark.GetComponent<UIWidget>().enabled = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		Checked = _checked;
		inizialized = true;
	}

	void OnClick()
	{
		OnSwitchClick();
	}

	public void OnSwitchClick()
	{
		Checked = !Checked;
		SendMessage("OnSwitch", SendMessageOptions.DontRequireReceiver);
	}
}
