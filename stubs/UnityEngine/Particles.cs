// Stand-ins for UnityEngine's particle holders: they keep their settings and emit nothing visible (the engine cannot be had here).
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true, enabled = true, useWorldSpace = true;
        public float minEmission, maxEmission, maxSize;
        public int particleCount { get; private set; }
        public void Emit() { particleCount++; }
        public void Emit(int count) { particleCount += count; }
        public void ClearParticles() { particleCount = 0; }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            internal ParticleSystem owner;
            public bool enabled { get { return owner.enableEmission; } set { owner.enableEmission = value; } }
        }
        public struct MainModule
        {
            internal ParticleSystem owner;
            public Color startColor { get { return owner.startColor; } set { owner.startColor = value; } }
            public bool loop { get { return owner.loop; } set { owner.loop = value; } }
        }
        public bool enableEmission = true, loop = true, playOnAwake = true;
        public Color startColor = Color.white;
        public float startSize = 1f, startSpeed = 5f, duration = 5f;
        bool playing, paused;
        public int particleCount { get; private set; }
        void Awake() { if (playOnAwake) playing = true; }
        public EmissionModule emission { get { return new EmissionModule { owner = this }; } }
        public MainModule main { get { return new MainModule { owner = this }; } }
        public bool isPlaying { get { return playing && !paused; } }
        public void Play() { Play(true); }
        public void Play(bool withChildren) { playing = true; paused = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.Play(false); }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p != this) p.Stop(false); }
        public void Pause() { Pause(true); }
        /// <summary>
        /// Pause and Clear ignore withChildren and act on this system alone, while Unity's also
        /// reach the child systems when it is true.
        /// </summary>
        public void Pause(bool withChildren) { paused = true; }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren) { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
    }
}
