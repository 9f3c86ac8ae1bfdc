/*
 * Plays background music and sound effects through two AudioSources, taking each clip from an
 * AudioMix. Music restarts with a new clip from misucMix whenever it stops. The volume properties
 * keep the stored value and the source's volume in step.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public AudioSource audioMusic;

    public AudioSource audioSound;

    public AudioMix misucMix;

    public AudioMix audioRolling;


    public AudioMix open;
    public AudioMix tap;
    public AudioMix close;
    public AudioMix alarm;
    public AudioMix breakItem;

    public float _sound;
    public float _music;

    public float soundVolume {
        set {
            _sound = value;
            audioSound.volume = _sound;
        }
        get {
            return _sound;
        }
    }

    public float musicVolume {
        set {
            _music = value;
            audioMusic.volume = _music;
        }
        get {
            return _music;
        }
    }

    void Awake() {
        // Removes the "(Clone)" suffix so an instantiated copy carries the prefab's own name.
        name = name.Replace("(Clone)", string.Empty);
    }

    public void Start () {
	    audioMusic.clip = misucMix.GetClip();
        audioMusic.Play();
	}

	public void Update () {
	    // Any track that finishes, including one started by SetMusic with another mix, is followed
	    // by a clip from misucMix.
	    if (!audioMusic.isPlaying)
        {
            audioMusic.clip = misucMix.GetClip();
            audioMusic.Play();
        }
	}

    public void SetMusic()
    {
        audioMusic.clip = misucMix.GetClip();
        audioMusic.Play();
    }

    public void SetMusic(AudioMix misucMix)
    {
        audioMusic.clip = misucMix.GetClip();
        audioMusic.Play();
    }

    public void SetOneShotPlay(AudioSource source, AudioMix audio)
    {
        // Unity multiplies the source volume by this scale, so after soundVolume is set to 0.5 a
        // one-shot on audioSound plays at 0.25.
        source.PlayOneShot(audio.GetClip(), soundVolume);
    }

    public void PlayOneShot(AudioMix audio)
    {
        audioSound.PlayOneShot(audio.GetClip(), soundVolume);
    }

    public void AudioOpen()
    {
        audioSound.PlayOneShot(open.GetClip(), soundVolume);
    }

    public void AudioClose()
    {
        audioSound.PlayOneShot(close.GetClip(), soundVolume);
    }

    public void AudioTap()
    {
        audioSound.PlayOneShot(tap.GetClip(), soundVolume);
    }

    public void AudioAlarm()
    {
        audioSound.PlayOneShot(alarm.GetClip(), soundVolume);
    }

    public void AudioBreak()
    {
        audioSound.PlayOneShot(breakItem.GetClip(), soundVolume);
    }

    public void SetAudio(AudioSource source, AudioMix audio, bool newsound = false)
    {
        // A null mix stops the source. Otherwise a playing source is left alone unless newsound
        // forces a fresh clip at the current sound volume.
        if (audio == null)
        {
            source.Stop();
            return;
        }

        if(!source.isPlaying || newsound){
            source.clip = audio.GetClip();
            source.volume = _sound;
            source.Play();
        }
    }
}
