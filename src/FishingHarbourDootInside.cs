/*
 * Clicking picks the next scene from saved progress: the video if it isn't shown yet, the
 * chapter-complete scene unless both flags are set, otherwise the overview.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FishingHarbourDootInside : MonoBehaviour
{
	public virtual void  Start ()
	{
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual void  OnMouseDown ()
	{
		if (!State.video1Shown) GameManager.GotoVideoScene("Video1","Chapter1Completed");
		else if (!State.chapter1Completed || !State.purchased) GameManager.GotoScene("Chapter1Completed");
		else GameManager.GotoScene("FishingHarbourBouthouseOverview");
	}
}
