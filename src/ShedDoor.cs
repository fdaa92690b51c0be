/*
 * On going back, closes every Door on this object or its children whose object is named "Door".
 */
using System;
using UnityEngine;

[Serializable]
public class ShedDoor : MonoBehaviour
{
	
	public virtual void Start(  )
	{
		
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
	
	public virtual void OnGoBack(  )
	{
		Door[] doors = this.GetComponentsInChildren<Door>();
		for( int i = 0; ( i < doors.Length ); i++ )
		{
			if( ( ( doors[i] ).name == "Door" ) )
				doors[i].Close();
		}
	}
	
}
