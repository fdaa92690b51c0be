/*
 * Each frame, checks whether every listed piano button has been pressed at least once, then shows
 * the in-tune message a single time.
 */
using System;
using UnityEngine;

[Serializable]
public class Piano : MonoBehaviour
{
	public GameObject[] pianoButtonList;
	public Message inTuneMessage;
	private bool inTuneMessageShown;
	
	public virtual void Start(  )
	{
		inTuneMessageShown = false;
	}
	
	
	public virtual void Update(  )
	{
		if( !inTuneMessageShown && inTuneMessage != null )
		{
			// An empty button list counts as all pressed.
			bool allPressed = true;
			for( int i = 0; ( i < pianoButtonList.Length ); i++ )
			{
				if( !pianoButtonList[ i ].GetComponent<PianoButton>().pressed )
				{
					allPressed = false;
					break;
				}
			}
			if( allPressed == true )
			{
				inTuneMessageShown = true;
				MessageManager.Show( inTuneMessage, 1f );
			}
		}
	}
	
}
