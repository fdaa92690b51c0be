using UnityEngine;
using System.Collections;
using System;                    // For [Serializable].

[Serializable]
public class Highlight : MonoBehaviour {
	// Editable properties.
	public float time = 0.5f;	// Pulse time.
	public float minAlpha = 0f;	// Minimum alpha reached during the pulse.

	// Objects.
	public GameObject highlight1;	// linked by Inspector
	public GameObject highlight2;

	// Full alpha selected based on initial color of highlights.
	private Color startColor1;
	private Color startColor2;

	// Use this for initialization
	public IEnumerator Start () {
		// Get the initial color of each highlight.
		startColor1 = highlight1.GetComponent<Renderer>().material.color;
		startColor2 = highlight2.GetComponent<Renderer>().material.color;

		// Start pulses.
		StartCoroutine(Highlight1 ());
		// Highlight2 starts a third of the pulse later, so the two highlights fade out of step.
		// With time 0.5 the offset is about 0.167 seconds.
		yield return new WaitForSeconds (time / 3);
		StartCoroutine(Highlight2 ());
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	// highlight1 pulsing.
	public IEnumerator Highlight1 () {
		while (true) {
			// Fade out.
			iTween.ColorTo(highlight1, iTween.Hash("a", minAlpha, "time", time / 2, "easetype", "easeInQuad"));
			// Each half of the cycle waits as long as its tween, so one full pulse takes time
			// seconds. The loop never ends, so the pulse runs as long as this object is active.
			yield return new WaitForSeconds(time / 2);
			
			// Fade in.
			iTween.ColorTo(highlight1, iTween.Hash("a", startColor1.a, "time", time / 2, "easetype", "easeOutQuad"));
			yield return new WaitForSeconds(time / 2);
		}
	}
	
	// highlight2 pulsing.
	public IEnumerator Highlight2 () {
		while (true) {
			// Fade out.
			iTween.ColorTo(highlight2, iTween.Hash("a", minAlpha, "time", time / 2, "easetype", "easeInQuad"));
			yield return new WaitForSeconds(time / 2);
			
			// Fade in.
			iTween.ColorTo(highlight2, iTween.Hash("a", startColor2.a, "time", time / 2, "easetype", "easeOutQuad"));
			yield return new WaitForSeconds(time / 2);
		}
	}
}
