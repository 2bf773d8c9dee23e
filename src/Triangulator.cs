using System.Collections.Generic;
using UnityEngine;

// Ear clipping of one simple planar polygon; the triangles face the given normal (Unity's front face).
public class Triangulator
{
	List<Vector3> points = new List<Vector3>();
	Vector3 normal = Vector3.up;

	public void initTriangulator(List<Vector3> pts, Vector3 normal)
	{
		points = new List<Vector3>(pts);
		this.normal = normal;
	}

	// Indices into the points, plus offset.
	public int[] Triangulate(int offset)
	{
		List<int> result = new List<int>();
		int n = points.Count;
		if (n < 3)
			return result.ToArray();
		List<int> v = new List<int>();
		for (int i = 0; i < n; i++) v.Add(i);
		// Newell's area vector: the loop must turn the same way as the normal for its ears to be convex.
		Vector3 area = Vector3.zero;
		for (int i = 0; i < n; i++) area += Vector3.Cross(points[i], points[(i + 1) % n]);
		if (Vector3.Dot(area, normal) < 0) v.Reverse();

		int guard = 2 * v.Count;
		for (int i = 0; v.Count > 2 && guard > 0; )
		{
			int a = v[(i + v.Count - 1) % v.Count], b = v[i % v.Count], c = v[(i + 1) % v.Count];
			if (isEar(a, b, c, v) || guard == 1)
			{
				result.Add(a + offset); result.Add(b + offset); result.Add(c + offset);
				v.RemoveAt(i % v.Count);
				guard = 2 * v.Count;
			}
			else
			{
				i = (i + 1) % v.Count;
				guard--;
			}
		}
		return result.ToArray();
	}

	bool isEar(int a, int b, int c, List<int> v)
	{
		Vector3 pa = points[a], pb = points[b], pc = points[c];
		if (Vector3.Dot(Vector3.Cross(pb - pa, pc - pa), normal) <= 0f)
			return false;
		foreach (int k in v)
		{
			if (k == a || k == b || k == c) continue;
			Vector3 p = points[k];
			if (p == pa || p == pb || p == pc) continue;
			if (Vector3.Dot(Vector3.Cross(pb - pa, p - pa), normal) >= 0f && Vector3.Dot(Vector3.Cross(pc - pb, p - pb), normal) >= 0f && Vector3.Dot(Vector3.Cross(pa - pc, p - pc), normal) >= 0f)
				return false;
		}
		return true;
	}
}
