/*
 * A crowbar dropped on the Box in FishingHarbourDoor unlocks the box, shows the message and
 * switches to the FishingHarbourBox scene. It then waits one second before playing the box sound.
 * Other drops show the default message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InventoryCrowbar : MonoBehaviour {

	public Message onBoxMessage;
	public AudioClip onBoxSound;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public IEnumerator OnMouseUp() {
		GameObject collidedObject = GetComponent<InventoryItem>().GetCollidedObject();
		
		if(collidedObject != null && Application.loadedLevelName == "FishingHarbourDoor" && collidedObject.name == "Box") {
			// Open box
			Door.Unlock("FishingHarbourBox");
			if(onBoxMessage != null) MessageManager.Show(onBoxMessage);
			GameManager.GotoScene("FishingHarbourBox");
			if(onBoxSound) {
				yield return new WaitForSeconds(1);			
				AudioManager.Play(onBoxSound);
			}
		}
		else {
			GetComponent<InventoryItem>().ShowDefaultMessage();
		}
	}
}
