/*
 * Picks what the binoculars do from the current scene name. Dropped on Bg in
 * ObservationPostUpstairs, they load ObservationPostView. Elsewhere they show one of several
 * optional messages, tested in order.
 */
using UnityEngine;

[System.Serializable]
public class InventoryBinoculars : MonoBehaviour {

	public AudioClip onUseSound;
	public Message noClearViewObservationPostMessage;
	public Message nothingInterestingMessage;
	public Message nothingInterestingWaterMessage;
	public Message nothingInterestingTreesMessage;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void OnMouseUp() {
		GameObject collidedObject = GetComponent<InventoryItem>().GetCollidedObject();
		
		if(collidedObject) {
			// A release over the inventory window or its background counts as no use, so nothing
			// is shown.
			if(collidedObject.name == "InventoryWindow" || collidedObject.name == "InventoryWindowBg") return;
			// A drop on another inventory item falls back to the default message before any scene
			// check.
			if(collidedObject.GetComponent<InventoryItem>() != null) {
				GetComponent<InventoryItem>().ShowDefaultMessage();
				return;
			}
		}
		
		if(collidedObject != null && Application.loadedLevelName == "ObservationPostUpstairs" && collidedObject.name == "Bg") {
			if(onUseSound) AudioManager.Play(onUseSound);
			Application.LoadLevel("ObservationPostView");
		}
		else if(Application.loadedLevelName == "ObservationPostOverview") {
			if(noClearViewObservationPostMessage != null) {
				MessageManager.Show(noClearViewObservationPostMessage);
			}
		}
		else if(Application.loadedLevelName == "BeachOverview" || Application.loadedLevelName == "BeachSea") {
			if(nothingInterestingWaterMessage != null) {
				MessageManager.Show(nothingInterestingWaterMessage);
			}
		}
		else if(Application.loadedLevelName == "CottageOverview" || Application.loadedLevelName == "CottageShed") {
			if(nothingInterestingTreesMessage != null) {
				MessageManager.Show(nothingInterestingTreesMessage);
			}
		}
		else {
			if(nothingInterestingMessage != null) {
				MessageManager.Show(nothingInterestingMessage);
			}
		}
	}
}
