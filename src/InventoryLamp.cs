/*
 * Reacts when the lamp item is released over a scene object, showing a no-batteries message on the
 * CaveDoor scene's Door and the item's default message elsewhere.
 */
using UnityEngine;

public class InventoryLamp : MonoBehaviour {
    public Message noBatteriesMessage;

    public virtual void Start() {
    }

    public virtual void Update() {
    }

    public virtual void OnMouseUp() {
        GameObject collidedObject = ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).GetCollidedObject();
        // Releasing over Batteries lands in an empty branch, so nothing is shown here.
        if (collidedObject != null && Application.loadedLevelName == "CaveDoor" && collidedObject.name == "Door") {
            MessageManager.Show(noBatteriesMessage);
        } else if (collidedObject != null && collidedObject.name == "Batteries") { // Handled by Batteries
    } else {
            ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).ShowDefaultMessage();
        }
    }

    public virtual void Main() {
    }
}
