using System.Collections;
using UnityEngine;

// Fades its widget or panel in, sends CrossFadeMiddle to Target (default: the parent), fades out,
// then sends CrossFadeEnd. Runs on real time, so a paused game still fades.
public class MenuCrossFade : MonoBehaviour
{
	public GameObject Target;
	public float Duration = 0.4f;

	public void CrossFade()
	{
		StopAllCoroutines();
		StartCoroutine(Fade());
	}

	IEnumerator Fade()
	{
		GameObject target = Target != null ? Target : transform.parent.gameObject;
		UIRect rect = GetComponent<UIRect>();
		for (float t = 0; t < 1; t += Time.unscaledDeltaTime * 2 / Duration)
		{
			if (rect != null) rect.alpha = t;
			yield return null;
		}
		if (rect != null) rect.alpha = 1;
		target.SendMessage("CrossFadeMiddle", SendMessageOptions.DontRequireReceiver);
		for (float t = 1; t > 0; t -= Time.unscaledDeltaTime * 2 / Duration)
		{
			if (rect != null) rect.alpha = t;
			yield return null;
		}
		if (rect != null) rect.alpha = 0;
		target.SendMessage("CrossFadeEnd", SendMessageOptions.DontRequireReceiver);
	}
}
