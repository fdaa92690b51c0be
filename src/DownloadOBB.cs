/*
 * Start hides the download, button, error and loading objects. When GameManager.obb is set, the
 * screen stays with all of them hidden; otherwise the loading text is shown and nextScene loads.
 * The button handler only logs.
 */
using UnityEngine;

public class DownloadOBB : MonoBehaviour
{
    public string nextScene = "Menu";
    public GameObject downloadText;
    public GameObject downloadButton;
    public GameObject errorText;
    public GameObject loadingText;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public virtual void Start()
    {
        downloadText.SetActive(false);
        downloadButton.SetActive(false);
        errorText.SetActive(false);
        loadingText.SetActive(false);
        if (GameManager.obb == true)
        {
            return;
        }

        loadingText.SetActive(true);
        Application.LoadLevel(nextScene);
    }

    /// <summary>
    /// Called when the user clicks the button.
    /// </summary>
    public virtual void ButtonClick()
    {
        Debug.Log("Download button clicked.");
    }

}
