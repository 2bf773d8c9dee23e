/*
 * Builds one GameObject whose mesh has a quad for each halo definition. All four vertices of a
 * quad sit at the halo's center, and the corner offsets, scaled by the halo size, travel in the
 * second UV channel instead. Each call reallocates and refills the public arrays. minY and maxY
 * track the vertical reach of those offsets so the mesh bounds can be corrected, because bounds
 * taken from the collapsed vertices alone would be flat.
 */
using UnityEngine;

public partial class CyvavanHaloGenerator
{
	public GameObject CreateHaloGameObject(CyvavanHaloGenerator.CyvavanHaloDef[] halos, Material material)
	{
		Vector2 uvBottomRight = new Vector2(1f, 0f);
		Vector2 uvBottomLeft = new Vector2(0f, 0f);
		Vector2 uvTopLeft = new Vector2(0f, 1f);
		Vector2 uvTopRight = new Vector2(1f, 1f);
		float scale = 1f;
		// Unit corners span -1..1, so a halo of size s reaches s units from its center on each
		// axis.
		Vector3 cornerBottomLeft = new Vector3(-1f, -1f, 0f) * scale;
		Vector3 cornerBottomRight = new Vector3(1f, -1f, 0f) * scale;
		Vector3 cornerTopRight = new Vector3(1f, 1f, 0f) * scale;
		Vector3 cornerTopLeft = new Vector3(-1f, 1f, 0f) * scale;
		this.verts = new Vector3[halos.Length * 4];
		this.uvs = new Vector2[halos.Length * 4];
		this.uvs2 = new Vector2[halos.Length * 4];
		this.colors = new Color[halos.Length * 4];
		this.indices = new int[halos.Length * 6];
		this.minY = float.PositiveInfinity;
		this.maxY = float.NegativeInfinity;
		for (int i = 0; i < halos.Length; i++)
		{
			CyvavanHaloGenerator.CyvavanHaloDef halo = halos[i];
			int vertexIndex = i * 4;
			float haloSize = halo.size;
			Vector3 position = halo.position;
			// Offsets go into uv2 rather than the vertices; for example, size 2 gives a
			// bottom-left offset of (-2,-2).
			this.uvs2[vertexIndex] = cornerBottomLeft * haloSize;
			this.uvs2[vertexIndex + 1] = cornerBottomRight * haloSize;
			this.uvs2[vertexIndex + 2] = cornerTopRight * haloSize;
			this.uvs2[vertexIndex + 3] = cornerTopLeft * haloSize;
			// For a halo at y 10 with size 2, this gives 8, and the next line gives 12.
			this.minY = Mathf.Min(position.y + this.uvs2[vertexIndex].y, this.minY);
			this.maxY = Mathf.Max(position.y + this.uvs2[vertexIndex + 2].y, this.maxY);
			// The texture U runs opposite to the corners: the bottom-left corner samples (1,0).
			this.uvs[vertexIndex] = uvBottomRight;
			this.uvs[vertexIndex + 1] = uvBottomLeft;
			this.uvs[vertexIndex + 2] = uvTopLeft;
			this.uvs[vertexIndex + 3] = uvTopRight;
			int triangleIndex = i * 6;
			// Two triangles per quad, using corners 0-1-2 and 2-3-0, which share the diagonal.
			this.indices[triangleIndex] = vertexIndex;
			this.indices[triangleIndex + 1] = vertexIndex + 1;
			this.indices[triangleIndex + 2] = vertexIndex + 2;
			this.indices[triangleIndex + 3] = vertexIndex + 2;
			this.indices[triangleIndex + 4] = vertexIndex + 3;
			this.indices[triangleIndex + 5] = vertexIndex;
			this.verts[vertexIndex] = position;
			this.verts[vertexIndex + 1] = position;
			this.verts[vertexIndex + 2] = position;
			this.verts[vertexIndex + 3] = position;
			this.colors[vertexIndex] = halo.color;
			this.colors[vertexIndex + 1] = halo.color;
			this.colors[vertexIndex + 2] = halo.color;
			this.colors[vertexIndex + 3] = halo.color;
		}
		GameObject gameObject = new GameObject("CyvavanHalo");
		MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
		meshFilter.sharedMesh = new Mesh();
		meshFilter.sharedMesh.vertices = this.verts;
		meshFilter.sharedMesh.normals = this.normals;
		meshFilter.sharedMesh.uv = this.uvs;
		meshFilter.sharedMesh.uv2 = this.uvs2;
		meshFilter.sharedMesh.colors = this.colors;
		meshFilter.sharedMesh.triangles = this.indices;
		// Only the height is replaced, with the span from the lowest offset bottom to the highest
		// offset top; the center and the other axes keep the values computed from the collapsed
		// vertices.
		Bounds bounds = meshFilter.sharedMesh.bounds;
		Vector3 size = bounds.size;
		size.y = this.maxY - this.minY;
		bounds.size = size;
		meshFilter.sharedMesh.bounds = bounds;
		// Passing true frees the CPU-side copy, so the mesh is no longer readable afterwards.
		meshFilter.sharedMesh.UploadMeshData(true);
		MeshRenderer meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
		meshRenderer.sharedMaterial = material;
		meshRenderer.receiveShadows = false;
		meshRenderer.useLightProbes = false;
		meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		return gameObject;
	}

	public CyvavanHaloGenerator()
	{
	}

	public Vector3[] verts;

	public Vector3[] normals;

	public Vector2[] uvs;

	public Vector2[] uvs2;

	public Color[] colors;

	public int[] indices;

	/// <summary>
	/// Opposite infinities let the first halo's Min and Max always replace them.
	/// </summary>
	public float minY = float.PositiveInfinity;

	public float maxY = float.NegativeInfinity;

	public partial class CyvavanHaloDef
	{
		public CyvavanHaloDef(Vector3 pos, float _size, Color _color)
		{
			this.position = pos;
			this.size = _size;
			this.color = _color;
		}

		public Vector3 position;

		public float size;

		public Color color;
	}
}
