/*
 * Handles the car key. In FishingHarbourVolvo, a drop on either door or on an object named Closed
 * or Open unlocks both Volvo doors, uses up the key, and shows the unlock message and sound.
 */
using UnityEngine;

[System.Serializable]
public class InventoryCarKey : MonoBehaviour {
	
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
		
		if(collidedObject != null && Application.loadedLevelName == "FishingHarbourVolvo") {
			// Open door
			if(collidedObject.name == "FrontDoor" || collidedObject.name == "BackDoor" || collidedObject.name == "Closed" || collidedObject.name == "Open") {
				
				Door.Unlock("VolvoFrontDoor");
				Door.Unlock("VolvoBackDoor");
				
				InventoryManager.Remove(gameObject.name);
				
				if(unlockMessage != null) MessageManager.Show(unlockMessage, 1);
				if(unlockSound != null) AudioManager.Play(unlockSound);
				return;
			}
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
			return;
		}
		
		GetComponent<InventoryItem>().ShowDefaultMessage();
	}
}
