/*
 * Stops all audio when the scene starts and calls PlayVideo. PlayVideo does nothing for an empty
 * videoClip; otherwise it logs an error and sends the game to the VideoExit scene.
 */
using UnityEngine;

public class VideoMobile : MonoBehaviour
{
    public string videoClip;

    public virtual void Start()
    {
        AudioManager.StopAll();
        this.PlayVideo();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public virtual void Update()
    {
    }

    public virtual void PlayVideo()
    {
        if (videoClip == string.Empty) return;
        print("Playing video " + videoClip);

        Debug.LogError("PlayFullScreenMovie not supported.");
        GameManager.GotoScene("VideoExit");
    }

}
