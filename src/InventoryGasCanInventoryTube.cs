/*
 * Combines the gas can and the tube. Dropping this item on GasCan or Tube removes both from the
 * inventory, adds the combined GasCanTube item and sets the pickup state of both.
 */
using UnityEngine;

[System.Serializable]
public class InventoryGasCanInventoryTube : MonoBehaviour {

	public Message combineMessage;
	public AudioClip combineSound;
	public Message onCorkMessage;
		
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void OnMouseUp() {
		GameObject collidedObject = GetComponent<InventoryItem>().GetCollidedObject();
		
		if(collidedObject) {
			
			// Prints the name of the object hit to the log on every drop onto an object.
			print (collidedObject.name);
			
			if(collidedObject.name == "GasCan" || collidedObject.name == "Tube") {
				InventoryManager.Remove("GasCan");
				InventoryManager.Remove("Tube");
				InventoryManager.Add("GasCanTube", false);
				GameItem.SetPickupState("GasCan", true);
				GameItem.SetPickupState("Tube", true);
				
				if(combineSound != null) AudioManager.Play(combineSound);
				MessageManager.Show(combineMessage);
				return;
			}
			else if(collidedObject.name == "GasCork" || (collidedObject.transform.parent != null && collidedObject.transform.parent.gameObject.name == "GasCork")) {
				MessageManager.Show(onCorkMessage);
				return;
			}
		}
		
		GetComponent<InventoryItem>().ShowDefaultMessage();
	}
}
