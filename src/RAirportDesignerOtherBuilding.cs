using UnityEngine;

// A building made from the prefab "rworld/buildings/{code}"; without one an empty child keeps its place.
public static class RAirportDesignerOtherBuilding
{
	public static void Build(GameObject building, string code)
	{
		Object prefab = Resources.Load("rworld/buildings/" + code);
		GameObject child = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		child.name = code;
		child.transform.parent = building.transform;
		child.transform.localPosition = Vector3.zero;
		child.transform.localEulerAngles = Vector3.zero;
	}
}
