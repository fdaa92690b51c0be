/*
 * Runs a press-and-hold map puzzle. Each press hides the raised image and starts the press sound,
 * and each release restores it and records how long the press lasted. On the fourth recorded
 * release the Unlock coroutine slides the open image 250 units along x and shows the unlock
 * message. It then marks the map as owned and reveals the map button and its tooltip, blocking
 * game exit while it runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BeachMapPuzzle : MonoBehaviour
{
	public GameObject up;
	public GameObject down;
	public GameObject open;
	public AudioClip downSound;
	public AudioClip upSound;
	public AudioClip unlockSound;
	public Message unlockMessage;
	
	/// <summary>
	/// Holds press start times that releases turn into hold durations; after each fourth entry it
	/// is trimmed back to three.
	/// </summary>
	UnityScript.Lang.Array downHistory = new UnityScript.Lang.Array();
	bool unlocking;
	
	public virtual void Start ()
	{
		up.GetComponent<Renderer>().enabled = true;
		open.GetComponent<Renderer>().enabled = false;
	}
	
	public virtual void Update ()
	{}
	
	public virtual void OnMouseDown ()
	{
		up.GetComponent<Renderer>().enabled = false;

		if (downSound != null)
        	if (AudioManager.IsPlaying(downSound) == -1)
        		AudioManager.Play(downSound, true);
		
		downHistory.Push(Time.time);
	}
	
	public virtual void OnMouseUp ()
	{
		up.GetComponent<Renderer>().enabled = true;
		
		if (downSound != null)
			AudioManager.Stop(downSound);
			
		if (upSound != null)
			AudioManager.Play(upSound);
		
		// Overwrites the press time with the hold length; pressed at 3.0 s and released at 3.4 s
		// stores 0.4.
		float startTime = (float) downHistory[downHistory.length - 1];
		downHistory[downHistory.length - 1] = Time.time - startTime;

		if (downHistory.length == 4)
		{
			StartCoroutine(Unlock());
			downHistory.RemoveAt(0);
		}
	}
	
	IEnumerator Unlock ()
	{
		// Guards against overlapping runs, since every later release also reaches four entries.
		if (unlocking == true)
			yield break;
		
		unlocking = true;
		GameManager.NotOKToExit();
		
		yield return new WaitForSeconds(0.5f);
		
		if (unlockSound != null)
		{
			AudioManager.Play(unlockSound, false);
			yield return new WaitForSeconds(unlockSound.length);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		open.GetComponent<Renderer>().enabled = true;
			
		iTween.MoveBy
	    (
	    	open,
	    	iTween.Hash
	  		(
	    		"x", 250,
	    		"time", 0.2f,
	    		"easetype", "easeOutQuad"
	    	)
   		);
   		
   		yield return new WaitForSeconds(1);
   		
   		if (unlockMessage != null)
   			MessageManager.Show(unlockMessage);
   			
   		yield return new WaitForSeconds(1);
   		
   		GetComponent<Renderer>().enabled = false;
		up.GetComponent<Renderer>().enabled = false;
		open.GetComponent<Renderer>().enabled = false;
		
		State.hasMap = true;
		GameObject.Find("MapButton").GetComponent<MapButton>().Show();
		GameObject.Find("MapButton").GetComponent<MapButton>().Grow();
		
		yield return new WaitForSeconds(0.5f);
		
		GameObject.Find("MapButtonTooltip").GetComponent<MapButtonTooltip>().Show();
		unlocking = false;
		
		gameObject.SetActive(false);
		GameManager.OKToExit();
	}
}
