/*
 * Plays music on a looping AudioSource and effects as one-shots on a second source, both added in
 * Awake. The on/off switches are PlayerPrefs ints that default to on, and clips load from
 * Resources by name once and stay cached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rooster
{
/// <summary>
/// Music (one looping track) and sound effects, each switched on or off in PlayerPrefs.
/// </summary>
public class SoundManager : SingletonGame<SoundManager>
{
    AudioSource music, sound;
    readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    void Awake()
    {
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        sound = gameObject.AddComponent<AudioSource>();
    }

    public bool IsMusicOn { get { return PlayerPrefs.GetInt("music_on", 1) == 1; } }
    public bool IsSoundOn { get { return PlayerPrefs.GetInt("sound_on", 1) == 1; } }

    /// <summary>
    /// Switching music back on does not start it; the next PlayMusic call does.
    /// </summary>
    public void MusicOn() { PlayerPrefs.SetInt("music_on", 1); }
    public void SoundOn() { PlayerPrefs.SetInt("sound_on", 1); }
    public void SoundOff() { PlayerPrefs.SetInt("sound_on", 0); }

    public void MusicOff()
    {
        PlayerPrefs.SetInt("music_on", 0);
        music.Stop();
    }

    public void PlayMusic(string name)
    {
        // Returns when music is off, or when the same clip is already playing, so repeated calls
        // for one track do not restart it.
        if (!IsMusicOn || (music.isPlaying && music.clip.name == name)) return;
        music.clip = Clip(name);
        music.Play();
    }

    public void StopAllMusic()
    {
        music.Stop();
    }

    public void PlaySound(string name, float volume = 1f)
    {
        if (IsSoundOn) sound.PlayOneShot(Clip(name), volume);
    }

    AudioClip Clip(string name)
    {
        AudioClip clip;
        if (!clips.TryGetValue(name, out clip))
        {
            clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
            // A name with no resource gets an empty clip of that name, cached like a loaded one so
            // the lookup is not repeated.
            if (clip == null) clip = new AudioClip { name = name };
            clips[name] = clip;
        }
        return clip;
    }
}
}
