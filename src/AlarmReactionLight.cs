using UnityEngine;
using System.Collections;

/// <summary>
/// Light hidden at alpha 0 until blinked. Its index is matched against button indices.
/// </summary>
public class AlarmReactionLight : MonoBehaviour {

    public int index;
    public AudioClip blinkSound;

	public void Start () {
        float alpha = 0;
        Color color = GetComponent<Renderer>().material.color;
        color.a = alpha;
        GetComponent<Renderer>().material.color = color;
	}

	public void Update () {}

    /// <summary>
    /// Shows the light for 0.3 s and blocks exiting meanwhile.
    /// </summary>
    public IEnumerator Blink() {
		GameManager.NotOKToExit();
		if (blinkSound != null) AudioManager.Play(blinkSound);

        float alpha = 1;
        Color color = GetComponent<Renderer>().material.color;
        color.a = alpha;
        GetComponent<Renderer>().material.color = color;

        yield return new WaitForSeconds(0.3f);

        alpha = 0;
        color = GetComponent<Renderer>().material.color;
        color.a = alpha;
        GetComponent<Renderer>().material.color = color;

		GameManager.OKToExit();
    }

}
