using System.Collections.Generic;
using UnityEngine;

// Lines as flat quads in the object's x-y plane, facing -z, in the MeshFilter of the same object.
[RequireComponent(typeof(MeshFilter))]
public class RLineRender : MonoBehaviour
{
	List<Vector3> vertices = new List<Vector3>();
	List<Vector2> uvs = new List<Vector2>();
	List<int> triangles = new List<int>();

	public void Clear()
	{
		vertices.Clear();
		uvs.Clear();
		triangles.Clear();
	}

	// connectToPrevious starts the quad from the end of the previous line, so a route has no gaps.
	public void AddLine(Vector3 a, Vector3 b, float width, bool connectToPrevious)
	{
		Vector3 d = b - a;
		Vector3 side = new Vector3(-d.y, d.x, 0f).normalized * (width / 2f);
		if (!connectToPrevious || vertices.Count < 2)
		{
			vertices.Add(a + side); vertices.Add(a - side);
			uvs.Add(new Vector2(0, 1)); uvs.Add(new Vector2(0, 0));
		}
		int s = vertices.Count - 2;
		vertices.Add(b + side); vertices.Add(b - side);
		uvs.Add(new Vector2(1, 1)); uvs.Add(new Vector2(1, 0));
		triangles.AddRange(new int[] { s, s + 2, s + 3, s, s + 3, s + 1 });
	}

	public void BuildMesh()
	{
		MeshFilter filter = GetComponent<MeshFilter>();
		if (filter == null)
			filter = gameObject.AddComponent<MeshFilter>();
		filter.sharedMesh = MeshHelper.SetTriangles(filter.sharedMesh ?? new Mesh(), vertices, triangles.ToArray(), uvs);
	}
}
