/*
 * Pools the direct children present at Awake: PoolInstantiate reactivates the first inactive one
 * at a given pose, and PoolDestroy deactivates a pooled object for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool : MonoBehaviour 
{
	private List<GameObject> list = new List<GameObject>();

	
	private void Awake()
	{
		foreach(Transform t in transform)
			list.Add(t.gameObject);
	}
	
	
	public bool PoolDestroy(GameObject go)
	{
		if (list.Contains(go))
		{
			go.SetActive(false);
			return true;
		}

		// Objects outside the pool are left as they are, and false tells the caller so.
		return false;
	}
	
	public GameObject PoolInstantiate(Vector3 position, Quaternion rotation)
	{
		foreach (GameObject go in list)
		{
			if (go != null && go.activeSelf == false)
			{
				go.SetActive(true);
				go.transform.position = position;
				go.transform.rotation = rotation;
				return go;
			}
		}
			
		// Returns null when every pooled object is active or destroyed; the pool never grows.
		return null;
	}
}
