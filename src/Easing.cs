using UnityEngine;

public enum EasingType { Sine, Cubic, Quartic }

// Easing curves over t in 0..1: EaseIn starts slow, EaseOut ends slow.
public static class Easing
{
	public static float EaseIn(float t, EasingType type)
	{
		switch (type)
		{
			case EasingType.Sine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
			case EasingType.Cubic: return t * t * t;
			default: return t * t * t * t;
		}
	}

	public static float EaseOut(float t, EasingType type)
	{
		return 1 - EaseIn(1 - t, type);
	}
}
