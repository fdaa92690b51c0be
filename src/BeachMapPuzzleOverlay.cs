/*
 * Clicking the puzzle overlay closes the map puzzle and brings the beach map pickup back with its
 * renderer visible.
 */
using UnityEngine;

[System.Serializable]
public class BeachMapPuzzleOverlay : MonoBehaviour
{
	public GameObject beachMap;
	public GameObject beachMapPuzzle;
	public GameObject firePlace;

    public virtual void Start ()
    {}
	
	public virtual void Update ()
	{}
	
	public virtual void OnMouseDown ()
	{
		beachMap.GetComponent<Renderer>().enabled = true;
		beachMapPuzzle.SetActive(false);
		beachMap.SetActive(true);
	}
}
