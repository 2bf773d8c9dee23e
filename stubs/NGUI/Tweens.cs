// Stand-in for NGUI's tweens: a UITweener runs from its start to its end over duration (after delay) in Update and then runs onFinished (NGUI cannot be had here).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public static UITweener current;
    public Style style;
    public float duration = 1f, delay;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor, direction = 1f, startTime;
    bool timingStarted;

    float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * direction; } }

    void Update()
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (!timingStarted) { timingStarted = true; startTime = now + delay; }
        if (now < startTime) return;
        factor += amountPerDelta * (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
        if (style == Style.Loop) { if (factor > 1f) factor -= Mathf.Floor(factor); }
        else if (style == Style.PingPong)
        {
            if (factor > 1f) { factor = 1f - (factor - Mathf.Floor(factor)); direction = -direction; }
            else if (factor < 0f) { factor = -factor; factor -= Mathf.Floor(factor); direction = -direction; }
        }
        if (style == Style.Once && (duration == 0f || factor > 1f && direction > 0f || factor < 0f && direction < 0f))
        {
            factor = Mathf.Clamp01(factor);
            Sample(factor, true);
            enabled = false;
            UITweener was = current; current = this;
            try { EventDelegate.Execute(onFinished); } finally { current = was; }
        }
        else Sample(factor, false);
    }

    /// <summary>
    /// The factor goes straight through, so every tween here runs at a steady rate. NGUI first
    /// shapes it with the tween's method and animationCurve, and this stub has no fields for those.
    /// </summary>
    void Sample(float f, bool isFinished) { OnUpdate(Mathf.Clamp01(f), isFinished); }
    protected abstract void OnUpdate(float f, bool isFinished);

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    // Turns the direction and (re)starts the tween from where it stands; the delay counts again when it was not running.
    public void Play(bool forward)
    {
        direction = forward ? 1f : -1f;
        if (!enabled) timingStarted = false;
        enabled = true;
        Sample(factor, false);
    }
    public void ResetToBeginning() { timingStarted = false; factor = direction < 0f ? 1f : 0f; Sample(factor, false); }
    public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }
    public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    // Drives the alpha of the UIRect (widget or panel) on this object, else its renderer's material.
    public float value
    {
        get { UIRect r = GetComponent<UIRect>(); if (r != null) return r.alpha; Renderer m = GetComponent<Renderer>(); return m != null ? m.material.color.a : 1f; }
        set
        {
            UIRect r = GetComponent<UIRect>();
            if (r != null) { r.alpha = value; return; }
            Renderer m = GetComponent<Renderer>();
            if (m != null) { Color c = m.material.color; c.a = value; m.material.color = c; }
        }
    }
    protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}
