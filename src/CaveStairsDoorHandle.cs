/*
 * Clicking the handle runs the Door click routine and the handle-flash routine of the closed-door
 * object, as coroutines owned by this component.
 */
using UnityEngine;

[System.Serializable]
public class CaveStairsDoorHandle : MonoBehaviour {
	public GameObject closed;

	public virtual void Start (){
	}

	public virtual void Update (){
	}

	public virtual void OnMouseDown (){
		StartCoroutine(closed.GetComponent<Door>().OnMouseDown());
		StartCoroutine(closed.GetComponent<CaveStairsDoorClosed>().ShowHandle());
	}
}
