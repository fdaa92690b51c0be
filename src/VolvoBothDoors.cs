/*
 * Shows this object only while both door-open objects are active, checked every frame.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VolvoBothDoors : MonoBehaviour
{
	public GameObject doorOpen1;
	public GameObject doorOpen2;
	
	public virtual void Start ()
	{
	}
	
	public virtual void Update ()
	{
		if ((doorOpen1.activeSelf == true) && (doorOpen2.activeSelf == true)) 
			gameObject.GetComponent<Renderer>().enabled = true;
		else gameObject.GetComponent<Renderer>().enabled = false;
	}
	
	public virtual void OnGoBack()
	{
		// Closes every Door on this object and its children.
		Door[] doorList = gameObject.GetComponentsInChildren<Door>();
		for (int i=0; i<doorList.Length; i++) doorList[i].Close();
	}
}
