using UnityEngine;
using System.Collections;
using System;			// For [Serializable].

[Serializable]
public class InventoryButton : MonoBehaviour {
	// Editable properties.
	public AudioClip clickSound;	// Audio to be played on input.
	
	// Objects.
	[HideInInspector] public GameObject inventoryManager;
	
	// Use this for initialization
	public void Start () {
		// Get required objects.
		inventoryManager = GameObject.Find("InventoryManager");
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	// Accepts input on key down.
	public void OnMouseDown () {
		if (clickSound != null) {
			AudioManager.Play(clickSound, false, AudioManager.hudChannel);
		}
		// The button shrinks to 0.9 while held so the press is visible; OnMouseUp restores it to
		// 1.
		this.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
	}
	
	// Accepts input on key up.
	public void OnMouseUp () {
		// This resets the scale even when the release happens off the button, so it never stays
		// shrunk.
		this.gameObject.transform.localScale = new Vector3(1, 1, 1);
	}
	
	// Accepts input on key up.
	public void OnMouseUpAsButton () {
		// Toggling here rather than on mouse up means releasing off the button does nothing.
		InventoryManager.Toggle();
	}
	
	// Briefly grows the button, then scales it back.
	public IEnumerator Grow () {
		iTween.ScaleBy(this.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "easeType", "easeOutQuad", "time", 0.05f));
		yield return new WaitForSeconds(0.05f);
		// This returns to absolute scale 1 rather than undoing the grow, so the end size does not
		// depend on the starting scale.
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1, "y", 1, "easeType", "easeOutQuad", "time", 0.05f));
	}
}
