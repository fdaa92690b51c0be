/*
 * Handles the cottage key. A drop on the object named Closed in the CottageDoor scene unlocks the
 * cottage door, uses up the key, and shows the unlock message and the optional sound.
 */
using UnityEngine;

[System.Serializable]
public class InventoryCottageKey : MonoBehaviour {
	
	public Message unlockMessage;
	public Message noMatchMessage;
	public Message noKeyHoleMessage;
	public AudioClipEx unlockSound;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void OnMouseUp() {
		GameObject collidedObject = GetComponent<InventoryItem>().GetCollidedObject();
		
		if(collidedObject != null && Application.loadedLevelName == "CottageDoor" && collidedObject.name == "Closed") {
			// Open door
			Door.Unlock("CottageDoor");
			InventoryManager.Remove(gameObject.name);
			MessageManager.Show(unlockMessage, 1);
			if(unlockSound != null) AudioManager.Play(unlockSound);
		}
		else if(collidedObject) {
			if(collidedObject.GetComponent<Door>() != null) {
				if(noMatchMessage != null) {
					MessageManager.Show(noMatchMessage);
				}
			}
			else {
				if(noKeyHoleMessage != null) {
					MessageManager.Show(noKeyHoleMessage);
				}
			}
		}
		else {
			GetComponent<InventoryItem>().ShowDefaultMessage();
		}
	}
}
