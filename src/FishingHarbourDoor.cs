/*
 * An empty behaviour whose Start and Update do nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class FishingHarbourDoor : MonoBehaviour
{
	public virtual void  Start ()
	{
	}
	
	public virtual void  Update ()
	{
	}
}
