/*
 * Each frame, the renderer and 2D collider follow doorOpen's active state, so the item can be seen
 * and clicked only while it is active.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VolvoGameItem : MonoBehaviour {

	public GameObject doorOpen;	
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		if (doorOpen.activeSelf == true) {
			gameObject.GetComponent<Renderer>().enabled = true; 
			(gameObject.GetComponent<Collider2D>()).enabled = true;
		} else {
			gameObject.GetComponent<Renderer>().enabled = false;
			(gameObject.GetComponent<Collider2D>()).enabled = false;
		}
	}
}
