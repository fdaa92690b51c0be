/*
 * One cell of a grid puzzle inside the safebox. Its state is mirrored into
 * State.cottageSafeboxButtonStateList at its pos, and Update draws the down and selected sprites
 * from that state every frame. Clicking an unselected cell makes it the single selection and
 * replaces any earlier one. Clicking the selected cell clears it. Clicking a down cell two steps
 * in a straight line from the selection, with an unselected cell between them, presses the middle
 * and selected cells down and frees this one.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class SafeboxButton : MonoBehaviour
{
	public Vector2 pos;
	/// <summary>
	/// Per-cell state codes; Update renders unlocked the same as down.
	/// </summary>
	[NonSerialized] public static int STATE_UNSELECTED = 0;
	[NonSerialized] public static int STATE_SELECTED = 1;
	[NonSerialized] public static int STATE_DOWN = 2;
	[NonSerialized] public static int STATE_UNLOCKED = 3;
	public int state = STATE_UNSELECTED;
	public GameObject downButton;
	public GameObject selectedButton;
	public AudioClip pressSound;
	private GameObject safebox;
	private Safebox safeboxScript;
	private bool selecting;
	
	
	/// <summary>
	/// Done in Awake so the references exist before Start or any click; it needs an object named
	/// "Safebox" that carries a Safebox component.
	/// </summary>
	public virtual void Awake(  )
	{
		safebox = GameObject.Find( "Safebox" );
		safeboxScript = ( ( Safebox )( safebox.GetComponent( typeof( Safebox ) ) ) );
	}
	
	
	public virtual void Start(  )
	{
		// pos components are truncated to grid indices, so (2.7, 1) reads cell [2, 1].
		state = State.cottageSafeboxButtonStateList[ ( ( int )( pos.x ) ) , ( ( int )( pos.y ) ) ];
	}
	
	
	public virtual void Update(  )
	{
		downButton.GetComponent<Renderer>().enabled = ( ( state == STATE_DOWN ) || ( state == STATE_UNLOCKED ) );
		selectedButton.GetComponent<Renderer>().enabled = ( state == STATE_SELECTED );
	}
	
	public virtual void PressDown( bool down )
	{
		if( down )
			state = STATE_DOWN;
		else
			state = STATE_UNSELECTED;
		State.cottageSafeboxButtonStateList[ ( ( int )( pos.x ) ) , ( ( int )( pos.y ) ) ] = state;
	}
	
	public virtual void PressDown(  )
	{
		PressDown( true );
	}
	
	public virtual bool IsPressedDown(  )
	{
		return ( state == STATE_DOWN );
	}
	
	public virtual IEnumerator Select(  )
	{
		state = STATE_SELECTED;
		State.cottageSafeboxButtonStateList[ ( ( int )( pos.x ) ) , ( ( int )( pos.y ) ) ] = state;
		// The state is stored even while a highlight fade is running; only the repeated fade is
		// skipped.
		if( selecting )
			yield break;
		
		selecting = true;
		var color = selectedButton.GetComponent<Renderer>().material.color;
		selectedButton.GetComponent<Renderer>().material.color = new Color( color.r, color.g, color.b, 0 );
		// Fades the highlight from alpha 0 to 0.6 over 0.1 seconds.
		iTween.ColorTo( selectedButton, iTween.Hash( "a", 0.6f, "time", 0.1f, "easetype", "easeInQuad" ) );
		yield return new WaitForSeconds( 0.1f );
		selecting = false;
	}
	
	public virtual void Unselect(  )
	{
		state = STATE_UNSELECTED;
		State.cottageSafeboxButtonStateList[ ( ( int )( pos.x ) ) , ( ( int )( pos.y ) ) ] = state;
		selecting = false;
		iTween.Stop( selectedButton );
	}
	
	public virtual void Unlock( bool effects )
	{
		state = STATE_UNLOCKED;
		State.cottageSafeboxButtonStateList[ ( ( int )( pos.x ) ) , ( ( int )( pos.y ) ) ] = state;
	}
	
	public virtual void Unlock(  )
	{
		Unlock( true );
	}
	
	public virtual void OnMouseDown(  )
	{
		// Clicks are ignored once the safebox is unlocked.
		if( !safeboxScript.IsLocked() )
			return ;
		
		if( ( state == STATE_UNSELECTED ) )
		{
			if( ( safeboxScript.HasSelectedButton() == true ) )
			{
				var selectedButton = safeboxScript.GetSelectedButton();
				selectedButton.GetComponent<SafeboxButton>().Unselect();
				safeboxScript.UnselectButton();
			}
			StartCoroutine( Select() );
			if( pressSound != null )
				AudioManager.Play( pressSound );
			safeboxScript.SelectButton( this.gameObject );
			return ;
		}
		if( ( state == STATE_SELECTED ) )
		{
			Unselect();
			if( pressSound != null )
				AudioManager.Play( pressSound );
			safeboxScript.UnselectButton();
			return ;
		}
		// A down cell reacts only while some cell is selected; a click on an unlocked cell matches
		// no branch.
		if( ( ( state == STATE_DOWN ) && ( safeboxScript.HasSelectedButton() == true ) ) )
		{
			SafeboxButton selectedButton = ( ( SafeboxButton )( safeboxScript.GetSelectedButton().GetComponent( typeof( SafeboxButton ) ) ) );
			SafeboxButton downButton = null;
			// Example: selection at (1,3) and this cell at (3,3) give dx 2 and dy 0, so the middle
			// cell is (2,3).
			int dx = ( int )Mathf.Abs( selectedButton.pos.x - pos.x );
			int dy = ( int )Mathf.Abs( selectedButton.pos.y - pos.y );
			Vector2 neighborPos = new Vector2(  );
			if( ( dx == 2 ) && ( dy == 0 ) )
			{
				if( ( selectedButton.pos.x < pos.x ) )
					neighborPos = new Vector2( pos.x - 1, pos.y );
				else
					neighborPos = new Vector2( pos.x + 1, pos.y );
				downButton = ( ( SafeboxButton )( safeboxScript.FindButton( neighborPos ).GetComponent( typeof( SafeboxButton ) ) ) );
			}
			else if( ( dx == 0 ) && ( dy == 2 ) )
			{
				if( ( selectedButton.pos.y < pos.y ) )
					neighborPos = new Vector2( pos.x, pos.y - 1 );
				else
					neighborPos = new Vector2( pos.x, pos.y + 1 );
				downButton = ( ( SafeboxButton )( safeboxScript.FindButton( neighborPos ).GetComponent( typeof( SafeboxButton ) ) ) );
			}
			// Any other distance or a diagonal leaves downButton null, so nothing changes.
			if( ( downButton != null && ( downButton.state == STATE_UNSELECTED ) ) )
			{
				// The middle and selected cells go down, the selection is cleared, and this cell
				// becomes unselected.
				downButton.PressDown();
				safeboxScript.UnselectButton();
				selectedButton.PressDown();
				this.PressDown( false );
				if( pressSound != null )
					AudioManager.Play( pressSound );
			}
			return ;
		}
	}
	
}
