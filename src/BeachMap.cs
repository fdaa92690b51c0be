/*
 * Shows the map pickup on the beach until the map is owned. Clicking it swaps in the map puzzle,
 * plays the pickup sound and shows the pickup message once.
 */
using UnityEngine;

[System.Serializable]
public class BeachMap : MonoBehaviour
{
	public GameObject mapPuzzle;
	public GameObject firePlace;
	public Message mapPuzzlePickupMessage;
	public AudioClip pickupSound;
	
	/// <summary>
	/// Static so the pickup message is shown at most once across every instance, not once per
	/// object.
	/// </summary>
	[System.NonSerialized]
	static bool messageShown;
	
   public virtual void Start ()
   {
   		gameObject.SetActive(!State.hasMap);
   		gameObject.GetComponent<Renderer>().enabled = !State.hasMap;
   		mapPuzzle.SetActive(false);
   }
	
	public virtual void Update ()
	{}
	
	public virtual void OnMouseDown ()
	{
		ShowPuzzle();
	}
	
	void ShowPuzzle ()
	{
		GetComponent<Renderer>().enabled = false;
		mapPuzzle.SetActive(true);
		
		if (pickupSound != null)
        	AudioManager.Play(pickupSound);

		if (mapPuzzlePickupMessage != null && !messageShown)
		{
			MessageManager.Show(mapPuzzlePickupMessage, 1);
			messageShown = true;
		}
		
		gameObject.SetActive(false);
	}
}
