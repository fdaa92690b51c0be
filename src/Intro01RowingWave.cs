/*
 * After startTime, repeatedly pulses the renderer's alpha from its starting value to that value
 * plus alphaDelta and back, each half taking fadeTime / 2. With defaults and a starting alpha of
 * 1, it fades to 0 and back every 3 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Intro01RowingWave : MonoBehaviour {
    public float startTime = 0.0f;
    public float alphaDelta = -1.0f;
    public float fadeTime = 3;

	private float orgAlpha;
	
	public virtual void Start () {
	    orgAlpha = GetComponent<Renderer>().material.color.a;
		StartCoroutine(Run());
	}
	
	public virtual void Update() {
	}
	
	public virtual IEnumerator Run() {
		yield return(new WaitForSeconds(startTime));
		while (true) {
			// A weird check, but seems to be required, otherwise there's errors here after leaving scene.
			if (gameObject == null) break;
			iTween.ColorTo(gameObject, iTween.Hash(
				"a", orgAlpha + alphaDelta,
				"easeType", "easeInOutQuad",
				"time", fadeTime / 2,
				"looptype", "none"
			));
			// Waiting exactly the tween's duration lets each tween finish before the opposite one
			// starts.
			yield return(new WaitForSeconds(fadeTime / 2));
			iTween.ColorTo(gameObject, iTween.Hash(
				"a", orgAlpha,
				"easeType", "easeInOutQuad",
				"time", fadeTime / 2,
				"looptype", "none"
			));
			yield return(new WaitForSeconds(fadeTime / 2));
		}
	}
}
