/*
 * Clicking the box leads to its scene only when its door is unlocked; otherwise the player gets
 * feedback.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FishingHarbourDoorBox : MonoBehaviour
{
	public Message lockedMessage;
	public AudioClip lockedSound;
	
	public virtual void  Start ()
	{
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual IEnumerator  OnMouseDown ()
	{
		// When locked, the optional sound plays and gets half a second before the optional message
		// appears.
		if (Door.IsLocked("FishingHarbourBox",true)) {
			if (lockedSound != null) {
				AudioManager.Play(lockedSound);
				yield return new WaitForSeconds(0.5f);
			}
			if (lockedMessage != null) MessageManager.Show(lockedMessage);
		}
		else GameManager.GotoScene("FishingHarbourBox");
	}
}
