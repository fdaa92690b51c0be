using System;
using UnityEngine;

[System.Serializable]
public class BoxSlotPiece : MonoBehaviour
{
	[UnityEngine.HideInInspector]
	public GameObject slot;
	private static bool removing;
	
	public virtual void  Start ()
	{
	}
	
	public virtual void  Update ()
	{
	}
	
	/// <summary>
	/// A click on a piece forwards to its owning slot, which removes that slot's top piece rather
	/// than this one.
	/// </summary>
	public virtual void  OnMouseDown ()
	{
		// Send the remove message to the random slot script
		if (slot != null) {
			(slot.GetComponent(typeof(BoxSlot)) as BoxSlot).RemovePiece();
		}
	}
}
