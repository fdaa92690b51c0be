using UnityEngine;

public class Cottage : MonoBehaviour
{
    public Message message;
    public Message messageAlreadySpotted;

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
    }

    /// <summary>
    /// The user presses the mouse button over the <see cref="T:UnityEngine.GUIElement"/> or <see cref="T:UnityEngine.Collider"/>.
    /// </summary>
    public virtual void OnMouseDown()
    {
        // The first click marks the cottage as spotted. Later clicks show the other message.
        if (!State.cottageSpotted)
        {
            if (message != null) MessageManager.Show(message);
            State.cottageSpotted = true;
        }
        else
        {
            if (messageAlreadySpotted != null) MessageManager.Show(messageAlreadySpotted);
        }
    }

}
