using UnityEngine;
using System.Collections;

[System.Serializable]
public class Intro02BoatWave : MonoBehaviour {
    public float startTime = 0.0f;
    public float skewToPercent = 0.75f;
    public float skewTime = 10;

	private float height;
	private float moveDelta;
	private Vector3 orgPosition;
	private float orgScaleY;
	
	public virtual void Start () {
	    height = GetComponent<Renderer>().bounds.size.y;
	    // Shrinking by scale from the centre leaves a gap at the bottom; moving down by half the
	    // lost height keeps the bottom edge in place. E.g. height 4 and 0.75 give a move of 0.5.
	    moveDelta = (1 - skewToPercent) * height / 2; 
	    orgPosition = gameObject.transform.position;
	    orgScaleY = gameObject.transform.localScale.y;
		StartCoroutine(Run());
	}
	
	public virtual void Update() {
	}
	
	public virtual IEnumerator Run() {
		yield return(new WaitForSeconds(startTime));
	    while (true) {
			// A weird check, but seems to be required, otherwise there's errors here after leaving scene.
			if (gameObject == null) break;
			iTween.ScaleBy(gameObject, iTween.Hash(
				"y", skewToPercent,
				"easeType", "easeInOutQuad",
				"time", skewTime / 2,
				"looptype", "none"
			));
			iTween.MoveBy(gameObject, iTween.Hash(
				"y", -moveDelta,
				"easeType", "easeInOutQuad",
				"time", skewTime / 2,
				"looptype", "none"
			));
			yield return(new WaitForSeconds(skewTime / 2));
	    	
			// Scale and position return to their starting values, so drift from earlier cycles never
			// builds up.
			iTween.ScaleTo(gameObject, iTween.Hash(
				"y", orgScaleY,
				"easeType", "easeInOutQuad",
				"time", skewTime / 2,
				"looptype", "none"
			));
			iTween.MoveTo(gameObject, iTween.Hash(
				"y", orgPosition.y,
				"easeType", "easeInOutQuad",
				"time", skewTime / 2,
				"looptype", "none"
			));
			yield return(new WaitForSeconds(skewTime / 2));
		}
	}
}
