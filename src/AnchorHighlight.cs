/*
 * Hides this highlight object at start once the inventory already holds the Anchor.
 */
using UnityEngine;

[System.Serializable]
public class AnchorHighlight : MonoBehaviour
{
	private Highlight highLight;
	
    public virtual void Start ()
    {
    	if (InventoryManager.Has("Anchor"))
    		gameObject.SetActive(false);
    }
	
	public virtual void Update ()
	{}
}
