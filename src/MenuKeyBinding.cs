using System;
using UnityEngine;

// A row of the Keys view: shows the key bound to one InputKeys property (Action, e.g. "KeyGear"); a click
// waits for the next key pressed and binds it (Escape cancels).
public class MenuKeyBinding : MonoBehaviour
{
	public string Action;
	public UILabel LblKey;

	private bool waiting;

	void OnEnable()
	{
		waiting = false;
		LblKey.text = Key.ToString();
	}

	public void Listen()
	{
		waiting = true;
		LblKey.text = "?";
	}

	void Update()
	{
		if (!waiting || !Input.anyKeyDown)
			return;
		foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
			if (Input.GetKeyDown(k) && k < KeyCode.Mouse0)
			{
				if (k != KeyCode.Escape)
					Key = k;
				OnEnable();
				return;
			}
	}

	KeyCode Key
	{
		get { return (KeyCode)typeof(InputKeys).GetProperty(Action).GetValue(null); }
		set { typeof(InputKeys).GetProperty(Action).SetValue(null, value); PlayerPrefs.Save(); }
	}
}
