/*
 * Sizes and places a GUITexture in viewport units so that the image keeps its own width-to-height
 * ratio on any screen, then pins it to a screen edge. Start picks the tablet or normal scale and
 * sizes one axis to it. It derives the other axis from the screen and texture ratios, then sets
 * the position from the resulting size.
 */
using UnityEngine;

public class AnTexture : AnElement
{
	public bool Absolute;

	public override void Start()
	{
		if (Master.IsTablet)
		{
			this.scale = this.ScaleTabletFactor;
		}
		else
		{
			this.scale = this.ScaleFactor;
		}
		if (this.ScaleType == eAnControlScaleType.SCALEBYWIDTH)
		{
			// Absolute divides by the parent's world scale, so the size comes out the same however
			// the parent is scaled. Example: scale 0.2 on a 1920x1080 screen with a 256x128
			// texture gives a height of 0.2*1920/1080*128/256 ≈ 0.178.
			if (this.Absolute)
			{
				base.transform.localScale = new Vector3(1f / base.transform.parent.lossyScale.x * this.scale, 1f / base.transform.parent.lossyScale.y * this.scale * (float)Screen.width / (float)Screen.height * (float)base.GetComponent<GUITexture>().texture.height / (float)base.GetComponent<GUITexture>().texture.width, 1f);
			}
			else
			{
				base.transform.localScale = new Vector3(this.scale, this.scale * (float)Screen.width / (float)Screen.height * (float)base.GetComponent<GUITexture>().texture.height / (float)base.GetComponent<GUITexture>().texture.width, 1f);
			}
		}
		else if (this.Absolute)
		{
			base.transform.localScale = new Vector3(1f / base.transform.parent.lossyScale.x * this.scale * (float)Screen.height / (float)Screen.width * (float)base.GetComponent<GUITexture>().texture.width / (float)base.GetComponent<GUITexture>().texture.height, 1f / base.transform.parent.lossyScale.y * this.scale, 1f);
		}
		else
		{
			base.transform.localScale = new Vector3(this.scale * (float)Screen.height / (float)Screen.width * (float)base.GetComponent<GUITexture>().texture.width / (float)base.GetComponent<GUITexture>().texture.height, this.scale, 1f);
		}
		// Alignment uses half of the size just computed because the position is the centre; LEFT
		// with width 0.2 and Offset 0.05 puts the centre at 0.15.
		if (this.Align == eAnControlAlign.LEFT)
		{
			base.transform.localPosition = new Vector3(base.transform.localScale.x / 2f + this.Offset, base.transform.localPosition.y, base.transform.localPosition.z);
		}
		else if (this.Align == eAnControlAlign.RIGHT)
		{
			base.transform.localPosition = new Vector3(1f - (base.transform.localScale.x / 2f + this.Offset), base.transform.localPosition.y, base.transform.localPosition.z);
		}
		if (this.VAlign == eAnControlVAlign.TOP)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, 1f - base.transform.localScale.y / 2f - this.VOffset, base.transform.localPosition.z);
		}
		else if (this.VAlign == eAnControlVAlign.BOTTOM)
		{
			base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localScale.y / 2f + this.VOffset, base.transform.localPosition.z);
		}
	}
}
