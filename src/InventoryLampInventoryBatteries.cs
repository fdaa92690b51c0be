/*
 * Combines the lamp and batteries when one is released over the other: both leave the inventory, a
 * LampOn item is added, both get their pickup state set, and an optional sound and message play.
 * Any other target shows the item's default message.
 */
using UnityEngine;

public class InventoryLampInventoryBatteries : MonoBehaviour {
    public Message combinedMessage;
    public AudioClip combinedSound;

    public virtual void Start() {
    }

    public virtual void Update() {
    }

    public virtual void OnMouseUp() {
        GameObject collidedObject = ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).GetCollidedObject();
        if (collidedObject != null && (collidedObject.name == "Lamp" || collidedObject.name == "Batteries")) {
            InventoryManager.Remove("Lamp");
            InventoryManager.Remove("Batteries");
            InventoryManager.Add("LampOn", false);
            GameItem.SetPickupState("Lamp", true);
            GameItem.SetPickupState("Batteries", true);
            // Sound and message are optional; a null field just skips that step.
            if (combinedSound != null) {
                AudioManager.Play(combinedSound);
            }
            if (combinedMessage != null) {
                MessageManager.Show(combinedMessage);
            }
        } else {
            ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).ShowDefaultMessage();
        }
    }

    public virtual void Main() {
    }
}
