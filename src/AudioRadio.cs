using System.Collections.Generic;
using UnityEngine;

// Radio messages: clips from Resources "Radio/<name>", played one after the other when the radio is on.
public class AudioRadio : MonoBehaviour
{
	private readonly Queue<string> messages = new Queue<string>();

	public void AddAudioMessage(string clip)
	{
		if (Master.AudioRadioEnabled)
			messages.Enqueue(clip);
	}

	void Update()
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source == null || source.isPlaying || messages.Count == 0)
			return;
		AudioClip clip = Resources.Load("Radio/" + messages.Dequeue()) as AudioClip;
		if (clip == null)
			return;
		source.clip = clip;
		source.Play();
	}
}
