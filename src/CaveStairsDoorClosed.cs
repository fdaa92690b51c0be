/*
 * Hides the door handle at start. Clicking a still-closed Door scales bg up to full size over 0.7
 * seconds, then shows the handle for 0.7 seconds and hides it again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CaveStairsDoorClosed : MonoBehaviour {
	public GameObject doorHandle;
	public GameObject bg;

	public virtual void Start (){
		doorHandle.GetComponent<Renderer> ().enabled = false;
	}

	public virtual void OnMouseDown (){
		if (!((Door)gameObject.GetComponent(typeof(Door))).IsOpened())
			StartCoroutine(ShowHandle());
	}

	/// <summary>
	/// Public so the handle script can replay this flash.
	/// </summary>
	public virtual IEnumerator ShowHandle (){
		iTween.ScaleTo(bg, iTween.Hash("scale", Vector3.one, "easeType", "easeOutQuad", "time", 0.7f));

		yield return new WaitForSeconds(0.7f);

		doorHandle.GetComponent<Renderer> ().enabled = true;

		yield return new WaitForSeconds(0.7f);

		doorHandle.GetComponent<Renderer> ().enabled = false;

		yield return new WaitForSeconds(0.1f);
	}
}
