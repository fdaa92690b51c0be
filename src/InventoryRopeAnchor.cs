/*
 * Throws the rope anchor at the observation post: released over ObservationPost in the
 * ObservationPostOverview scene, it leaves the inventory, plays an optional sound and message, and
 * sets the rope-thrown flag; anything else gets the default message.
 */
using UnityEngine;

public class InventoryRopeAnchor : MonoBehaviour {
    public Message throwMessage;
    public AudioClip throwSound;

    public virtual void Start() {
    }

    public virtual void Update() {
    }

    public virtual void OnMouseUp() {
        GameObject collidedObject = ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).GetCollidedObject();
        // A null target also falls through to the default message.
        if (collidedObject != null && Application.loadedLevelName == "ObservationPostOverview" && collidedObject.name == "ObservationPost") {
            InventoryManager.Remove("RopeAnchor");
            if (throwSound != null) {
                AudioManager.Play(throwSound);
            }
            if (throwMessage != null) {
                MessageManager.Show(throwMessage);
            }
            State.observationPostRopeThrown = true;
        }
        else {
            ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).ShowDefaultMessage();
        }
    }

    public virtual void Main() {
    }
}
