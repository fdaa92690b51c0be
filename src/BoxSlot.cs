/*
 * Runs one column of a box lock: clicking the slot drops a piece in, clicking a piece takes the
 * top one out, and after each change every BoxSlot under the same parent is checked against its
 * target count to unlock the door. Each slot's piece count is saved in State under its index and
 * replayed without animation at Start. The adding and removing flags allow one change at a time
 * per slot, and doorLocked, refreshed every frame, lets changes through only while the door is
 * locked.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoxSlot : MonoBehaviour
{
	public int index;
	public GameObject slotPiecePrefab;
	public GameObject boxTopHole;
	public GameObject boxBottomHole;
	public int correctValue = 9;
	public AudioClip insertSound;
	public AudioClip rollingSound;
	public AudioClip removeSound;
	public Message unlockMessage;
	public AudioClip unlockSound;
	public Message unlockedMessage;
	
	private UnityScript.Lang.Array pieceList = new UnityScript.Lang.Array();
	private bool adding; // To avoid start a new piece addition while another one is not finished
	private bool removing;
	private bool doorLocked;
	private GameManager gameManagerScript;
	private Door doorScript;
	
	public virtual void  Start ()
	{
		gameManagerScript = (GameManager) UnityEngine.GameObject.Find("GameManager").GetComponent(typeof(GameManager));
		
		// Saved counts are replayed with byPlayer false; that path never yields, so each
		// StartCoroutine runs to the end at once and clears adding before the next call.
		int numPieces = State.fishingHarbourBoxSlotPieceList[index];
		for (int i = 0; i < numPieces; i++) {
			StartCoroutine(AddPiece(false));
		}
		
		doorScript = (Door) UnityEngine.GameObject.Find("Box").GetComponent(typeof(Door));
	}
	
	public virtual void Update()
	{
		doorLocked = Door.IsLocked("FishingHarbourDoor");
	}
	
	public virtual void OnMouseDown()
	{
		if (!doorLocked) MessageManager.Show(unlockedMessage); else AddPiece();
	}

	// Outside functions
	public virtual int GetValue() {
		return pieceList.length;
	}
	
	public virtual System.Collections.IEnumerator AddPiece(bool byPlayer)
	{
		if (removing) yield break;
		if (adding) yield break;
		// A slot holds at most eight pieces; a saved count above eight adds only eight.
		if (pieceList.length >= 8) yield break;
		// For player additions, adding stays true until OnAddPieceComplete clears it when the
		// tween ends.
		adding = true;
		
		if (byPlayer && insertSound != null) AudioManager.Play(insertSound);

		// Instantiate new piece
		GameObject piece = (GameObject) Instantiate(slotPiecePrefab);
		(piece.GetComponent(typeof(BoxSlotPiece)) as BoxSlotPiece).slot = gameObject;
		// Set position and place it in hierarchy
		piece.transform.parent = gameObject.transform;
		// Player-added pieces start at y 470 and fall from there; restored pieces are moved
		// straight to their place.
		piece.transform.localPosition = new Vector3(0, 470, -1);
		// Push it to the list
		pieceList.Push(piece);
		
		// Move box hole
		if (byPlayer) (boxBottomHole.GetComponent(typeof(BoxBottomHole)) as BoxBottomHole).Remove();
		
		// Setting final position of new piece
		float pieceY = -407 + (((pieceList.length - 1) * 123));
		
		// Pieces stack 123 apart from -407: the first lands at -407, the third at -161, the eighth
		// at 454.
		if (byPlayer) {
			// Only player additions raise the saved count, so replaying it at Start doesn't count
			// pieces twice.
			GameManager.NotOKToExit();
			// Move new piece
			iTween.MoveTo(piece, iTween.Hash("y", pieceY, "speed", 1000, "easetype", "easeInQuad", "oncomplete", "OnAddPieceComplete", "oncompletetarget", gameObject));
		
			// Save game
			State.fishingHarbourBoxSlotPieceList[index] = State.fishingHarbourBoxSlotPieceList[index] + 1;
			
			if (rollingSound != null) {
				yield return new WaitForSeconds(0.1f);
				// A short last roll may have landed (and stopped the sound) during the wait.
				if (adding) AudioManager.Play(rollingSound, true);
			}
			GameManager.OKToExit();
		} else {
			piece.transform.localPosition = new Vector3(piece.transform.localPosition.x, pieceY, piece.transform.localPosition.z);
			adding = false;
		}
	}
	
	public virtual void AddPiece()
	{
		StartCoroutine(AddPiece(true));
	}
	
	public virtual void OnAddPieceComplete()
	{
		// iTween calls this when the fall ends; it stops the looped rolling sound, checks the
		// lock, then frees the slot for the next change.
		if (rollingSound != null) AudioManager.Stop(rollingSound);
		StartCoroutine(TryToUnlock());
		adding = false;
	}
	
	public virtual System.Collections.IEnumerator TryToUnlock()
	{
		// Get all slots
		BoxSlot[] boxSlotScriptList = gameObject.transform.parent.GetComponentsInChildren<BoxSlot>();
		bool allCorrect = true;
		for (int i = 0; i < boxSlotScriptList.Length; i++) {
			BoxSlot boxSlotScript = boxSlotScriptList[i];
			// Every slot under the parent, this one included, must hold exactly its correctValue
			// pieces; the first mismatch ends the check.
			if (boxSlotScript.GetValue() != boxSlotScript.correctValue) {
				allCorrect = false;
				break;
			}
		}
		
		if (allCorrect) {
			GameManager.NotOKToExit();
			GameManager.HideHUD();
			
			// Unlock door
			Door.Unlock("FishingHarbourDoor");
			doorLocked = false;
			MessageManager.Show(unlockMessage);
			if (unlockSound != null) AudioManager.Play(unlockSound);
			
			// After two seconds the box's Door, found at Start, is closed and the scene changes.
			yield return new WaitForSeconds(2);
			doorScript.Close();
			GameManager.OKToExit();
			GameManager.GotoScene("FishingHarbourDoor");
		}
	}
	
	public virtual void RemovePiece()
	{
		if (adding) return;
		if (removing) return;
		
		// Verify that we have some piece to remove
		if (pieceList.length == 0) return;		
		
		if (!doorLocked) MessageManager.Show(unlockedMessage); else {
			removing = true;
			if (removeSound != null) AudioManager.Play(removeSound);
			
			// Only the last pushed piece, the topmost, is removed, and the saved count is kept
			// from going below zero.
			GameObject piece = (GameObject) pieceList.Pop();
			Destroy(piece);
			(boxTopHole.GetComponent(typeof(BoxTopHole)) as BoxTopHole).Add();
			
			// Save game
			if (State.fishingHarbourBoxSlotPieceList[index] > 0) State.fishingHarbourBoxSlotPieceList[index] = State.fishingHarbourBoxSlotPieceList[index] - 1;
			StartCoroutine(TryToUnlock());
			// Nothing in this branch waits, so removing is set and cleared within the same call.
			removing = false;
		}
	}
}
