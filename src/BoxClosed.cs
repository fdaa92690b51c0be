/*
 * Each frame, shows this renderer only while the door keyed "FishingHarbourBox" is unlocked.
 */
using System;
using UnityEngine;

[Serializable]
public class BoxClosed : MonoBehaviour
{
	
	public virtual void Start(  )
	{
		
	}
	
	
	public virtual void Update(  )
	{
		this.GetComponent<Renderer>().enabled = ( Door.IsLocked( "FishingHarbourBox" ) == false );
	}
	
}
