/*
 * Opens the map on a full click and shrinks to 0.9 scale while pressed.
 */
using UnityEngine;

[System.Serializable]
public class MapButton : MonoBehaviour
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
        if (clickSound != null)
        {
            AudioManager.Play(clickSound, false, AudioManager.hudChannel);
        }
        // Shrinks the button while pressed; OnMouseUp restores it even when the release is off the
        // button.
        gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    void OnMouseUp()
    {
        gameObject.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnMouseUpAsButton()
    {
        GameObject map = GameObject.Find("Map");
        StartCoroutine(((Map)map.GetComponent(typeof(Map))).Open());
    }

    /// <summary>
    /// Switches the collider together with the renderer, so a hidden button cannot be clicked.
    /// </summary>
    public virtual void Show(bool show)
    {
        GetComponent<Renderer>().enabled = show;
        GetComponent<Collider2D>().enabled = show;
    }

    public virtual void Show()
    {
        Show(true);
    }

    public virtual void Grow()
    {
        // Grows to 1.4 over 0.1 s, then the second tween, delayed 0.1 s, shrinks it back to 1.
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1.4f, "y", 1.4f, "easeType", "easeOutQuad", "time", 0.1f));
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1, "easeType", "easeOutQuad", "time", 0.1f, "delay", 0.1f));
    }

    public void Main()
    {
    }
}
