/*
 * Shows the gas can while it fills and afterwards until the tube is picked up. While filling, a
 * bubble moves along a path and the filling sound loops. Clicking the can picks up the tube and
 * ends the filling.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VolvoGasCan : MonoBehaviour
{
	public GameObject bubble;
	public AudioClip fillingSound;
	
	private bool visible;
	private Vector3[] bubblePath;
	private float bubblePos;
	private int numFillings;

	public virtual void Start ()
	{
		bubblePath = iTweenPath.GetPath("BubblePath");
	}
	
	public virtual void Update ()
	{
		// Once visible, the can stays visible until it is clicked; only OnMouseDown clears the
		// flag.
		if (!visible)
			if (State.gasCanFilling) {
				visible = true;
				AudioManager.Play(fillingSound,true,AudioManager.channelSound3);
			} else if (State.gasCanFilled && !InventoryManager.Has("GasCanTube")) visible = true;	
		gameObject.GetComponent<Renderer>().enabled = visible;
		(gameObject.GetComponent<Collider2D>()).enabled = visible;
		
		bubble.GetComponent<Renderer>().enabled = State.gasCanFilling;
		if (State.gasCanFilling) {
			// bubblePos goes from 0 to 1 in about 0.67 s, so ten laps, about 6.7 s, end the
			// filling and stop the sound.
			bubblePos += 1.5f * Time.deltaTime;
			if (bubblePos > 1) {
				bubblePos = 0;
				numFillings++;
			}
			// On the tenth wrap the bubble isn't placed, since filling ends that frame.
			if (numFillings == 10) {
				State.gasCanFilling = false;
				AudioManager.Stop(AudioManager.channelSound3);
			}
			else iTween.PutOnPath(bubble,bubblePath,bubblePos);
		}				
	}
	
	public virtual void OnMouseDown ()
	{
		GameItem.PickUp("GasCanTube",transform.position);
		State.gasCanFilling = false;
		AudioManager.Stop(AudioManager.channelSound3);
		visible = false;
	}	
}
