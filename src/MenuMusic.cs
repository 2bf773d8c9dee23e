using System.Collections;
using UnityEngine;

// Music player on the object "MenuMusic" (Master.SetMusicVolume finds it by name); kept across
// scenes, a later copy removes itself.
[RequireComponent(typeof(AudioSource))]
public class MenuMusic : MonoBehaviour
{
	public static MenuMusic instance;
	public AudioClip[] Clips = new AudioClip[0];
	private AudioSource audioSource;

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		audioSource = GetComponent<AudioSource>();
		Master.SetMusicVolume();
	}

	// Loops the clip; one already playing goes on.
	public void PlayClip(int index)
	{
		PlayClips(index, index);
	}

	// Plays the clips from..to in order, looping the last one.
	public void PlayClips(int from, int to)
	{
		StopAllCoroutines();
		StartCoroutine(Play(from, to));
	}

	IEnumerator Play(int from, int to)
	{
		for (int i = from; i <= to && i < Clips.Length; i++)
		{
			if (audioSource.clip != Clips[i] || !audioSource.isPlaying)
			{
				audioSource.clip = Clips[i];
				audioSource.loop = i == to;
				audioSource.Play();
			}
			while (i < to && audioSource.isPlaying)
				yield return null;
		}
	}
}
