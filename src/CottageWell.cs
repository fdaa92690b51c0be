/*
 * On the first start, marks the second video as shown and unlocked, and shows its message if one
 * is set.
 */
using System;
using UnityEngine;

[Serializable]
public class CottageWell : MonoBehaviour
{
	public Message video2Message;
	
	
	public virtual void Start(  )
	{
		if( !State.video2Shown )
		{
			State.video2Shown = true;
			State.video2Unlocked = true;
			if( video2Message != null )
				MessageManager.Show( video2Message );
		}
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
}
