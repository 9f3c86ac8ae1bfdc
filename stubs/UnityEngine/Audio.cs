// Stand-in for the Unity engine: silent audio (a source keeps time while its clip plays; clips have a length).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, frequency = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }
        // Host: the clip last given to PlayOneShot.
        public AudioClip lastOneShot;
        // Host: told of every clip a source starts (Play) or plays once (PlayOneShot), so a run can show what is heard.
        public static System.Action<AudioSource, AudioClip> played;
        public float time;
        bool started;

        public void Play() { time = 0f; isPlaying = clip != null; if (isPlaying) played?.Invoke(this, clip); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; if (clip != null) played?.Invoke(this, clip); }

        // Before the frame's Update: a clip started during a frame plays at least until the next one.
        internal override void EngineFixedUpdate()
        {
            if (!started) { started = true; if (playOnAwake) Play(); }
            if (!isPlaying || clip != null && (time += Engine.Step) < clip.length) return;
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    // Kept for the namespace a script names.
    public class AudioMixer : Object { }
}
