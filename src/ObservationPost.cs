using UnityEngine;

public class ObservationPost : MonoBehaviour
{
    public GameObject thrownRope;
    public Message touchMessage;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public virtual void Start()
    {
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public virtual void Update()
    {
        // Synced every frame so the rope appears as soon as the flag is set elsewhere.
        thrownRope.SetActive(State.observationPostRopeThrown);
    }

    /// <summary>
    /// The user presses the mouse button over the <see cref="T:UnityEngine.GUIElement"/> or <see cref="T:UnityEngine.Collider"/>.
    /// </summary>
    public virtual void OnMouseDown()
    {
        // Before the rope is thrown the post only shows a message. After that, a click climbs up.
        if (!State.observationPostRopeThrown)
        {
            MessageManager.Show(touchMessage);
        }
        else
        {
            GameManager.GotoScene("ObservationPostUpstairs");
        }
    }

}
