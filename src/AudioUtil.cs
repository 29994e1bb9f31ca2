using UnityEngine;

public static class AudioUtil
{
	/// <summary>
	/// Volume Value: 0-1
	/// Return db value from -80 (mute) to 0 (full)
	/// </summary>
	/// <returns>The to decibels.</returns>
	/// <param name="volume">Volume.</param>
	public static float VolumeToDb (float volume)
	{
		return Mathf.Log10 (Mathf.Clamp (volume, 0.0001f, 1)) * 20;
	}
	
	/// <summary>
	/// Gets the linear.
	/// Db value from -80 (mute) to 0 (full)
	/// Return Volume Value: 0-1
	/// </summary>
	/// <returns>The linear.</returns>
	/// <param name="db">Db.</param>
	public static float DbToVolume (float db)
	{
		return Mathf.Pow (10, db / 20);
	}
	
	/// <summary>
	/// DuckValue Value: 0-1
	/// Return db value from -80 (mute) to 0 (full)
	/// </summary>
	/// <returns>The decibels.</returns>
	/// <param name="duckValue">Duck value.</param>
	public static float DuckToDb (float duckValue)
	{
		return Mathf.Lerp (-80, 0, Mathf.Clamp01 (duckValue));
	}
}
