/*
 * A full-size passport view that starts hidden, appears when Show is called, and hides again on a
 * click or on OnGoBack.
 */
using UnityEngine;

[System.Serializable]
public class LargePassport : MonoBehaviour
{
    public virtual void Start()
    {
        Hide();
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        Hide();
    }

    public virtual void Show()
    {
        // The Renderer and BoxCollider2D are switched together, so a hidden view is both invisible
        // and unable to catch mouse clicks.
        GetComponent<Renderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public virtual void Hide()
    {
        GetComponent<Renderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public virtual void OnGoBack()
    {
        Hide();
    }

    public virtual void Main()
    {
    }
}
