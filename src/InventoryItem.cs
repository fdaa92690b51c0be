/*
 * Lets an inventory item be dragged with the mouse and records what it is released over. Mouse
 * down detaches the item, enlarges it and hides the cursor. Dragging moves it and closes the
 * window once it leaves the window's rectangle, and mouse up restores it. Trigger callbacks update
 * collidedObject during a drag, and item scripts read it through GetCollidedObject.
 */
using UnityEngine;

[System.Serializable]
public class InventoryItem : MonoBehaviour {

	public string itemName = "";
	public bool canBeDragged = true;
		
	private bool dragging = false;
	
	private object orgParent;
	
	/// <summary>
	/// Must be set before Start runs, because Start reads the window size from its InventoryWindow
	/// component.
	/// </summary>
	[HideInInspector]
	public GameObject inventoryWindow; 
	
	private InventoryWindow inventoryWindowScript;
	private float inventoryWindowWidth;
	private float inventoryWindowHeight;
	
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 curScreenPoint;
	private Vector3 curPosition;
	
	/// <summary>
	/// The target last accepted during the current drag. It is cleared on mouse down and on trigger
	/// exit.
	/// </summary>
	private GameObject collidedObject;
	private float lastCollission;
	
	
	/*
	====================================
	Awake
	====================================
	*/
	public void Awake () {
	}
	/*
	====================================
	Start
	====================================
	*/
	public void Start () {
		
		inventoryWindowScript = inventoryWindow.GetComponent<InventoryWindow>();
		inventoryWindowWidth = inventoryWindowScript.GetWidth();
		inventoryWindowHeight = inventoryWindowScript.GetHeight();
	}
	/*
	====================================
	Update
	====================================
	*/
	public void Update () {}
	/*
	====================================
	OnMouseDown
	====================================
	*/
	public void OnMouseDown() {
		
		if(canBeDragged == false) return;
		
		orgParent = gameObject.transform.parent;
		// Unparenting lets the item move in world space. The 1.5 scale and the higher sorting
		// layer draw it enlarged above the window.
		gameObject.transform.parent = null;
		gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		
		gameObject.GetComponent<Renderer>().sortingLayerName = "InventoryWindow3";
		
		screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
		
		// Keeps the grab point under the pointer. With the item at x 2 and the pointer mapping to
		// x 1.5, the item stays 0.5 to the right while dragged.
		offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		
		Cursor.visible = false;
		
		dragging = true;
		
		collidedObject = null;
	}
	/*
	====================================
	OnMouseDrag
	====================================
	*/
	public void OnMouseDrag() {
		
		if(canBeDragged == false) return;
		
		curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		
		curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
		
		transform.position = curPosition;
		
		// The rectangle is centred on the window's transform. With width 8 at x 0, any x below -4
		// or above 4 starts the close coroutine.
		if(curPosition.x < inventoryWindow.transform.position.x - (inventoryWindowWidth/2) || curPosition.x > inventoryWindow.transform.position.x + (inventoryWindowWidth/2) || curPosition.y > inventoryWindow.transform.position.y + (inventoryWindowHeight/2) || curPosition.y < inventoryWindow.transform.position.y - (inventoryWindowHeight/2) ) {
		
			StartCoroutine(inventoryWindowScript.Close(false));
		}
		
	}
	
	public void OnMouseUp() {
		
		if(canBeDragged == false) return;
		
		Cursor.visible = true;
		
		// The cast recovers the saved Transform. ArrangeItems then lays out the window's items
		// again at normal size and layer.
		gameObject.transform.parent = orgParent as Transform;
		gameObject.transform.localScale = new Vector3(1, 1, 1);
		gameObject.GetComponent<Renderer>().sortingLayerName = "InventoryWindow2";
		
		inventoryWindowScript.ArrangeItems();
		
		dragging = false;
		
	}
	
	
	public void OnTriggerStay2D(Collider2D other) {
		
		// Limits which trigger may replace the current target. After an inventory item or a window
		// child, only inventory items can replace it. A GameItem can be replaced by a GameItem, an
		// inventory item or a window child. Any other target accepts anything.
		if(dragging) {
			bool acceptOther = false;
			
			// Empty, collision with anything
			if(collidedObject == null) {
				acceptOther = true;
			}
			else if(collidedObject.GetComponent<InventoryItem>() != null) {
				if(other.gameObject.GetComponent<InventoryItem>() != null) acceptOther = true;
			}
			else if(collidedObject.transform.parent != null && collidedObject.transform.parent.gameObject.name == "InventoryWindow") {
				if(other.gameObject.GetComponent<InventoryItem>() != null) acceptOther = true;
			}
			else if(collidedObject.GetComponent<GameItem>() != null) {
				if(other.gameObject.GetComponent<GameItem>() != null || other.GetComponent<InventoryItem>() != null || (other.transform.parent != null && other.transform.parent.gameObject.name == "InventoryWindow")) acceptOther = true;
			}
			else {
				acceptOther = true;
			}
			
			// The collider must also contain the item's centre, so an edge overlap alone does not
			// count.
			if(acceptOther) acceptOther = other.OverlapPoint(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y));
			
			if(acceptOther) {
				collidedObject = other.gameObject;
				lastCollission = Time.time;
				print(gameObject.name + " collided with " + other.gameObject.name);
			}
		}
		
	}
	
	public void OnTriggerEnter2D(Collider2D other) {
		OnTriggerStay2D(other);
	}
	
	
	public void OnTriggerExit2D(Collider2D other) {
		if(dragging) {
			print(gameObject.name + " collided with nothing");
			collidedObject = null;
		}
	}
	
	public GameObject GetCollidedObject() {
		return collidedObject;
	}
	
	public void ShowDefaultMessage() {
		
		GameObject collidedObject = GetCollidedObject();
		
		InventoryManager inventoryManager = GameObject.Find("InventoryManager").GetComponent<InventoryManager>();
		
		Message message = null;
		
		// Random.Range with int bounds excludes the upper bound, so every index is valid when the
		// list is not empty.
		if(!collidedObject) {
			message = inventoryManager.defaultMessageList[Random.Range(0, inventoryManager.defaultMessageList.Length)];
			MessageManager.Show(message);
		}
		else {
			// Drops on the window itself show nothing, and drops on other inventory items draw
			// from defaultInventoryMessageList.
			if(collidedObject.name == "InventoryWindow" || collidedObject.name == "InventoryWindowBg") return;
			if(collidedObject.GetComponent<InventoryItem>() != null) message = inventoryManager.defaultInventoryMessageList[Random.Range(0, inventoryManager.defaultInventoryMessageList.Length)];
			else message = inventoryManager.defaultMessageList[Random.Range(0, inventoryManager.defaultMessageList.Length)];
			MessageManager.Show(message);
		}
		
	}
}
