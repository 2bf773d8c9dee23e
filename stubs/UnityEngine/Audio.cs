// Stand-ins for UnityEngine's audio holders: a source plays a blank clip for the clip's length (the engine cannot be had here).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
        public int samples { get; set; }
        public int channels { get; set; } = 1;
        public int frequency { get; set; } = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, playOnAwake = true;
        public int priority = 128;
        bool playing, paused;
        float startedAt;

        void Awake() { if (playOnAwake && clip != null) Play(); }

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (!loop && clip != null && clip.length > 0f && Time.time - startedAt >= clip.length / Mathf.Max(Mathf.Abs(pitch), 0.01f)) playing = false;
                return playing;
            }
        }
        public float time { get { return playing ? Time.time - startedAt : 0f; } set { startedAt = Time.time - value; } }
        public void Play() { playing = true; paused = false; startedAt = Time.time; }
        /// <summary>
        /// The delay is ignored and play starts at once, whereas Unity first waits the given number
        /// of samples at 44.1 kHz.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        /// <summary>
        /// PlayOneShot and PlayClipAtPoint make no sound and change no state here, while Unity
        /// plays the clip once, on this source or at the point.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { paused = true; }
        public void UnPause() { paused = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
