/*
 * Each frame, sets this renderer's main texture tiling from screen height and the reference
 * camera's orthographic size.
 */
using UnityEngine;

public class MaterialTilingAutoScale : MonoBehaviour
{

	public Camera RefCamera;
	public int Height = 8;
	public float ScaleX=1f;
	public float ScaleY=1f;
	void Update ()
	{
		// Rounds down to whole repeats: for example, 720 pixels / 8 / size 5 gives 18.
		int ts = Mathf.FloorToInt (Screen.height / (float)Height / RefCamera.orthographicSize);
		GetComponent<Renderer> ().material.SetTextureScale ("_MainTex", new Vector2 (ts * ScaleX, ts * ScaleY));
	}
}
