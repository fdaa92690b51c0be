using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for controlling the UI that displays the messages to the player.
/// </summary>
[System.Serializable]
public class MessageBox : MonoBehaviour
{
    public GameObject message;
    public AudioClipEx buttonSound;
	
	void Start ()
    {
	}
	
	void Update ()
    {
	}

    public virtual void SetMessage(string msg)
    {
        message.GetComponent<Text>().text = msg;
    }

    public virtual void OkButtonClick()
    {
        // Only the clip is null-checked, so buttonSound itself must be assigned.
        if (buttonSound.audioClip != null)
        {
            AudioManager.Play(buttonSound);
        }
        // The box is hidden by deactivating the whole object.
        gameObject.SetActive(false);
    }

    public void Main()
    {
    }
}
