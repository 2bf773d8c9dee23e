using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class CyvavanWater1 : MonoBehaviour
{
	// Private Fields
	private Material mat;
	private Vector4 waveSpeed;
	private float waveScale;
	private Vector4 offset4;
	
	void Start()
	{
		mat = GetComponent<Renderer>().sharedMaterial;
		waveSpeed = mat.GetVector("WaveSpeed");
		waveScale = mat.GetFloat("_WaveScale");
	}

	Vector3 lastPosition = Vector3.zero;

	void FixedUpdate()
	{
		if (!Master.Replay)
		{
            Vector3 velocity = (Level.ActiveLevel.ActiveAircraft.transform.position - lastPosition) / Time.deltaTime;
            lastPosition = Level.ActiveLevel.ActiveAircraft.transform.position;

			float velocityZ = 100f;
			velocityZ = Vector3.Project(velocity, Vector3.back).magnitude;
            float velocityX = 0f;
            velocityX = Vector3.Project(velocity, Vector3.right).magnitude;

            Vector3 crossZ = Vector3.Cross(velocity, Vector3.back);
            Vector3 crossX = Vector3.Cross(velocity, Vector3.right);
			if (crossX.y < 0)
			{
				velocityZ = -velocityZ;
			}
			if (crossZ.y < 0)
			{
				velocityX = -velocityX;
			}

            // Time since last frame
            float timeMovement = Time.deltaTime / 500f;

            // Wave Movement
            offset4 += this.waveSpeed * timeMovement;
			
			// Aircraft Movement
			offset4 += new Vector4(velocityX, velocityZ, velocityX, velocityZ) * timeMovement;
			
			// Transformed Vector4
			Vector4 transfVector = new Vector4(Mathf.Repeat(offset4.x, 1), Mathf.Repeat(offset4.y, 1), Mathf.Repeat(offset4.z, 1), Mathf.Repeat(offset4.w, 1));
            mat.SetVector("_WaveOffset", transfVector);
			
			// Offset Water Surface Texture
			mat.SetTextureOffset("_WaterMap", new Vector2(-0.2f - Level.ActiveLevel.ActiveAircraft.transform.position.x / 60000f * 1.4f, -0.2f - Level.ActiveLevel.ActiveAircraft.transform.position.z / 60000f * 1.4f));

			// Set Matrix
			// Wave A
			Vector3 v2Scale = new Vector3(1.0f / waveScale, 1.0f / waveScale, 1.0f);
            Matrix4x4 waveMatrix = Matrix4x4.TRS(new Vector3(transfVector.x, transfVector.y, 0), Quaternion.identity, v2Scale);
            mat.SetMatrix("_WaveMatrix", waveMatrix);
			// Wave B
            waveMatrix = Matrix4x4.TRS(new Vector3(transfVector.z, transfVector.w, 0), Quaternion.identity, v2Scale*0.45f);
            mat.SetMatrix("_WaveMatrix2", waveMatrix);
		}
	}
}
