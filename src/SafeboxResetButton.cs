/*
 * A push button that resets the safebox. Pressing swaps the up sprite for the down sprite and
 * plays a sound, and releasing restores them. A full click, pressed and released on the same
 * collider, calls Safebox.Reset.
 */
using System;
using UnityEngine;

[Serializable]
public class SafeboxResetButton : MonoBehaviour
{
	public GameObject upButton;
	public GameObject downButton;
	public AudioClip pressSound;
	private GameObject safebox;
	private Safebox safeboxScript;
	
	
	public virtual void Awake(  )
	{
		safebox = GameObject.Find( "Safebox" );
		safeboxScript = ( ( Safebox )( safebox.GetComponent( typeof( Safebox ) ) ) );
	}
	
	
	public virtual void Start(  )
	{
		upButton.GetComponent<Renderer>().enabled = true;
		downButton.GetComponent<Renderer>().enabled = false;
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
	
	public virtual void OnMouseDown(  )
	{
		// While the safebox is unlocked, press feedback is skipped, but OnMouseUpAsButton still
		// calls Reset.
		if( !safeboxScript.IsLocked() )
			return ;
		
		if( pressSound != null )
			AudioManager.Play( pressSound );
		upButton.GetComponent<Renderer>().enabled = false;
		downButton.GetComponent<Renderer>().enabled = true;
	}
	
	
	public virtual void OnMouseUp(  )
	{
		upButton.GetComponent<Renderer>().enabled = true;
		downButton.GetComponent<Renderer>().enabled = false;
	}
	
	
	public virtual void OnMouseUpAsButton(  )
	{
		safeboxScript.Reset();
	}
	
}
