/*
 * Drops a piece back into place: Remove lifts it 200 units and tweens it back down to the Y it had
 * at start.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BoxBottomHole : MonoBehaviour
{
	public GameObject piece;
	private bool removing;
	private Vector3 orgPos;
	
	
	public virtual void Start(  )
	{
		orgPos = piece.transform.position;
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
	
	public virtual void Remove(  )
	{
		// Repeat calls are ignored until the tween's completion callback clears the flag.
		if( removing == true )
			return ;
		
		removing = true;
		piece.transform.position = new Vector3( piece.transform.position.x, ( piece.transform.position.y + 200 ), piece.transform.position.z );
		// oncompletetarget points the callback at this object, so OnRemoveComplete here ends the
		// removal.
		iTween.MoveTo( piece, iTween.Hash( "y", orgPos.y, "speed", 1000, "easetype", "easeInQuad", "oncomplete", "OnRemoveComplete", "oncompletetarget", this.gameObject));
	}
	
	public virtual void OnRemoveComplete(  )
	{
		removing = false;
	}
	
}
