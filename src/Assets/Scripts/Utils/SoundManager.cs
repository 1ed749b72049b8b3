/*
 * Keeps one persistent object with three audio sources (looping music, voice and a shared effects
 * source) plus a growing pool of extra effect channels. The mute properties store the choice in
 * the player's settings and apply it to the sources at once. Each play call reads the setting
 * again, so a channel made later starts with the current setting. The effects mute also covers
 * voice and every channel.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music, sound effects and tutorial voices. The mute toggles are the player's settings.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance;

    private AudioSource _music;
    private AudioSource _voice;
    private AudioSource _sfx;
    private List<AudioSource> _channels;

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject("SoundManager");
                // DontDestroyOnLoad keeps the sources, and any music playing on them, alive across
                // scene loads.
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<SoundManager>();
            }

            return _instance;
        }
    }

    private void Awake()
    {
        _music = CreateSource();
        _music.loop = true;
        _voice = CreateSource();
        _sfx = CreateSource();
        _channels = new List<AudioSource>();
    }

    private AudioSource CreateSource()
    {
        var source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;
        return source;
    }

    #region Settings

    public bool MuteMusic
    {
        get { return !Alpha.Player.RealPlayer.MusicEnabled; }
        set
        {
            Alpha.Player.RealPlayer.MusicEnabled = !value;
            _music.mute = value;
        }
    }

    public bool MuteSfx
    {
        get { return !Alpha.Player.RealPlayer.SfxEnabled; }
        set
        {
            Alpha.Player.RealPlayer.SfxEnabled = !value;
            _sfx.mute = value;
            _voice.mute = value;
            foreach (var channel in _channels)
                channel.mute = value;
        }
    }

    #endregion

    public AudioClip GetClip(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    #region Sfx

    public void PlaySfx(string path, bool separate = false)
    {
        PlaySfx(GetClip(path), separate);
    }

    /// <summary>
    /// Plays a sound effect. Short sounds share one source and cut each other;
    /// a separate sound gets a source of its own, so the next sound doesn't cut it.
    /// </summary>
    public void PlaySfx(AudioClip clip, bool separate = false)
    {
        if (clip == null)
            return;

        // Without separate, the shared source is restarted, which cuts whatever it was playing.
        AudioSource source = _sfx;
        if (separate)
        {
            // An idle channel is reused, and a new one is added only when all are busy. Channels
            // are never removed, so the pool grows to the most separate sounds ever playing at
            // once.
            source = _channels.Find(c => !c.isPlaying);
            if (source == null)
            {
                source = CreateSource();
                _channels.Add(source);
            }
        }

        source.mute = MuteSfx;
        source.clip = clip;
        source.Play();
    }

    #endregion

    #region Music

    public bool IsMusicPlaying
    {
        get { return _music.isPlaying; }
    }

    public void PlayMusic(string path)
    {
        _music.clip = GetClip(path);
        _music.mute = MuteMusic;
        _music.Play();
    }

    public void StopMusic()
    {
        _music.Stop();
    }

    #endregion

    #region Voice

    public void PlayVoice(AudioClip clip, float volume)
    {
        _voice.mute = MuteSfx;
        _voice.clip = clip;
        // The volume stays on the voice source until the next PlayVoice sets it.
        _voice.volume = volume;
        _voice.Play();
    }

    public void StopVoice()
    {
        _voice.Stop();
    }

    #endregion
}
