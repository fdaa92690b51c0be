/*
 * Handles a belt dropped from the inventory. In CottageBedroom, a drop on the fireplace removes
 * the belt, plays an optional sound and message, sets State.beltUsed and opens the fireplace's
 * Door. Any other drop shows the item's default message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InventoryBelt : MonoBehaviour {

	public Message openFireplaceMessage;
	public AudioClip openFireplaceSound;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	/// <summary>
	/// Runs as a coroutine so the 0.2 second pause after the sound delays the message and the door
	/// opening.
	/// </summary>
	public IEnumerator OnMouseUp() {
		GameObject collidedObject = GetComponent<InventoryItem>().GetCollidedObject();
		
		if(collidedObject != null && Application.loadedLevelName == "CottageBedroom") {
			// Accepts the fireplace itself or an object one or two parents below it, so colliders
			// on its child parts also count.
			if(collidedObject.name == "Fireplace" || (collidedObject.transform.parent != null && collidedObject.transform.parent.gameObject.name == "Fireplace") || (collidedObject.transform.parent != null && collidedObject.transform.parent.parent != null && collidedObject.transform.parent.parent.gameObject.name == "Fireplace")) {
				InventoryManager.Remove("Belt");
				
				if(openFireplaceSound) {
					AudioManager.Play(openFireplaceSound);
		    		yield return new WaitForSeconds(0.2f);
				}
				
				if(openFireplaceMessage != null) {
					MessageManager.Show(openFireplaceMessage);
				}
				
				State.beltUsed = true;
				
				// Repeats the same three cases to find the object that holds the Door. The test
				// above guarantees one of them matched, so the parent lookups are not null.
				GameObject fireplace = null;
				if(collidedObject.name == "Fireplace") {
					fireplace = collidedObject;
				}
				else if(collidedObject.transform.parent.gameObject.name == "Fireplace") {
					fireplace = collidedObject.transform.parent.gameObject;
				}
				else {
					fireplace = collidedObject.transform.parent.parent.gameObject;
				}
							
				fireplace.GetComponent<Door>().Open();
				// Ends the coroutine so the default message below is skipped.
				yield break;
			}
		}
		
		GetComponent<InventoryItem>().ShowDefaultMessage();
	}
}
