/*
 * Works like the first shed lock but checks the Numbers components on numbersList and shakes
 * harder. Once every one reports correct, it sets State.shedPadLock2Unlocked, waits 0.5 s, plays
 * the sound, shakes and starts PadLock.TryToUnlock. A flag already set at Start skips the effects.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Lock2 : MonoBehaviour
{
	public GameObject[] numbersList;
	public AudioClip unlockSound;
	public GameObject padLock;
	
	GameManager gameManagerScript;
	
	// Use this for initialization
	public virtual void  Start ()
	{
		gameManagerScript = (GameManager)GameObject.Find("GameManager").GetComponent(typeof(GameManager));
		if(State.shedPadLock2Unlocked)
			StartCoroutine(Unlock(false));
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
		if(!State.shedPadLock2Unlocked)
		{
			int i;
			for(i=0; i<numbersList.Length; i++)
				if(!((Numbers)numbersList[i].GetComponent(typeof(Numbers))).IsCorrect())
					break;
			// The counter reaches Length only if every Numbers component is correct, which
			// includes an empty list.
			if(i == numbersList.Length)
				Unlock();
		}
	}
	
	IEnumerator Unlock(bool byPlayer)
	{
		// The flag is set before waiting, so later Update calls skip the check instead of starting
		// more unlocks.
		State.shedPadLock2Unlocked = true;
		if(byPlayer)
		{
			yield return new WaitForSeconds(0.5f);
			if(unlockSound != null)
				AudioManager.Play(unlockSound, false);
			// The moves of +10, -20 and +10 return the lock to its starting height after about
			// 0.27 s.
			iTween.MoveBy(gameObject, iTween.Hash("y", 10, "easeType", "easeOutQuad", "time", 0.07f));
			iTween.MoveBy(gameObject, iTween.Hash("y", -20, "easeType", "easeOutQuad", "time", 0.07f, "delay", 0.1f));
			iTween.MoveBy(gameObject, iTween.Hash("y", 10, "easeType", "easeOutQuad", "time", 0.07f, "delay", 0.2f));
			StartCoroutine(((PadLock)padLock.GetComponent(typeof(PadLock))).TryToUnlock());
		}
	}
	
	void  Unlock()
	{
		StartCoroutine(Unlock(true));
	}
	
	public virtual bool  IsUnlocked()
	{
		return State.shedPadLock2Unlocked;
	}
}
