/*
 * Plays a random clip loaded from the Resources paths in ClipResources; Play must run before
 * PlayClip, because Play is what fetches the AudioSource.
 */
using UnityEngine;

public class RandomMusic : MonoBehaviour
{
    public string[] ClipResources;
    private int index = 0;
    private AudioSource audioSource;
    public void PlayClip(int _index)
    {
        index = _index;
        audioSource.clip = (Resources.Load(ClipResources[index]) as AudioClip);
        audioSource.Play();
    }
    public void Play()
    {
        audioSource = transform.GetComponent<AudioSource>();

        if (ClipResources.Length > 0)
            PlayClip(UnityEngine.Random.Range(0, ClipResources.Length));
    }
}
