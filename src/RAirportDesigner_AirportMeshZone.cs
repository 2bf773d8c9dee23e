using System.Collections.Generic;
using UnityEngine;

// A textured rectangle on the airport ground. Runway zones are placed from a pivot of the runway
// (corner or middle of one end); from the Top pivots x and y run backwards, so both ends mirror.
public class RAirportDesigner_AirportMeshZone
{
	public enum PivotEnum { Bottom, BottomLeft, BottomRight, Top, TopLeft, TopRight }
	public enum TextureZone { Taxi, RunwayNumber, RunwayTouchZone1, RunwayTouchZone2, RunwayTouchZone3, RunwayAimpoint, RunwayThreshold, Runway }

	// Corners: origin, +width, +width+height, +height.
	public List<Vector3> vertexs = new List<Vector3>();
	Vector2 uvStart, uvEnd;

	public Vector2 groundFrom, groundTo;
	public float baseGroundsOffset_Y_top;
	public bool allLow = true;
	public int subMeshGroundId;
	public MeshRenderer mr;

	public RAirportDesigner_AirportMeshZone(RAirportDesignerRunway runway, PivotEnum pivot, float x, float y, float w, float h, TextureZone zone, int textureIndex)
		: this(runway, pivot, x, y, w, h, zone, textureIndex, 1f) { }

	public RAirportDesigner_AirportMeshZone(RAirportDesignerRunway runway, PivotEnum pivot, float x, float y, float w, float h, TextureZone zone, int textureIndex, float uvRepeat)
	{
		float hw = runway.NormalizedWidth / 2f, hl = runway.lenght / 2f;
		bool top = pivot >= PivotEnum.Top;
		float ox = pivot == PivotEnum.BottomLeft || pivot == PivotEnum.TopLeft ? -hw : pivot == PivotEnum.BottomRight || pivot == PivotEnum.TopRight ? hw : 0f;
		Vector2 origin = new Vector2(ox, top ? hl : -hl);
		float dir = top ? -1f : 1f;
		Quaternion rot = Quaternion.Euler(0f, runway.orientation, 0f);
		Vector3 centre = new Vector3(runway.offset.x, 0f, runway.offset.y);
		foreach (Vector2 c in new Vector2[] { new Vector2(x, y), new Vector2(x + w, y), new Vector2(x + w, y + h), new Vector2(x, y + h) })
			vertexs.Add(centre + rot * new Vector3(origin.x + dir * c.x, 0f, origin.y + dir * c.y));
		if (zone == TextureZone.Taxi)
			uvStart = uvEnd = uvPointForColorIndex(textureIndex);
		else
		{
			uvStart = new Vector2(textureIndex / 16f, (int)zone / 8f);
			uvEnd = new Vector2((textureIndex + 1) / 16f, ((int)zone + uvRepeat) / 8f);
		}
	}

	// A strip of the given width from a to b, in one solid colour.
	public RAirportDesigner_AirportMeshZone(Vector3 a, Vector3 b, float width, int colorIndex)
	{
		Vector3 d = b - a; d.y = 0f;
		Vector3 side = Vector3.Cross(Vector3.up, d.normalized) * (width / 2f);
		vertexs.AddRange(new Vector3[] { a - side, a + side, b + side, b - side });
		groundFrom = new Vector2(a.x, a.z);
		groundTo = new Vector2(b.x, b.z);
		uvStart = uvEnd = uvPointForColorIndex(colorIndex);
	}

	// Centre of colour cell index (-1 = plain asphalt) of the 22-cell palette along the bottom of the atlas.
	public static Vector2 uvPointForColorIndex(int index)
	{
		return new Vector2((index + 1.5f) / 22f, 1f / 16f);
	}

	public void SetTextureCoord(Vector2 start, Vector2 end)
	{
		uvStart = start;
		uvEnd = end;
	}

	// Adds the part not covered by clip and returns clip grown by this zone.
	public ClipPaths AddToMesh(MeshHelper meshHelper, ClipPaths clip)
	{
		ClipPaths zone = new ClipPaths(vertexs);
		ClipPaths visible = clip == null || clip.Count == 0 ? zone : zone - clip;
		Vector3 o = vertexs[0], ax = vertexs[1] - o, ay = vertexs[3] - o;
		foreach (List<ClipperLib.IntPoint> path in visible)
		{
			List<Vector3> pts = new ClipPath(path).ToVector3List();
			if (pts.Count < 3) continue;
			Vector2[] uvs = new Vector2[pts.Count];
			for (int i = 0; i < pts.Count; i++)
			{
				float s = ax.sqrMagnitude > 0f ? Vector3.Dot(pts[i] - o, ax) / ax.sqrMagnitude : 0f;
				float t = ay.sqrMagnitude > 0f ? Vector3.Dot(pts[i] - o, ay) / ay.sqrMagnitude : 0f;
				uvs[i] = new Vector2(Mathf.Lerp(uvStart.x, uvEnd.x, s), Mathf.Lerp(uvStart.y, uvEnd.y, t));
			}
			meshHelper.FastAddTriangles(pts, uvs);
		}
		return clip == null ? zone : clip + zone;
	}
}
