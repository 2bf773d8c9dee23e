/*
 * DecodeByString returns null unless the code has exactly four underscore-separated parts, begins
 * with BOX and has three numbers that parse with Master.SysCulture. Build then adds a child box
 * scaled to the size, and addCollider adds a matching BoxCollider to the building itself.
 */
using System;
using UnityEngine;

// A plain box building written as "BOX_width_depth_height" (metres); other codes are prefabs (RAirportDesignerOtherBuilding).
public class RAirportDesignerBuilding
{
	public float width, depth, height;

	public static RAirportDesignerBuilding DecodeByString(string code)
	{
		string[] p = code == null ? new string[0] : code.Split('_');
		float w, d, h;
		if (p.Length != 4 || p[0] != "BOX" || !float.TryParse(p[1], System.Globalization.NumberStyles.Float, Master.SysCulture, out w)
			|| !float.TryParse(p[2], System.Globalization.NumberStyles.Float, Master.SysCulture, out d) || !float.TryParse(p[3], System.Globalization.NumberStyles.Float, Master.SysCulture, out h))
			return null;
		return new RAirportDesignerBuilding { width = w, depth = d, height = h };
	}

	public void Build(GameObject building)
	{
		GameObject box = new GameObject("box");
		box.transform.parent = building.transform;
		// Raised by half its height so its base sits on the parent's origin; a 10 m building is
		// centred at 5 m.
		box.transform.localPosition = Vector3.up * (height / 2f);
		box.transform.localEulerAngles = Vector3.zero;
		box.transform.localScale = new Vector3(width, height, depth);
		box.AddComponent<MeshFilter>();
		box.AddComponent<MeshRenderer>();
	}

	public void addCollider(GameObject building)
	{
		BoxCollider c = building.AddComponent<BoxCollider>();
		c.size = new Vector3(width, height, depth);
		// The collider is centred the same way as the box, so the two cover the same space.
		c.center = Vector3.up * (height / 2f);
	}
}
