using UnityEngine;

public class VideoController : MonoBehaviour
{
    /// <summary>
    /// Use this for initialization
    /// </summary>
    public virtual void Start()
    {
        // Silences all game audio as the video scene starts.
        AudioManager.StopAll();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public virtual void Update()
    {
    }

    public virtual void Exit()
    {
        GameManager.GotoScene("VideoExit");
    }

}
