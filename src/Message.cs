/*
 * Holds one message's text, an optional voice-over clip, a duration and a delay. Each constructor
 * sets a longer prefix of these fields.
 */
using UnityEngine;

/// <summary>
/// Class for displaying a message to the player.
/// </summary>
[System.Serializable]
public class Message
{
    public string message;
    public AudioClip voiceOver;
    public float duration;
    public float delay;

    /// <summary>
    /// Fields that a constructor does not set keep their defaults: null for the clip and 0 for
    /// duration and delay.
    /// </summary>
    public Message(string message)
    {
        this.message = message;
    }

    public Message(string message, AudioClip voiceOver)
    {
        this.message = message;
        this.voiceOver = voiceOver;
    }

    public Message(string message, AudioClip voiceOver, float duration)
    {
        this.message = message;
        this.voiceOver = voiceOver;
        this.duration = duration;
    }

    public Message(string message, AudioClip voiceOver, float duration, float delay)
    {
        this.message = message;
        this.voiceOver = voiceOver;
        this.duration = duration;
        this.delay = delay;
    }
}
