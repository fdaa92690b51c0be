using UnityEngine;
using System.Collections;

/// <summary>
/// A pickable object in a scene, named like its inventory item. A click puts the item into the
/// inventory and the object disappears; once picked up it is not shown again.
/// </summary>
[System.Serializable]
public class GameItem : MonoBehaviour
{
	/// <summary>
	/// Caches the saved flags per item name, like Door and InventoryManager, so the save file is
	/// read once per name.
	/// </summary>
	[System.NonSerialized]
	static Hashtable pickupState = new Hashtable();

	public virtual void Start ()
	{
		if (GetPickupState(gameObject.name))
			gameObject.SetActive(false);
	}

	public virtual void OnMouseDown ()
	{
		PickUp();
	}

	public virtual void PickUp ()
	{
		PickUp(gameObject.name, transform.position);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds the item with its pickup effect from the position and records it as picked up.
	/// </summary>
	public static void PickUp (string itemName, Vector3 position)
	{
		InventoryManager.Add(itemName, true, position);
		SetPickupState(itemName, true);
	}

	static bool GetPickupState (string itemName)
	{
		if (!pickupState.ContainsKey(itemName))
		{
			if (!ES2.Exists("save.dat?tag=pickup-" + itemName))
				pickupState[itemName] = false;
			else
				pickupState[itemName] = ES2.Load<bool>("save.dat?tag=pickup-" + itemName);
		}

		return (bool)pickupState[itemName];
	}

	public static void SetPickupState (string itemName, bool pickedUp)
	{
		pickupState[itemName] = pickedUp;
		// Each change is written to the save file at once.
		ES2.Save(pickedUp, "save.dat?tag=pickup-" + itemName);
	}

	public static void ResetState ()
	{
		// Clears only the cache; saved values are read again on the next lookup.
		pickupState = new Hashtable();
	}
}
