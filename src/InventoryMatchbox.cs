/*
 * Burns the cave door when the matchbox is released on it in CaveDoor with gasoline already
 * applied: exit is blocked, the door is marked destroyed, the matchbox is used up, the door's
 * destroy coroutine starts, a message shows, and exit is allowed again.
 */
using UnityEngine;
using System.Collections;

public class InventoryMatchbox : MonoBehaviour {
    public Message burnMessage;
    public AudioClip burnSound;
    public Message noBurnMessage;

    public virtual void Start() {
    }

    public virtual void Update() {
    }

    /// <summary>
    /// Unity runs an IEnumerator OnMouseUp as a coroutine, so the two-second wait, taken only when
    /// a burn sound is set, pauses the sequence.
    /// </summary>
    public virtual IEnumerator OnMouseUp() {
        GameObject collidedObject = ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).GetCollidedObject();
        // Released over nothing, it ends without any message.
        if (collidedObject == null) {
            yield break;
        }
        if (Application.loadedLevelName == "CaveDoor" && collidedObject.name == "Door") {
            if (State.caveDoorWithGasoline) {
                GameManager.NotOKToExit();
                State.caveDoorDestroyed = true;
                InventoryManager.Remove("Matchbox");
                if (burnSound != null) {
                    AudioManager.Play(burnSound);
                    yield return new WaitForSeconds(2);
                }
                StartCoroutine(( (CaveDoor)(collidedObject.GetComponent(typeof(CaveDoor))) ).Destroy());
                if (burnMessage != null) {
                    MessageManager.Show(burnMessage);
                }
                GameManager.OKToExit();
            } else {
                if (noBurnMessage != null) {
                    MessageManager.Show(noBurnMessage);
                }
            }
        }
        else {
            ( (InventoryItem)(GetComponent(typeof(InventoryItem))) ).ShowDefaultMessage();
        }
    }

    public virtual void Main() {
    }
}
