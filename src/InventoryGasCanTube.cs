/*
 * Handles the combined gas can and tube. On the Volvo's gas cork it fills once, removing the item
 * and setting the filling and filled flags in State. On the CaveDoor scene's Door it passes the
 * gasoline to CaveDoor if filled, and shows an empty message if not.
 */
using UnityEngine;

[System.Serializable]
public class InventoryGasCanTube : MonoBehaviour {
	
	public Message alreadyFullMessage;
	public Message fillMessage;
	public Message onDoorMessage;
	public AudioClip onDoorSound;
	public Message onDoorEmptyMessage;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void OnMouseUp() {
		GameObject collidedObject = GetComponent<InventoryItem>().GetCollidedObject();
		
		// A drop on nothing returns at once, without even the default message.
		if(collidedObject == null) return;
		
		if(Application.loadedLevelName == "FishingHarbourVolvo") {
			
			if(collidedObject.name == "GasCork" || (collidedObject.transform.parent != null && collidedObject.transform.parent.gameObject.name == "GasCork")) {
				if(State.gasCanFilled) {
					MessageManager.Show(alreadyFullMessage);
				}
				else {
					InventoryManager.Remove("GasCanTube");
					MessageManager.Show(fillMessage);
					State.gasCanFilling = true;
					State.gasCanFilled = true;
				}
				return;
			}
		}
		else if(Application.loadedLevelName == "CaveDoor" && collidedObject.name == "Door") {
			
			if(State.gasCanFilled) {
				InventoryManager.Remove("GasCanTube");
				collidedObject.GetComponent<CaveDoor>().AddGasoline();
				
				if(onDoorSound != null) AudioManager.Play(onDoorSound);
				MessageManager.Show(onDoorMessage);
			}
			else {
				MessageManager.Show(onDoorEmptyMessage);
			}
			return;
		}
		
		GetComponent<InventoryItem>().ShowDefaultMessage();
	}
}
