/*
 * Returns to the Menu scene after a full click and shrinks to 0.9 scale while pressed.
 */
using UnityEngine;

[System.Serializable]
public class MenuButton : MonoBehaviour
{
    public AudioClip clickSound;

    void Start ()
    {
    }

    void Update ()
    {
    }

    void OnMouseDown()
    {
        gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    void OnMouseUp()
    {
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Runs only when the press and release both happen on this button, so dragging off it cancels.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (clickSound != null)
        {
            AudioManager.Play(clickSound, false, AudioManager.hudChannel);
        }
        GameManager.GotoScene("Menu");
    }
    
    public void Main()
    {
    }
}
