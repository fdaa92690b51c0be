/*
 * Closes the inventory window with sound and slide when clicked. The window sets the target
 * reference in its Awake.
 */
using UnityEngine;

/// <summary>
/// Class for closing the inventory window.
/// </summary>
[System.Serializable]
public class InventoryWindowCloseButton : MonoBehaviour
{
    [HideInInspector()]
    public GameObject inventoryWindow;

    void Start ()
    {
    }

    void Update ()
    {
    }

    void OnMouseDown()
    {
        ((InventoryWindow)inventoryWindow.GetComponent(typeof(InventoryWindow))).Close();
    }
    
    public void Main()
    {
    }
}
