using UnityEngine;

/// <summary>
/// The GameObject's name must be "Video1" to "Video4". It both selects the unlock flag and names
/// the video scene to load.
/// </summary>
public class MenuVideoThumbnail : MonoBehaviour
{
    public AudioClip clickSound;
    private string videoSceneName;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public virtual void Start()
    {
        videoSceneName = this.name;
        // Locked thumbnails are hidden, but their colliders can still take clicks, which
        // IsUnlocked then ignores.
        this.gameObject.GetComponent<Renderer>().enabled = this.IsUnlocked();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public virtual void Update()
    {
    }

    /// <summary>
    /// The user presses the mouse button over the <see cref="T:UnityEngine.GUIElement"/> or <see cref="T:UnityEngine.Collider"/>.
    /// </summary>
    public virtual void OnMouseDown()
    {
        if (!IsUnlocked()) return;
        if (clickSound != null) AudioManager.Play(clickSound);

        // Set before the scene change so the menu reopens on the Videos screen when the player
        // returns.
        GameMenu.showScreenOnStart = "Videos";
        GameManager.GotoVideoScene(videoSceneName, "Menu");
    }

    /// <summary>
    /// Check if this animation is unlocked
    /// </summary>
    /// <returns>A value.</returns>
    bool IsUnlocked()
    {
        switch (videoSceneName)
        {
            case "Video1":
                return State.video1Unlocked;
            case "Video2":
                return State.video2Unlocked;
            case "Video3":
                return State.video3Unlocked;
            case "Video4":
                return State.video4Unlocked;
        }
        // Any other name counts as locked, so the thumbnail stays hidden and does nothing.
        return false;
    }

}
