/*
 * Opens the Door on this object one second after start unless it is locked, and closes it again on
 * going back.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class Box : MonoBehaviour
{
	private Door doorScript;
	
	
	public virtual void Start(  )
	{
		doorScript = ( ( Door )( this.GetComponent( typeof( Door ) ) ) );
		if( !doorScript.IsLocked() )
			StartCoroutine( OpenDoor() );
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
	private IEnumerator OpenDoor(  )
	{
		yield return new WaitForSeconds( 1 );
		// Checked after the wait, because the door may have been opened in the meantime.
		if( !doorScript.IsOpened() )
			doorScript.Open();
	}
	
	
	public virtual void OnGoBack(  )
	{
		if( doorScript.IsOpened() == true )
			doorScript.Close();
	}
	
}
