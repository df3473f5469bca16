/*
 * Holds a named clip and a loop flag; SetSource copies both onto an AudioSource, which Play, Stop
 * and isPlayed then use, so SetSource must be called first.
 */
using UnityEngine;

[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public bool loop;

    private AudioSource source;

    public void SetSource(AudioSource _source)
    {
        source = _source;
        source.clip = clip;
        source.loop = loop;
    }

    public void Play()
    {
        source.Play();
    }

    public void Stop()
    {
        source.Stop();
    }

    public bool isPlayed()
    {
        return source.isPlaying;
    }
}
