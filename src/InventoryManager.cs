/*
 * Keeps a static list of inventory item objects, appended to in each Awake from the prefab list,
 * plus a per-name "added" flag cache backed by ES2 save tags. Awake builds the window, canvas and
 * hidden item objects, then re-adds every item whose saved flag is true, without effects. Static
 * Add, Remove and RemoveAll show or hide an item's renderer and collider, pass it to the
 * InventoryWindow found by name, and save its flag through SetAddedState. Add with effects runs
 * AddEffect on the scene's InventoryManager, which animates a copy and sets pickUpName, which
 * Update mirrors into the PickUpText label.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InventoryManager : MonoBehaviour {
	public AudioClip pickUpSound;
	public GameObject inventoryWindowPrefab;
	public GameObject inventoryCanvasPrefab;
	public GameObject[] inventoryItemPrefabList;
	public Message[] defaultMessageList;
	public Message[] defaultInventoryMessageList;

	private float guiScale;
	
	private GameObject inventoryButton;
	private GameObject inventoryWindow;
	private GameObject inventoryCanvas;
	private GameObject pickUpText;
	private string pickUpName = string.Empty;
	
	//can't serialize static fields, so the static fields are instantiated here
	[System.NonSerialized] private static ArrayList inventoryItemList = new ArrayList();
	/// <summary>
	/// Caches the added flag per item name: GetAddedState fills it lazily from the save file,
	/// SetAddedState writes both the cache and the save, and ResetState drops the cache so the next
	/// reads come from the save again.
	/// </summary>
	[System.NonSerialized] private static Hashtable addedState = new Hashtable();

	public virtual void Awake (){
		// Screen.dpi is 0 when the density is unknown, so the scale falls back to 1; otherwise it
		// is relative to 132 dpi, e.g. 264 dpi gives 2.
		if(Screen.dpi > 0){
			guiScale = Screen.dpi/132;
		} else {
			guiScale = 1;
		}
	
		if(inventoryWindow == null && inventoryWindowPrefab != null){
			inventoryWindow = (GameObject)Instantiate(inventoryWindowPrefab);
			inventoryWindow.name = "InventoryWindow";
			inventoryWindow.transform.parent = gameObject.transform;
			inventoryWindow.transform.localScale = Vector3.one;
		}
		
		if(inventoryCanvas == null && inventoryCanvasPrefab != null){
			inventoryCanvas = (GameObject)Instantiate(inventoryCanvasPrefab);
			inventoryCanvas.name = "InventoryCanvas";
			DontDestroyOnLoad(inventoryCanvas);
		}
		
		GameObject inventoryItemPrefab = null;
		GameObject inventoryItem = null;
		
		for(int x = 0; x < inventoryItemPrefabList.Length; x ++){
			inventoryItemPrefab = (GameObject)inventoryItemPrefabList[x];
			inventoryItem = (GameObject)Instantiate(inventoryItemPrefab);
			inventoryItem.name = inventoryItemPrefab.name;
			inventoryItem.transform.parent = gameObject.transform;
			// Item objects start invisible and unclickable; Add turns both back on.
			inventoryItem.GetComponent<Renderer>().enabled = false;
			#pragma warning disable 0618
			inventoryItem.GetComponent<Collider2D>().enabled = false;
			#pragma warning restore 0618
			((InventoryItem)inventoryItem.GetComponent(typeof(InventoryItem))).inventoryWindow = inventoryWindow;
			inventoryItemList.Add(inventoryItem);
			
			// Restores items saved as added, with effects off so no sound or animation plays at
			// load.
			if(GetAddedState(inventoryItemPrefab.name) == true){
				Add(inventoryItemPrefab.name, false);
			}
		}
	}
	
	public virtual void Start (){
		inventoryButton = GameObject.Find("InventoryButton");
		pickUpText = GameObject.Find("PickUpText");
	}
	
	public virtual void Update (){
		if(pickUpText != null){
			// An empty pickUpName hides the label; AddEffect sets the name for about 0.8 seconds.
			if(pickUpName != string.Empty){
				if(!pickUpText.activeSelf){
					pickUpText.SetActive(true);
				}
		
				pickUpText.GetComponent<UnityEngine.UI.Text>().text = pickUpName;
			} else if(pickUpText.activeSelf == true){
				pickUpText.SetActive(false);
			}
		}
	}
	
	public static void  Toggle (){
		// Finds the object by the name Awake gives it; the string must match a coroutine method
		// name on InventoryWindow.
		InventoryWindow InventoryWindowScript = GameObject.Find("InventoryWindow").GetComponent<InventoryWindow>();
		InventoryWindowScript.StartCoroutine("Toggle");
	}
	
	public static void  Open (){
		InventoryWindow InventoryWindowScript = GameObject.Find("InventoryWindow").GetComponent<InventoryWindow>();
		InventoryWindowScript.StartCoroutine("Open");
	}
	
	public static void  Close (bool effects){
		InventoryWindow InventoryWindowScript = GameObject.Find("InventoryWindow").GetComponent<InventoryWindow>();
		if(effects == true){
			InventoryWindowScript.StartCoroutine("Close");
		} else {
			InventoryWindowScript.StartCoroutine("CloseNoEffects");
		}
	}
	
	public static void  Close (){
		Close(true);
	}
	
	public static GameObject FindInventoryItem(string inventoryItemName){
		for (int x = 0; x < inventoryItemList.Count; x++){
			GameObject tempObject = (GameObject)inventoryItemList[x];
			// Matches on the GameObject name, which Awake copies from the prefab name; the first
			// match wins and null means no item has that name.
			if(tempObject.name == inventoryItemName){
				return tempObject;
			}
		}
		
		return null;
	}
	
	public static void  Add (string inventoryItemName, bool effects, Vector3 pickupPosition){
		//find the inventoryItem in the inventoryList
		GameObject tempItem = FindInventoryItem(inventoryItemName);
		
		//if the item was actually in the list
		if(tempItem != null){
			//turn on visibility
			tempItem.GetComponent<Renderer>().enabled = true;
			#pragma warning disable 0618
			tempItem.GetComponent<Collider2D>().enabled = true;
			#pragma warning restore 0618
			// Saves the flag at once, so Has and a later Awake see the item as added.
			SetAddedState(tempItem.name, true);
		
			//add it to window
			GameObject inventoryWindow = GameObject.Find("InventoryWindow");
			inventoryWindow.GetComponent<InventoryWindow>().Add(tempItem);
		
			//do pickup effects
			if(effects == true){
				// A static method has no instance to run a coroutine on, so it uses the object
				// named "InventoryManager".
				InventoryManager InventoryManagerScript = GameObject.Find("InventoryManager").GetComponent<InventoryManager>();
				InventoryManagerScript.StartCoroutine(InventoryManagerScript.AddEffect(tempItem, pickupPosition));
			}
		}
	}
	
	public static void  Add (string inventoryItemName, bool effects){
		Add(inventoryItemName, effects, Vector3.zero);
	}
	
	private IEnumerator AddEffect (GameObject inventoryItem, Vector3 pickupPosition){
		// Paired with GameManager.OKToExit at the end of the animation.
		GameManager.NotOKToExit();
	
		GameObject inventoryButton = GameObject.Find("InventoryButton");
		GameObject inventoryButtonTooltip = GameObject.Find("InventoryButtonTooltip");
		GameObject inventoryWindow = GameObject.Find("InventoryWindow");
		
		if(pickUpSound != null){
			AudioManager.Play(pickUpSound);
		}
		
		// Animates a copy while the real item stays in the window; the copy's collider is off so
		// it cannot be clicked.
		GameObject itemCopy = (GameObject)Instantiate(inventoryItem);
		#pragma warning disable 0618
		itemCopy.GetComponent<Collider2D>().enabled = false;
		#pragma warning restore 0618
		
		// Vector3.zero means no pickup position was given, so the copy appears at the origin
		// instead of flying there.
		if(pickupPosition != Vector3.zero){
			itemCopy.transform.position = pickupPosition;
			
			iTween.MoveTo(itemCopy, iTween.Hash("position", Vector3.zero, "time", 0.1f, "easetype", "easeInQuad"));
		} else {
			itemCopy.transform.position = Vector3.zero;
		}
		
		// Timeline: grow to 1.5 over 0.1 s, show the name at 0.2 s, fly to the inventory button
		// shrinking to 0.3 at 1.0 s, destroy the copy at 1.2 s.
		iTween.ScaleTo(itemCopy, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f), "time", .1f, "easetype", "easeInQuad"));
		
		yield return new WaitForSeconds(0.2f);
		
		pickUpName = ((InventoryItem)inventoryItem.GetComponent(typeof(InventoryItem))).itemName;
		
		yield return new WaitForSeconds(0.8f);
		
		iTween.MoveTo(itemCopy, iTween.Hash("position", inventoryButton.transform.position, "time", 0.1f, "easetype", "easeInQuad"));
		iTween.ScaleTo(itemCopy, iTween.Hash("scale", new Vector3(0.3f, 0.3f, 0.3f), "time", .1f, "easetype", "easeInQuad"));
		
		yield return new WaitForSeconds(0.2f);
		
		Destroy(itemCopy);
		pickUpName = string.Empty;
		StartCoroutine(inventoryButton.GetComponent<InventoryButton>().Grow());
	
		// A window count of 1 means this is the first item held, so the button tooltip is shown
		// one second later.
		if(inventoryWindow.GetComponent<InventoryWindow>().Count() == 1 && inventoryButtonTooltip != null){
			yield return new WaitForSeconds(1);
			inventoryButtonTooltip.GetComponent<InventoryButtonTooltip>().Show();
		}
		
		GameManager.OKToExit();
	}
	
	public static void  Remove (string inventoryItemName){
		for (int x = 0; x < inventoryItemList.Count; x++){
			GameObject tempObject = (GameObject)inventoryItemList[x];
			if(tempObject.name == inventoryItemName){
				//remove item from window
				GameObject InventoryWindow = GameObject.Find("InventoryWindow");
				InventoryWindow.GetComponent<InventoryWindow>().Remove(tempObject);
	
				// Reparenting under the manager takes the item back out of the window's hierarchy.
				tempObject.transform.parent = GameObject.Find("InventoryManager").transform;
				tempObject.GetComponent<Renderer>().enabled = false;
				#pragma warning disable 0618
				tempObject.GetComponent<Collider2D>().enabled = false;
				#pragma warning restore 0618
				SetAddedState(tempObject.name, false);
				// Only the first item with that name is removed.
				break;
			}
		}
	}
	
	public static void  RemoveAll (){
		// Hides every item and saves false for each, whether or not it was added.
		for (int x = 0; x < inventoryItemList.Count; x++){
			GameObject tempObject = (GameObject)inventoryItemList[x];
			//remove item from window
			GameObject InventoryWindow = GameObject.Find("InventoryWindow");
			InventoryWindow.GetComponent<InventoryWindow>().Remove(tempObject);

			tempObject.transform.parent = GameObject.Find("InventoryManager").transform;
			tempObject.GetComponent<Renderer>().enabled = false;
			#pragma warning disable 0618
			tempObject.GetComponent<Collider2D>().enabled = false;
			#pragma warning restore 0618
			SetAddedState(tempObject.name, false);
		}
	}
	
	public static bool  Has (string inventoryItemName){
		return GetAddedState(inventoryItemName);
	}
	
	//external save
	private static bool GetAddedState(string inventoryItemName){
		if((addedState.ContainsKey(inventoryItemName) == false)){
			// Each item has its own save tag, "inventory-" plus its name; a missing tag counts as
			// not added.
			if(!ES2.Exists("save.dat?tag=inventory-" + inventoryItemName)){
				addedState[inventoryItemName] = false;
			} else {
				addedState[inventoryItemName] = ES2.Load<bool>("save.dat?tag=inventory-" + inventoryItemName);
			}
		}
		
		return (bool)addedState[inventoryItemName];
	}
	
	private static void SetAddedState(string inventoryItemName, bool added){
		addedState[inventoryItemName] = added;
		ES2.Save(added, "save.dat?tag=inventory-" + inventoryItemName);
	}
	
	public static void ResetState(){
		// Only clears the cache; saved flags stay and are reloaded on the next lookup.
		addedState = new Hashtable();
	}
}
