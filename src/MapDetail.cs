using UnityEngine;

// Detail layer of the world map (its children): shown only while the map stands still.
public class MapDetail : MonoBehaviour
{
	public void isMapMoving(bool moving)
	{
		foreach (Transform child in transform)
			child.gameObject.SetActive(!moving);
	}
}
