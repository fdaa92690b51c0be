/*
 * Lets the lit lamp lead onward: released over the Door in CaveDoor once the door is destroyed, it
 * loads the CaveStairs scene; otherwise it shows the default message.
 */
using UnityEngine;

public class InventoryLampOn : MonoBehaviour {
    public virtual void Start() {
    }

    public virtual void Update() {
    }

    public virtual void OnMouseUp() {
        GameObject collidedObject = ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).GetCollidedObject();
        if (State.caveDoorDestroyed && collidedObject != null && Application.loadedLevelName == "CaveDoor" && collidedObject.name == "Door") {
            GameManager.GotoScene("CaveStairs");
        } else {
            ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).ShowDefaultMessage();
        }
    }

    public virtual void Main() {
    }
}
