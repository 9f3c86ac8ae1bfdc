/*
 * Holds a set of sound clips and hands out one at random, or null when the set is empty; Clone
 * wraps the same clip array in a new AudioMix.
 */
using UnityEngine;

[System.Serializable]
public class AudioMix
{
    public AudioClip[] shotAudio = new AudioClip[1];

    public AudioMix()
    {
        shotAudio = new AudioClip[0];
    }

    public AudioMix(AudioClip[] shotAudio)
    {
        this.shotAudio = shotAudio;
    }

    public int Length
    {
        get
        {
            return shotAudio.Length;
        }
    }

    public AudioClip GetClip()
    {
        if (shotAudio.Length == 0)
            return null;
        return shotAudio[Random.Range(0, shotAudio.Length)];
    }
    public AudioMix Clone()
    {
        return new AudioMix(shotAudio);
    }
}
