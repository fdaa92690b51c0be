/*
 * Plays a falling-piece animation at the box's top hole: the piece stays hidden, and each Add
 * shows it, resets it to its starting height, moves it 200 units down, then hides it again. A
 * second Add during the movement is ignored.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BoxTopHole : MonoBehaviour
{
	public GameObject piece;
	
	private bool adding;
	private Vector3 orgPos;
	
	public virtual void  Start ()
	{
		orgPos = piece.transform.position;
		piece.GetComponent<Renderer>().enabled = false;
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual void Add()
	{
		if (adding) return;
		
		adding = true;
		
		piece.GetComponent<Renderer>().enabled = true;
		piece.transform.position = new Vector3(piece.transform.position.x, orgPos.y, piece.transform.position.z);
		iTween.MoveBy(piece, iTween.Hash("y", -200, "speed", 1000, "easetype", "easeInQuad", "oncomplete", "OnAddComplete", "oncompletetarget", gameObject));
	}
	
	public virtual void OnAddComplete()
	{
		piece.GetComponent<Renderer>().enabled = false;
		adding = false;
	}
}
