using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class CottageWell : MonoBehaviour
{
	public Message video2Message;
	
	
	public virtual void Start(  )
	{
		// Shows the message and unlocks the video only on the first visit.
		if( !State.video2Shown )
		{
			State.video2Shown = true;
			State.video2Unlocked = true;
			if( !RuntimeServices.EqualityOperator( video2Message, null ) )
				MessageManager.Show( video2Message );
		}
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
}
