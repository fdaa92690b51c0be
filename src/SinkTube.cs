/*
 * A click shows the configured text as a message; while it stays empty, as the constructor sets
 * it, clicks do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class SinkTube : MonoBehaviour
{
	public string stuckedMessage;
	
	public SinkTube(  ) {
		stuckedMessage = string.Empty;
	}
	
	
	public virtual void Start(  )
	{
		
	}
	
	
	public virtual void Update(  )
	{
		
	}
	
	
	public virtual void OnMouseDown(  )
	{
		if( stuckedMessage != string.Empty )
			MessageManager.Show( stuckedMessage );
	}
	
}
