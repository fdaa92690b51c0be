using UnityEngine;
using System;			// For [Serializable].

[Serializable]
public class InventoryButtonTooltip : MonoBehaviour {
	// Editable properties.
	public AudioClip clickSound;	// Audio to be played on input.
	
	// Use this for initialization
	public void Start () {
		// The tooltip begins hidden and only becomes visible through Show.
		Hide ();
	}
	
	// Update is called once per frame
	public void Update () {
		// Hide tooltip on any click.
		if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1) || Input.GetMouseButtonDown (2)) {
			Hide();
		}
	}
	
	// Accepts input on mouse down.
	public void OnMouseDown () {
		if (clickSound != null) {
			AudioManager.Play(clickSound);
		}
		
		Hide();
	}
	
	// Enable button.
	public void Show () {
		this.GetComponent<Renderer>().enabled = true;
		this.GetComponent<BoxCollider2D>().enabled = true;
	}
	
	// Disable button.
	public void Hide () {
		this.GetComponent<Renderer>().enabled = false;
		// The collider is turned off too, so a hidden tooltip cannot take clicks.
		this.GetComponent<BoxCollider2D>().enabled = false;
	}
}
