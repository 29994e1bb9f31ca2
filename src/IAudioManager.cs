/*
 * The audio surface: volume and on/off settings for sound and music, and calls to play, stop or
 * pause them by string key or by AudioClip, some with a callback when done.
 */
using System;
using UnityEngine;

public interface IAudioManager
{
    float SoundVolume { get; set; }

    float MusicVolume { get; set; }

    bool SoundOff { get; set; }

    bool MusicOff { get; set; }

    void PlaySound(string key);

    void PlaySound(string key, Action onSuccess);

    void PlaySound(AudioClip audioClip);

    void PlaySound(AudioClip audioClip, Action onSuccess);

    void PlaySound(AudioClip audioClip, float volume, bool loop);

    void PlaySound(AudioClip audioClip, float volume, bool loop, float duckValue, Action onSuccess = null);

    void StopSound(string key);

    void StopSound(AudioClip audioClip);

    void PlayMusic(string key);

    void PlayMusic(AudioClip audioClip);

    void PlayMusic(AudioClip audioClip, float volume, bool loop);

    void StopMusic();

    void PauseMusic();

    void UnPauseMusic();
}
