using System;
using System.Collections.Generic;
using UnityEngine;

// A taxiway of the designer: Free = an asphalt area outlined by path; Join = a strip along path
// (or from startPoint to endPoint); JoinZoned = a strip that links two ground zones.
[Serializable]
public class RAirportDesignerTaxi
{
	public enum RAirportDesignerTaxiTypeEnum { Free, Join, JoinZoned }

	public RAirportDesignerTaxiTypeEnum taxiType;
	public List<Vector3> path = new List<Vector3>();
	public int colorIndex;
	public Vector2 startPoint;
	public Vector2 endPoint;
	public float NormalizedWidth = 20f;

	// One strip per run of the line; a bend of no more than 180 - maxAngle degrees keeps the run going.
	// widthOffset is added on each side.
	public List<RAirportDesigner_AirportMeshZone> GetPaths(float maxAngle, float widthOffset)
	{
		List<Vector3> line = path.Count > 1 ? path : new List<Vector3> { new Vector3(startPoint.x, 0, startPoint.y), new Vector3(endPoint.x, 0, endPoint.y) };
		List<RAirportDesigner_AirportMeshZone> zones = new List<RAirportDesigner_AirportMeshZone>();
		float width = NormalizedWidth + widthOffset * 2f;
		int start = 0;
		for (int i = 1; i < line.Count; i++)
		{
			bool last = i == line.Count - 1;
			if (last || Vector3.Angle(line[i] - line[start], line[i + 1] - line[i]) > 180f - maxAngle)
			{
				zones.Add(new RAirportDesigner_AirportMeshZone(line[start], line[i], width, colorIndex));
				start = i;
			}
		}
		return zones;
	}
}
