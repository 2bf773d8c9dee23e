using UnityEngine;

// Writes a text into its UILabel, at once or typed out at CharsPerSecond on real time. NGUI
// [tags] appear whole.
[RequireComponent(typeof(UILabel))]
public class UILabelWriter : MonoBehaviour
{
	public float CharsPerSecond = 60f;

	private UILabel label;
	private string text = string.Empty;
	private float shown;

	public void setText(string text, bool animate)
	{
		if (label == null)
			label = GetComponent<UILabel>();
		this.text = text ?? string.Empty;
		shown = animate ? 0 : this.text.Length;
		label.text = animate ? string.Empty : this.text;
	}

	void Update()
	{
		if (label == null || shown >= text.Length)
			return;
		shown += Time.unscaledDeltaTime * CharsPerSecond;
		int n = Mathf.Min(Mathf.FloorToInt(shown), text.Length);
		if (n > 0 && text.LastIndexOf('[', n - 1) > text.LastIndexOf(']', n - 1))
		{
			int end = text.IndexOf(']', n);
			n = end < 0 ? text.Length : end + 1;
			shown = n;
		}
		label.text = text.Substring(0, n);
	}
}
