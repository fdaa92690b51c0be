using UnityEngine;

/// <summary>
/// No behaviour yet; the component only marks the object.
/// </summary>
[System.Serializable]
public class CottageLocker : MonoBehaviour
{
	// Use this for initialization
	public virtual void  Start ()
	{
	
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	
	}
}
