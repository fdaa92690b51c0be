/*
 * A knife used on the Tube in FishingHarbourBouthouseSink plays an optional sound, waits 1.2
 * seconds after it, then picks the tube up through its GameItem. Any other drop shows the default
 * message.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InventoryKnife : MonoBehaviour {

	public AudioClip onTubeSound;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public IEnumerator OnMouseUp() {
		GameObject collidedObject = GetComponent<InventoryItem>().GetCollidedObject();
		
		if(collidedObject != null && Application.loadedLevelName == "FishingHarbourBouthouseSink" && collidedObject.name == "Tube") {
			if(onTubeSound) {
				AudioManager.Play(onTubeSound);
				yield return new WaitForSeconds(1.2f);
			}
			collidedObject.GetComponent<GameItem>().PickUp();
		}
		else {
			GetComponent<InventoryItem>().ShowDefaultMessage();
		}
	}
}
