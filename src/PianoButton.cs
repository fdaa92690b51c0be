/*
 * Highlights the key only while the mouse is held, plays its sound on each press, and leaves
 * pressed set for Piano to read.
 */
using System;
using UnityEngine;

[Serializable]
public class PianoButton : MonoBehaviour
{
	public AudioClip sound;
	[HideInInspector]
	public bool pressed;
	
	public virtual void Start(  )
	{
		// Starts hidden, because the renderer serves as the pressed highlight.
		this.GetComponent<Renderer>().enabled = false;
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
	
	public virtual void OnMouseDown(  )
	{
		this.GetComponent<Renderer>().enabled = true;
		pressed = true;
		PlayTune();
	}
	
	
	public virtual void OnMouseUp(  )
	{
		this.GetComponent<Renderer>().enabled = false;
	}
	
	public virtual void PlayTune(  )
	{
		if( sound != null )
			AudioManager.Play( sound, false );
	}
	
}
