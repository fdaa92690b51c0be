using UnityEngine;

[System.Serializable]
public class CottageOverviewWell : MonoBehaviour
{
	// Use this for initialization
	public virtual void  Start ()
	{
	
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	
	}
	
	public virtual void  OnMouseDown()
	{
		// The video plays on the first visit only and then continues to the well scene.
		if(!State.video2Shown)
			GameManager.GotoVideoScene("Video2", "CottageWell");
		else
			GameManager.GotoScene("CottageWell");
	}
}
