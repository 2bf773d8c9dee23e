using UnityEngine;

public enum eAnControlScaleType { SCALEBYWIDTH, SCALEBYHEIGHT }
public enum eAnControlAlign { NONE, LEFT, RIGHT }
public enum eAnControlVAlign { NONE, TOP, BOTTOM }

// Base of the legacy screen elements laid out in 0..1 viewport units; subclasses size and place
// themselves in Start.
public class AnElement : MonoBehaviour
{
	public float ScaleFactor = 1f;
	public float ScaleTabletFactor = 1f;
	public eAnControlScaleType ScaleType;
	public eAnControlAlign Align;
	public float Offset;
	public eAnControlVAlign VAlign;
	public float VOffset;

	[HideInInspector] public float scale;

	public virtual void Start()
	{
	}
}
