/*
 * Clicking the code paper spawns one large copy from the prefab at the world origin and closes the
 * inventory. A click while that copy still exists shows the default message instead.
 */
using UnityEngine;

[System.Serializable]
public class InventoryCodePaper : MonoBehaviour {
	
	public GameObject codePaperLargePrefab;
	private GameObject codePaperLarge;
	
	public void Start () {
	}
	
	public void Update () {
	}
	
	public void OnMouseDown() {
		if(codePaperLarge == null) {
			codePaperLarge = Instantiate(codePaperLargePrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
	
			GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
			InventoryManager.Close();
		}
		else {
			GetComponent<InventoryItem>().ShowDefaultMessage();
			
		}
	}
}
