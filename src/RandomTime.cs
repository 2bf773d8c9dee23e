/*
 * Empty component; Start and Update do nothing.
 */
using UnityEngine;

public class RandomTime : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
