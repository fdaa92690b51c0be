/*
 * A reaction-game button drawn at alpha 0.2 that flashes fully opaque for 0.1 seconds when clicked
 * and then hands its gameObject to the AlarmReactionLock on reaction, which compares its index
 * with the blinked lights.
 */
using UnityEngine;
using System.Collections;

public class AlarmReactionButton : MonoBehaviour {

    public int index;
    public GameObject reaction;
	public AudioClip pressSound;

	public void Start () {
        Color color = GetComponent<Renderer>().material.color;
        color.a = 0.2f;
        GetComponent<Renderer>().material.color = color;
	}

	public void Update () {}

    public void OnMouseDown() {
        StartCoroutine(Press());
    }

	private IEnumerator Press() {
		GameManager.NotOKToExit();
		if (pressSound != null) AudioManager.Play(pressSound);
        Color color = GetComponent<Renderer>().material.color;
        color.a = 1;
        GetComponent<Renderer>().material.color = color;

        yield return new WaitForSeconds(0.1f);

        color = GetComponent<Renderer>().material.color;
        color.a = 0.2f;
        GetComponent<Renderer>().material.color = color;

        ((AlarmReactionLock)reaction.GetComponent(typeof(AlarmReactionLock))).ButtonPress(gameObject);
		GameManager.OKToExit();
    }

}
