/*
 * Serializable record of one tree's material, world position and rotation, plus its next execution
 * time and spawned GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public partial class RTreeData
{
	public RTreeData(Material material, Vector3 worldPosition, Vector3 eulerAngles)
	{
		this.Material = material;
		this.WorldPosition = worldPosition;
		this.EulerAngles = eulerAngles;
	}

	public Material Material;

	public Vector3 WorldPosition;

	public Vector3 EulerAngles;

	public float NextExecutionTime;

	public GameObject TreeGo;
}
