/*
 * A tooltip that starts hidden and hides on any mouse button press, or when clicked.
 */
using UnityEngine;

[System.Serializable]
public class MapButtonTooltip : MonoBehaviour
{
    public AudioClip clickSound;

    void Start ()
    {
        Hide();
    }

    void Update ()
    {
        // Checks all three mouse buttons every frame, so a press anywhere hides it.
        if (Input.GetMouseButtonDown(0) == true || Input.GetMouseButtonDown(1) == true || Input.GetMouseButtonDown(2) == true)
        {
            Hide();
        }
    }

    void OnMouseDown()
    {
        if (clickSound != null)
        {
            AudioManager.Play(clickSound);
        }
        Hide();
    }

    public virtual void Show()
    {
        // Enables the collider together with the renderer so the visible tooltip can take its own
        // click.
        GetComponent<Renderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public virtual void Hide()
    {
        GetComponent<Renderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void Main()
    {
    }
}
