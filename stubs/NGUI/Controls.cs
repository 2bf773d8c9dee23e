// Stand-in for NGUI's interactive widgets (progress bar, slider, input, button) and the grid that lays out children (NGUI cannot be had here).
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public int numberOfSteps;
    float mValue = 1f;
    // Clamped to 0..1 and snapped to the steps; onChange runs, with current set, only when the value changes.
    public float value
    {
        get { return numberOfSteps > 1 ? Mathf.Round(mValue * (numberOfSteps - 1)) / (numberOfSteps - 1) : mValue; }
        set
        {
            float before = this.value;
            mValue = Mathf.Clamp01(value);
            if (before == this.value) return;
            Changed();
        }
    }
    // As NGUI does, the value is announced once at start too.
    void Start() { Changed(); }
    void Changed() { UIProgressBar was = current; current = this; try { EventDelegate.Execute(onChange); } finally { current = was; } }
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
    public string value = string.Empty;
}

public class UIButton : MonoBehaviour
{
    static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    // As in NGUI, a button with a collider is switched through its collider (so clicks stop reaching it).
    public bool isEnabled
    {
        get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
        set { Collider c = GetComponent<Collider>(); if (c != null) c.enabled = value; else enabled = value; }
    }
    void OnClick() { if (current != null || !isEnabled) return; current = this; try { EventDelegate.Execute(onClick); } finally { current = null; } }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement;
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool hideInactive = true, repositionNow;
    void Start() { Reposition(); }
    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
    // Puts the children on a grid of cells, left to right and top down, wrapping after maxPerLine (0 = never).
    public void Reposition()
    {
        for (int i = 0, n = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? n % maxPerLine : n, y = maxPerLine > 0 ? n / maxPerLine : 0; n++;
            t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z) : new Vector3(cellWidth * y, -cellHeight * x, t.localPosition.z);
        }
    }
}
