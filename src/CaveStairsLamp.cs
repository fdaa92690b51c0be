/*
 * Drifts the object endlessly: Update starts Move whenever none is running, and Move tweens the
 * object to a random point over moveTime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CaveStairsLamp : MonoBehaviour {
	public float moveTime;
	private bool	moving;

	public CaveStairsLamp (){
		moveTime = 3;
	}
	
	public virtual void Start (){
	}

	public virtual void Update (){
		if (!moving)
			StartCoroutine(Move());
	}

	public virtual IEnumerator Move (){
		moving = true;

		// Integer Random.Range excludes its upper bound, so coordinates fall in -300..299.
		int x = Random.Range(-300, 300);
		int y = Random.Range(-300, 300);

		iTween.MoveTo(gameObject, iTween.Hash("x", x, "y", y, "time", moveTime, "easeType", "easeOutQuad"));

		yield return new WaitForSeconds(moveTime);
		
		moving = false;
	}
}
