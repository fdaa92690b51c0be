using UnityEngine;

[System.Serializable]
public class CottageDoor : MonoBehaviour
{
	// Use this for initialization
	public virtual void  Start ()
	{
	
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	
	}
	
	public virtual void  OnGoBack()
	{
		// Only children named exactly "Door" that are currently open are closed when leaving.
		Door[] doorList = GetComponentsInChildren<Door>();
		for(int i=0; i< doorList.Length; i++)
			if(doorList[i].name == "Door" && doorList[i].IsOpened())
				doorList[i].Close();
	}
}
