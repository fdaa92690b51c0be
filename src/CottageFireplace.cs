/*
 * Each frame, shows and enables the belt only when State.beltUsed is set. While it is not set, an
 * opened fireplace Door is closed again after one second, playing closeSound if set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CottageFireplace : MonoBehaviour {
	public GameObject belt;
	public AudioClip closeSound;
	private Door	  doorScript;
	private bool	  closing;
	
	public virtual void Start (){
		doorScript = (Door) GetComponent(typeof(Door));
		
		belt.GetComponent<Renderer>().enabled = State.beltUsed;
		belt.GetComponent<Collider2D>().enabled = State.beltUsed;
	}

	public virtual void Update (){
		if (!State.beltUsed && doorScript.IsOpened())
			StartCoroutine(Close());
		
		belt.GetComponent<Renderer>().enabled = State.beltUsed;
		belt.GetComponent<Collider2D>().enabled = State.beltUsed;
	}

	public virtual IEnumerator Close (){
		// Update starts this every frame the door stays open; the flag makes the extra copies
		// return at once until the door is shut.
		if (closing)
			yield break;
		
		closing = true;
		
		yield return new WaitForSeconds(1);

		doorScript.Close();

		if (closeSound != null)
			AudioManager.Play(closeSound);
		
		while (doorScript.IsOpened())
			yield return new WaitForSeconds(0.1f);
		
		closing = false;
	}
}
