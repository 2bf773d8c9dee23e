/*
 * Moves the panel to its target position, then scales its clip rectangle and each listed child
 * widget's size and offset by one ratio taken from the base class.
 */
using UnityEngine;

public class SingleControlManager_ClippedPanel : SingleControlManager {
	
	[System.Serializable]
	public class ManagedClippedChild{
		public UIWidget widget;
		public Rect sizeAndPosition;
	}

	private UIPanel panel;
	public ManagedClippedChild[] clippedChild;
	public Vector2 panelClipSize;
	
	public override void SetupPositionAndScale () {
		
		this.transform.localPosition=getTargetPos();

		float factor = getScaleRatio();

		panel = GetComponent<UIPanel>();
		
		// The clip stays centred at the panel origin; only its width and height scale.
		panel.clipRange=new Vector4(0,0,panelClipSize.x*factor,panelClipSize.y*factor);
		
		if(clippedChild!=null){
			foreach(ManagedClippedChild c in clippedChild){
				// Sizes are truncated to whole units, so 45 at factor 1.5 gives 67.
				c.widget.width=(int)(c.sizeAndPosition.width*factor);
				c.widget.height=(int)(c.sizeAndPosition.height*factor);
				c.widget.transform.localPosition=new Vector3(c.sizeAndPosition.x,c.sizeAndPosition.y,0)*factor;
			}
		}
	}
}
