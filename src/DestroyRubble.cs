/*
 * After time seconds, stops every listed emitter from emitting, then destroys the object maxTime
 * seconds later, letting live particles fade.
 */
using System.Collections;
using UnityEngine;

public class DestroyRubble : MonoBehaviour
{
	public ParticleEmitter[] particleEmitters;
	public float time = 0f;
	public float maxTime = 3f;

	private IEnumerator Start()
	{
		yield return new WaitForSeconds(time);
		for (int i = 0; i < particleEmitters.Length; i++)
		{
			particleEmitters[i].emit = false;
		}
		yield return new WaitForSeconds(maxTime);
		Destroy(gameObject);
	}
}
