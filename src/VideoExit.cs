using UnityEngine;

public class VideoExit : MonoBehaviour
{
    /// <summary>
    /// Static so it can be set before loading the video scenes. It must hold a scene name before
    /// VideoExit loads.
    /// </summary>
    public static string exitScene;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public virtual void Start()
    {
        AudioManager.StopAll();
        // Moving on from Start means this scene only passes through to exitScene.
        GameManager.GotoScene(exitScene);
    }

}
