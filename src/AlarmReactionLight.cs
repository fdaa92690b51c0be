/*
 * One reaction-game light, invisible at alpha 0, whose Blink coroutine shows it for 0.3 seconds
 * with an optional sound; AlarmReactionLock starts Blink and matches this index against button
 * presses.
 */
using UnityEngine;
using System.Collections;

public class AlarmReactionLight : MonoBehaviour {

    public int index;
    public AudioClip blinkSound;

	public void Start () {
        Color color = GetComponent<Renderer>().material.color;
        color.a = 0;
        GetComponent<Renderer>().material.color = color;
	}

	public void Update () {}

    public IEnumerator Blink() {
		GameManager.NotOKToExit();
		if (blinkSound != null) AudioManager.Play(blinkSound);

        Color color = GetComponent<Renderer>().material.color;
        color.a = 1;
        GetComponent<Renderer>().material.color = color;

        yield return new WaitForSeconds(0.3f);

        color = GetComponent<Renderer>().material.color;
        color.a = 0;
        GetComponent<Renderer>().material.color = color;

		GameManager.OKToExit();
    }

}
