using UnityEngine;

/// <summary>
/// Plays the game's sounds through numbered channels, one AudioSource each. GameManager makes the
/// object once from its prefab, names it "AudioManager" and keeps it across scenes; the static
/// calls play through that instance.
/// </summary>
[System.Serializable]
public class AudioManager : MonoBehaviour
{
	public const int channelAmbientStart = 0;
	public const int channelAmbientEnd = 3;
	public const int channelSoundStart = 4;
	public const int channelSound3 = channelSoundStart + 2;
	public const int channelSoundEnd = 11;
	public const int hudChannel = 12;
	public const int voiceOverChannel = 13;

	static AudioManager instance;

	AudioSource[] channelList;
	float[] fadeTimeList;
	float[] fadeLeftList;
	float[] fadeVolumeList;

	public virtual void Awake ()
	{
		instance = this;
		channelList = new AudioSource[voiceOverChannel + 1];
		fadeTimeList = new float[channelList.Length];
		fadeLeftList = new float[channelList.Length];
		fadeVolumeList = new float[channelList.Length];
		for (int i = 0; i < channelList.Length; i++)
			channelList[i] = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// A fading channel loses volume in step with the time left, and stops when none is left.
	/// </summary>
	public virtual void Update ()
	{
		for (int i = 0; i < channelList.Length; i++)
		{
			if (fadeLeftList[i] <= 0)
				continue;

			fadeLeftList[i] -= Time.deltaTime;
			if (fadeLeftList[i] <= 0)
				channelList[i].Stop();
			else
				channelList[i].volume = fadeVolumeList[i] * fadeLeftList[i] / fadeTimeList[i];
		}
	}

	public static void Play (AudioClip clip)
	{
		Play(clip, false);
	}

	public static void Play (AudioClip clip, bool loop)
	{
		Play(clip, loop, FreeSoundChannel());
	}

	public static void Play (AudioClip clip, bool loop, int channel)
	{
		AudioSource source = instance.channelList[channel];
		instance.fadeLeftList[channel] = 0;
		source.Stop();
		source.clip = clip;
		source.loop = loop;
		source.volume = 1;
		source.Play();
	}

	public static void Play (AudioClipEx clip)
	{
		Play(clip, FreeSoundChannel());
	}

	public static void Play (AudioClipEx clip, int channel)
	{
		Play(clip.audioClip, clip.loop, channel);
		instance.channelList[channel].volume = clip.volume;
	}

	public static void Stop (int channel)
	{
		instance.fadeLeftList[channel] = 0;
		instance.channelList[channel].Stop();
	}

	/// <summary>
	/// Lowers the channel's volume to silence over fadeTime seconds, then stops it.
	/// </summary>
	public static void Stop (int channel, float fadeTime)
	{
		if (fadeTime <= 0 || !instance.channelList[channel].isPlaying)
		{
			Stop(channel);
			return;
		}

		instance.fadeTimeList[channel] = fadeTime;
		instance.fadeLeftList[channel] = fadeTime;
		instance.fadeVolumeList[channel] = instance.channelList[channel].volume;
	}

	public static void Stop (AudioClip clip)
	{
		Stop(clip, 0);
	}

	public static void Stop (AudioClip clip, float fadeTime)
	{
		for (int i = 0; i < instance.channelList.Length; i++)
			if (instance.channelList[i].isPlaying && instance.channelList[i].clip == clip)
				Stop(i, fadeTime);
	}

	public static void StopAll ()
	{
		StopAll(0);
	}

	public static void StopAll (float fadeTime)
	{
		for (int i = 0; i < instance.channelList.Length; i++)
			Stop(i, fadeTime);
	}

	/// <summary>
	/// The channel playing the clip, or -1.
	/// </summary>
	public static int IsPlaying (AudioClip clip)
	{
		for (int i = 0; i < instance.channelList.Length; i++)
			if (instance.channelList[i].isPlaying && instance.channelList[i].clip == clip)
				return i;

		return -1;
	}

	public static int IsPlaying (AudioClipEx clip)
	{
		return IsPlaying(clip.audioClip);
	}

	/// <summary>
	/// The first channel from "from" to "to" that plays nothing, or -1.
	/// </summary>
	public static int FindFreeChannel (int from, int to)
	{
		for (int i = from; i <= to; i++)
			if (!instance.channelList[i].isPlaying)
				return i;

		return -1;
	}

	/// <summary>
	/// Applies the clip's settings to what the channel plays, without restarting it.
	/// </summary>
	public static void Adjust (int channel, AudioClipEx clip)
	{
		instance.fadeLeftList[channel] = 0;
		instance.channelList[channel].volume = clip.volume;
		instance.channelList[channel].loop = clip.loop;
	}

	/// <summary>
	/// Mutes every channel outside the ambient range.
	/// </summary>
	public static void MuteSound (bool mute)
	{
		for (int i = channelSoundStart; i < instance.channelList.Length; i++)
			instance.channelList[i].mute = mute;
	}

	public static void MuteAmbient (bool mute)
	{
		for (int i = channelAmbientStart; i <= channelAmbientEnd; i++)
			instance.channelList[i].mute = mute;
	}

	/// <summary>
	/// A free sound channel; when all are busy the last one is taken over.
	/// </summary>
	static int FreeSoundChannel ()
	{
		int channel = FindFreeChannel(channelSoundStart, channelSoundEnd);
		return channel == -1 ? channelSoundEnd : channel;
	}
}
