/*
 * Fades this sprite in and out once when bgOpen becomes active, plays an optional sound and
 * message, then records the shed intro as shown. Update polls bgOpen every frame. If bgOpen is
 * deactivated while the intro is still unrecorded, hasRun is cleared and the sprite is reset so
 * the sequence can run again.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Memory : MonoBehaviour
{
	public AudioClip revealSound;
	public Message showMessage;
	public GameObject bgOpen;
	public float fadeTo;
	public float fadeFrom;
	private bool hasRun;
	
	
	public virtual void Start(  )
	{
		hasRun = State.shedIntroShown;
		Reset();
	}
	
	
	public virtual void Update(  )
	{
		if( !hasRun )
		{
			if( bgOpen.activeSelf == true )
				StartCoroutine( Run() );
		}
		else
		{
			if( !bgOpen.activeSelf && !State.shedIntroShown )
			{
				hasRun = false;
				Reset();
			}
		}
	}
	
	public virtual void Reset(  )
	{
		// Sets the starting alpha to fadeFrom and hides the renderer until Run shows it.
		var color = this.GetComponent<Renderer>().material.color;
		this.GetComponent<Renderer>().material.color = new Color( color.r, color.g, color.b, fadeFrom );
		this.GetComponent<Renderer>().enabled = false;
	}
	
	public virtual IEnumerator Run(  )
	{
		// Set first so that Update does not start a second coroutine on the next frame while
		// bgOpen is still active.
		hasRun = true;
		if( revealSound != null )
			AudioManager.Play( revealSound );
		this.GetComponent<Renderer>().enabled = true;
		iTween.ColorTo( this.gameObject, iTween.Hash( "a", fadeTo, "easeType", "easeInQuad", "time", 1.2f ));
		yield return new WaitForSeconds( 2f );
		iTween.ColorTo( this.gameObject, iTween.Hash( "a", fadeFrom, "easeType", "easeOutQuad", "time", 1.2f ));
		yield return new WaitForSeconds( 1.2f );
		if( showMessage != null )
			MessageManager.Show( showMessage );
		if( revealSound != null )
			AudioManager.Stop( revealSound, 4 );
		this.GetComponent<Renderer>().enabled = false;
		State.shedIntroShown = true;
	}
	
}
