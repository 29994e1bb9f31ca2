/*
 * Plays sound effects and music through Unity audio sources routed into mixer groups, and keeps
 * volume and mute settings in PlayerPrefs. Awake builds ten effect sources and one music source on
 * this object, and Start then applies the stored settings to the mixer and sources. String-keyed
 * calls find clips by linear search of SoundList or MusicList. Clip calls use the first idle
 * effect source and drop the sound when all ten are busy. Volume values drive mixer parameters in
 * decibels through AudioUtil, while the off flags set each source's own volume to 0 or 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour, IAudioManager
{
	/// <summary>
	/// These are PlayerPrefs keys, so renaming one loses the value players already saved under the
	/// old name.
	/// </summary>
	private const string SoundVolumeKey = "SoundVolumeKey";
	private const string MusicVolumeKey = "MusicVolumeKey";
	private const string SoundOffKey = "SoundOffKey";
	private const string MusicOffKey = "MusicOffKey";
	
	/// <summary>
	/// Set by the first AudioManager to wake; later instances leave it unchanged but still build
	/// their own sources.
	/// </summary>
	private static IAudioManager instance;

	public static IAudioManager Instance {
		get { return instance; }
	}

	public AudioMixer mixer;

	public AudioMixerGroup soundMixerGroup;
	public AudioMixerGroup musicMixerGroup;
	public AudioMixerGroup duckSoundMixerGroup;

	private AudioSource[] soundAudioSources;
	private AudioSource musicAudioSource;

	/// <summary>
	/// Defaults to full volume until a value is stored; the setter clamps to 0-1 before saving and
	/// applying it to the mixer.
	/// </summary>
	public float SoundVolume {
		get {
			if (PlayerPrefs.HasKey (SoundVolumeKey)) {
				return PlayerPrefs.GetFloat (SoundVolumeKey);
			} else {
				return 1;
			}
		}
		set {
			PlayerPrefs.SetFloat (SoundVolumeKey, Mathf.Clamp01 (value));
			UpdateSoundVolume ();
		}
	}

	public float MusicVolume {
		get {
			if (PlayerPrefs.HasKey (MusicVolumeKey)) {
				return PlayerPrefs.GetFloat (MusicVolumeKey);
			} else {
				return 1;
			}
		}
		set {
			PlayerPrefs.SetFloat (MusicVolumeKey, Mathf.Clamp01 (value));
			UpdateMusicVolume ();
		}
	}

	#region SoundList

	public List<AudioKey> SoundList = new List<AudioKey> ();

	public List<AudioKey> MusicList = new List<AudioKey> ();

	#endregion

	/// <summary>
	/// Sources must be created here, before Start's UpdateSetting and any play call, because every
	/// method below uses them without null checks.
	/// </summary>
	private void Awake ()
	{
		if (instance == null) {
			instance = this;
			// Keeps this object across scene loads, so the source pool and any playing music
			// survive.
			DontDestroyOnLoad (gameObject);
		}

		// Ten is the cap on simultaneous effects; an eleventh request finds no idle source and is
		// silently dropped.
		soundAudioSources = new AudioSource[10];
		for (int i = 0; i < soundAudioSources.Length; i++) {
			soundAudioSources [i] = AddAudioSource (soundMixerGroup);
		}

		musicAudioSource = AddAudioSource (musicMixerGroup);
	}

	private void Start ()
	{
		UpdateSetting ();
	}

	private void UpdateSetting ()
	{
		UpdateSoundVolume ();
		UpdateMusicVolume ();
		UpdateSoundOff ();
		UpdateMusicOff ();
	}

	private AudioSource AvailableSoundAudioSource ()
	{
		for (int i = 0; i < soundAudioSources.Length; i++) {
			if (!soundAudioSources [i].isPlaying) {
				return soundAudioSources [i];
			}
		}

		return null;
	}

	private AudioSource AddAudioSource (AudioMixerGroup mixerGroup)
	{
		var audioSource = gameObject.AddComponent<AudioSource> ();
		audioSource.outputAudioMixerGroup = mixerGroup;
		// Disabled so a new source stays silent until a clip is assigned and Play is called.
		audioSource.playOnAwake = false;
		return audioSource;
	}

	public void PlaySound (string key, Action onSuccess)
	{
		var audioClip = GetSound (key);
		if (audioClip != null) {
			PlaySound (audioClip, 1, false, 0, onSuccess);
		} else {
			Debug.LogError ("Sound not found: " + key);
		}
	}

	/// <summary>
	/// Linear search: with duplicate keys the first entry wins, and an unknown key yields null.
	/// </summary>
	private AudioClip GetSound (string key)
	{
		foreach (var audioKey in SoundList) {
			if (audioKey.Key == key) {
				return audioKey.AudioClip;
			}
		}
		return null;
	}

	public void PlaySound (AudioClip audioClip, Action onSuccess)
	{
		PlaySound (audioClip, 1, false, 0, onSuccess);
	}

	public void PlaySound (AudioClip audioClip, float volume, bool loop)
	{
		PlaySound (audioClip, volume, loop, 0, null);
	}

	/// <summary>
	/// Does nothing for a null clip or when no source is free, and in that case onSuccess is never
	/// called.
	/// </summary>
	public void PlaySound (AudioClip audioClip, float volume, bool loop, float duckValue, Action onSuccess = null)
	{
		if (audioClip != null) {
			AudioSource audioSource = AvailableSoundAudioSource ();
			if (audioSource != null) {
				audioSource.clip = audioClip;
				// With sound off the clip still plays at volume 0, so callbacks and StopSound
				// behave the same.
				audioSource.volume = SoundOff ? 0 : volume;
				audioSource.loop = loop;
				audioSource.Play ();
				// Any positive duckValue routes this source to the duck group and sets the mixer's
				// DuckValue, e.g. 0.5 becomes Lerp(-80, 0, 0.5) = -40 dB. The parameter is shared,
				// so the latest ducked sound sets it for every ducked source.
				if (duckValue > 0) {
					audioSource.outputAudioMixerGroup = duckSoundMixerGroup;
					mixer.SetFloat ("DuckValue", AudioUtil.DuckToDb (duckValue));
				} else {
					// Reset here because a pooled source may still be routed to the duck group
					// from an earlier ducked play.
					audioSource.outputAudioMixerGroup = soundMixerGroup;
				}
				if (onSuccess != null) {
					// The callback fires after the clip's length in seconds, not on actual
					// playback end, so a looping or stopped clip still triggers it once.
					StartCoroutine (DelayCallback (audioClip.length, onSuccess));
				}
			}
		}
	}

	private IEnumerator DelayCallback (float delay, Action callback)
	{
		yield return new WaitForSeconds (delay);
		if (callback != null) {
			callback ();
		}
	}

	/// <summary>
	/// Asking for the clip already assigned leaves it running instead of restarting it.
	/// </summary>
	public void PlayMusic (string key)
	{
		var audioClip = GetMusic (key);
		if (audioClip != null) {
			if (audioClip != musicAudioSource.clip) {
				StopMusic ();
				PlayAudioClipMusic (audioClip, 1, true);
			}
		} else {
			Debug.LogError ("Music not found: " + key);
		}
	}

	private AudioClip GetMusic (string key)
	{
		foreach (var audioKey in MusicList) {
			if (audioKey.Key == key) {
				return audioKey.AudioClip;
			}
		}
		return null;
	}

	/// <summary>
	/// Clearing the clip lets a later PlayMusic with the same key start again instead of being
	/// skipped by its equality check.
	/// </summary>
	public void StopMusic ()
	{
		musicAudioSource.Stop ();
		musicAudioSource.clip = null;
	}

	public void PlayMusic (AudioClip audioClip)
	{
		PlayMusic (audioClip, 1, true);
	}

	/// <summary>
	/// Unlike PlayMusic(string), this always restarts, even for the clip that is already playing.
	/// </summary>
	public void PlayMusic (AudioClip audioClip, float volume, bool loop)
	{
		StopMusic ();
		PlayAudioClipMusic (audioClip, volume, loop);
	}

	public void PauseMusic ()
	{
		musicAudioSource.Pause ();
	}

	public void UnPauseMusic ()
	{
		musicAudioSource.UnPause ();
	}

	private void PlayAudioClipMusic (AudioClip audioClip, float volume, bool loop)
	{
		musicAudioSource.clip = audioClip;
		// A volume set here is overwritten with 0 or 1 by UpdateMusicOff whenever MusicOff
		// changes.
		musicAudioSource.volume = MusicOff ? 0 : volume;
		musicAudioSource.loop = loop;
		musicAudioSource.Play ();
	}

	public void StopSound (string key)
	{
		var audioClip = GetSound (key);
		if (audioClip != null) {
			StopSound (audioClip);
		}
	}

	/// <summary>
	/// Stops every busy effect source holding this clip, so overlapping copies of it stop together.
	/// </summary>
	public void StopSound (AudioClip audioClip)
	{
		foreach (var audioSource in soundAudioSources) {
			if (audioSource.isPlaying) {
				if (audioSource.clip == audioClip) {
					audioSource.Stop ();
				}
			}
		}
	}

	/// <summary>
	/// Converts linear 0-1 to decibels for an exposed mixer parameter, e.g. 0.5 gives 20 *
	/// log10(0.5), about -6 dB, and 0 is floored to -80 dB.
	/// </summary>
	private void SetVolume (string key, float volume)
	{
		var dB = AudioUtil.VolumeToDb (Mathf.Clamp01 (volume));
		mixer.SetFloat (key, dB);
	}

	#region Implicit Optional Parameters

	public void PlaySound (string key)
	{
		PlaySound (key, null);
	}

	public void PlaySound (AudioClip audioClip)
	{
		PlaySound (audioClip, null);
	}
	
	#endregion

	/// <summary>
	/// On means only that the key exists; the stored int is never read, and switching off deletes
	/// the key.
	/// </summary>
	public bool SoundOff {
		get {
			return PlayerPrefs.HasKey (SoundOffKey);
		}
		
		set {
			if (value) {
				PlayerPrefs.SetInt (SoundOffKey, 1);
			} else {
				PlayerPrefs.DeleteKey (SoundOffKey);
			}
			UpdateSoundOff ();
		}
	}

	public bool MusicOff {
		get {
			return PlayerPrefs.HasKey (MusicOffKey);
		}
		
		set {
			if (value) {
				PlayerPrefs.SetInt (MusicOffKey, 1);
			} else {
				PlayerPrefs.DeleteKey (MusicOffKey);
			}
			UpdateMusicOff ();
		}
	}

	/// <summary>
	/// Overwrites each source's volume with 0 or 1, discarding any volume passed to PlaySound for
	/// sounds already playing.
	/// </summary>
	private void UpdateSoundOff ()
	{
		int volume = SoundOff ? 0 : 1;
		foreach (var audioSource in soundAudioSources) {
			audioSource.volume = volume;
		}
	}

	private void UpdateMusicOff ()
	{
		musicAudioSource.volume = MusicOff ? 0 : 1;
	}

	private void UpdateSoundVolume ()
	{
		SetVolume ("SoundVolume", SoundVolume);
	}

	private void UpdateMusicVolume ()
	{
		SetVolume ("MusicVolume", MusicVolume);
	}
}
