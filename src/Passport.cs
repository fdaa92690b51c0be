/*
 * Clicking this passport calls Show on the LargePassport component of the largePassword object.
 */
using UnityEngine;

[System.Serializable]
public class Passport : MonoBehaviour
{
    public GameObject largePassword;

    public Message showMessage;

    public virtual void Awake()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        largePassword.GetComponent<LargePassport>().Show();
    }

    public virtual void Main()
    {
    }
}
