using UnityEngine;

// Blurred screen backdrop behind a popup: its object (with a ScreenBlurBase, which captures when
// enabled) is shown only while the effect runs.
public class UIBlur : MonoBehaviour
{
	public void StartEffect()
	{
		gameObject.SetActive(true);
	}

	public void StopEffect()
	{
		gameObject.SetActive(false);
	}
}
