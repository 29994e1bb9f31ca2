/*
 * Serializable pair of a lookup string and a clip, so lists of them can be edited in the Inspector
 * and searched by key.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioKey
{
	public string Key;
	public AudioClip AudioClip;
}
