using UnityEngine;

/// <summary>
/// An audio clip with the settings it is played with. Adjust applies them to a channel that
/// already plays the clip, so it continues without restarting.
/// </summary>
[System.Serializable]
public class AudioClipEx
{
	public AudioClip audioClip;
	public float volume = 1;
	public bool loop;
}
