using UnityEngine;

[System.Serializable]
public class CottageDoorInside : MonoBehaviour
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
		// Leads to the chapter end scene until the chapter is marked complete, then to the living
		// room.
		if(!State.chapter2Completed)
			GameManager.GotoScene("Chapter2Completed");
		else
			GameManager.GotoScene("CottageLivingRoom");
	}
}
