/*
 * Keeps the enlarged code paper on screen until the scene is exited, or until a left click comes
 * more than half a second after it appeared, and then destroys it.
 */
using UnityEngine;

[System.Serializable]
public class InventoryCodePaperLarge : MonoBehaviour {
	
	private float aliveTime;
	
	public void Start () {
		aliveTime = Time.time;
		EventManager.OnExitScene(gameObject, OnExitScene);
	}
	
	public void Update () {
		if(Time.time - aliveTime > 0.5f) {
			if(Input.GetMouseButtonDown(0)) {
				Destroy(gameObject);
			}
		}
	}
	
	public void OnExitScene() {
		if(gameObject != null) {
			Destroy(gameObject);
		}
	}
}
