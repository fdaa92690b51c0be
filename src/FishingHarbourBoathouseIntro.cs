/*
 * Plays a one-time boathouse intro. The sprites start hidden. If the intro has not been shown, a
 * coroutine blocks exiting, hides the HUD and plays optional music on a free ambient channel. It
 * then shows the sprites one at a time about 0.3 seconds apart, fades them out, stops the music
 * and restores the HUD and exit. The shown flag is set only at the very end.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class FishingHarbourBoathouseIntro : MonoBehaviour
{
	public AudioClipEx music;
	private int musicChannel;
	public GameObject[] spriteList;
	
	
	public virtual void Start(  )
	{
		HideSprites();
		if( !State.boathouseIntroShown )
			StartCoroutine( ShowIntro() );
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
	
	public virtual IEnumerator ShowIntro(  )
	{
		GameManager.NotOKToExit();
		GameManager.HideHUD();
		yield return new WaitForSeconds( 2f );
		// The same clip check guards the later Stop, so musicChannel is only used after it has
		// been assigned.
		if( music.audioClip != null )
		{
			musicChannel = AudioManager.FindFreeChannel( AudioManager.channelAmbientStart, AudioManager.channelAmbientEnd );
			AudioManager.Play( music, musicChannel );
		}
		yield return new WaitForSeconds( 2 );
		ShowSprite( 0 );
		yield return new WaitForSeconds( 0.3f );
		ShowSprite( 1 );
		yield return new WaitForSeconds( 0.3f );
		ShowSprite( 2 );
		yield return new WaitForSeconds( 0.3f );
		ShowSprite( 3 );
		yield return new WaitForSeconds( 2.5f );
		StartCoroutine( HideSprites( true ) );
		if( music.audioClip != null )
			AudioManager.Stop( musicChannel, 2 );
		yield return new WaitForSeconds( 1f );
		GameManager.ShowHUD();
		GameManager.OKToExit();
		State.boathouseIntroShown = true;
	}
	
	/// <summary>
	/// With fade, each sprite is first made fully opaque, its alpha is tweened to zero over one
	/// second, and the renderers are disabled only after that wait. Without fade, they are disabled
	/// at once.
	/// </summary>
	public virtual IEnumerator HideSprites( bool fade )
	{
		if( fade == true )
		{
			for( var i = 0; ( i < spriteList.Length ); i++ )
			{
				var color = spriteList[ i ].GetComponent<Renderer>().material.color;
				spriteList[ i ].GetComponent<Renderer>().material.color = new Color( color.r, color.g, color.b, 1 );
				iTween.ColorTo( spriteList[ i ], iTween.Hash( "a", 0, "easeType", "easeInQuad", "time", 1 ) );
			}
			yield return new WaitForSeconds( 1 );
		}
		for( var i = 0; ( i < spriteList.Length ); i++ )
			spriteList[ i ].GetComponent<Renderer>().enabled = false;
	}
	
	public virtual void HideSprites(  )
	{
		StartCoroutine( HideSprites( false ) );
	}
	
	/// <summary>
	/// Enables only the sprite at index, so an index outside the list hides them all.
	/// </summary>
	public virtual void ShowSprite( int index )
	{
		for( int i = 0; ( i < spriteList.Length ); i++ )
			spriteList[ i ].GetComponent<Renderer>().enabled = ( i == index );
	}
	
}
