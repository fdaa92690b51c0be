/*
 * Polls every frame whether all Switch components on switchList report correct. Once they do, it
 * sets State.shedPadLock1Unlocked, waits 0.5 s, plays the sound, shakes the object and starts
 * PadLock.TryToUnlock. If the flag is already set at Start, Unlock(false) runs with no sound or
 * animation.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Lock1 : MonoBehaviour
{
	public GameObject[] switchList;
	public AudioClip unlockSound;
	public GameObject padLock;
	
	GameManager gameManagerScript;
	
	// Use this for initialization
	public virtual void  Start ()
	{
		gameManagerScript = (GameManager)GameObject.Find("GameManager").GetComponent(typeof(GameManager));
		if(State.shedPadLock1Unlocked)
			StartCoroutine(Unlock(false));
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
		if(!State.shedPadLock1Unlocked)
		{
			int i;
			for(i=0; i<switchList.Length; i++)
				if(!((Switch)switchList[i].GetComponent(typeof(Switch))).IsCorrect())
					break;
			// The counter reaches Length only when no switch broke the loop; an empty list unlocks
			// on the first frame.
			if(i == switchList.Length)
				Unlock();
		}
	}
	
	IEnumerator Unlock(bool byPlayer)
	{
		// The flag is set before the wait, so Update does not start a second unlock during the 0.5
		// s delay.
		State.shedPadLock1Unlocked = true;
		if(byPlayer)
		{
			yield return new WaitForSeconds(0.5f);
			if(unlockSound != null)
				AudioManager.Play(unlockSound, false);
			// The moves of +5, -10 and +5 are chained by 0.1 s delays and net to zero, so the lock
			// ends where it started.
			iTween.MoveBy(gameObject, iTween.Hash("y", 5, "easeType", "easeOutQuad", "time", 0.07f));
			iTween.MoveBy(gameObject, iTween.Hash("y", -10, "easeType", "easeOutQuad", "time", 0.07f, "delay", 0.1f));
			iTween.MoveBy(gameObject, iTween.Hash("y", 5, "easeType", "easeOutQuad", "time", 0.07f, "delay", 0.2f));
			StartCoroutine(((PadLock)padLock.GetComponent(typeof(PadLock))).TryToUnlock());
		}
	}
	
	void  Unlock()
	{
		StartCoroutine(Unlock(true));
	}
	
	public virtual bool  IsUnlocked()
	{
		return State.shedPadLock1Unlocked;
	}
}
