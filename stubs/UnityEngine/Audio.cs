// Stand-in for the Unity engine: silent audio (sources keep time, clips have a length, mixers hold values).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples, channels = 1, frequency = 44100;
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake = true;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }
        bool paused;

        // Host: the clip last given to PlayOneShot.
        public AudioClip lastOneShot;

        void OnEnable() { if (playOnAwake && clip != null) Play(); }

        public void Play() { time = 0f; paused = false; isPlaying = clip != null; }
        public void Stop() { isPlaying = false; paused = false; time = 0f; }
        public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
        public void UnPause() { if (paused) { paused = false; isPlaying = true; } }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { lastOneShot = clip; }

        internal override void EngineUpdate()
        {
            if (!isPlaying) return;
            time += Engine.Step * pitch;
            if (clip == null || time < clip.length) return;
            if (loop) time = 0f;
            else Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup;
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
    }
}
