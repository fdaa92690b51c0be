/*
 * Reveals and hides the Home screen by driving each GameMenuItem in gameMenuItemList in turn, with
 * a 0.1 s stagger between items when effects are on. Before revealing, it turns on either the
 * Start or the Continue item depending on whether State.currentScene is empty and deactivates the
 * other. Hide skips inactive items, so whichever of the two was turned off stays off.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameMenuScreenHome : MonoBehaviour
{
	/// <summary>
	/// These two times are not read in this class; GameMenu waits by them when switching to or from
	/// Home.
	/// </summary>
	[NonSerialized]
	public static float REVEAL_TIME = 0.9f;
	
	[NonSerialized]
	public static float HIDE_TIME = 0.9f;
	
	[NonSerialized]
	public static float REVEAL_TIME_BETWEEN_MENU_ITEMS = 0.1f;
	
	[NonSerialized]
	public static float HIDE_TIME_BETWEEN_MENU_ITEMS = 0.1f;
	
	public GameObject[] gameMenuItemList;
	
	private Vector2 screenDimensions;
	
	private Vector3 orgPos;
	
	/// <summary>
	/// Starts false, so the first Hide acts and a Reveal before any Hide returns at once.
	/// </summary>
	private bool hidden;
	
	public virtual void Awake()
	{
		orgPos = transform.position;
		screenDimensions = GameManager.GetScreenSizeInWorldCoords();
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual IEnumerator Reveal(bool effects)
	{
		if (!hidden)
		{
			yield break;
		}
		GameMenuItem gameMenuItem = null;
		for (int i = 0; (i < gameMenuItemList.Length); i++)
		{
			// Inactive items are skipped, except Start and Continue, which are chosen again on
			// every reveal by the saved scene (a reset of progress brings Start back).
			if (!gameMenuItemList[i].activeSelf && gameMenuItemList[i].name != "Start" && gameMenuItemList[i].name != "Continue")
			{
				continue;
			}
			gameMenuItem = gameMenuItemList[i].GetComponent<GameMenuItem>();
			if (gameMenuItem.name == "Start" || gameMenuItem.name == "Continue")
			{
				// An empty saved scene keeps Start and deactivates Continue; any saved scene does
				// the reverse.
				if (((gameMenuItem.name == "Start") && !(State.currentScene == string.Empty)) || ((gameMenuItem.name == "Continue") && (State.currentScene == string.Empty)))
				{
					gameMenuItem.gameObject.SetActive(false);
					continue;
				}
				gameMenuItem.gameObject.SetActive(true);
			}
			StartCoroutine_Auto(gameMenuItem.Reveal(effects));
			// No stagger follows the item at the last index, and skipped items add none; four
			// revealed items give three 0.1 s gaps.
			if (effects && i < gameMenuItemList.Length - 1)
			{
				yield return new WaitForSeconds(REVEAL_TIME_BETWEEN_MENU_ITEMS);
			}
		}
		// hidden is cleared 0.1 s after the last item starts, while its 0.4 s slide is still
		// running; GameMenu's 0.9 s wait covers the rest.
		if (effects)
		{
			yield return new WaitForSeconds(REVEAL_TIME_BETWEEN_MENU_ITEMS);
		}
		hidden = false;
	}
	
	public virtual void Reveal()
	{
		StartCoroutine_Auto(Reveal(true));
	}
	
	public virtual IEnumerator Hide(bool effects)
	{
		if (hidden)
		{
			yield break;
		}
		GameMenuItem gameMenuItem = null;
		for (int i = 0; (i < gameMenuItemList.Length); i++)
		{
			// With effects false each active item snaps off-screen in this loop without any wait.
			if (!gameMenuItemList[i].activeSelf)
			{
				continue;
			}
			gameMenuItem = gameMenuItemList[i].GetComponent<GameMenuItem>();
			StartCoroutine_Auto(gameMenuItem.Hide(effects));
			if (effects && i < gameMenuItemList.Length - 1)
			{
				yield return new WaitForSeconds(HIDE_TIME_BETWEEN_MENU_ITEMS);
			}
		}
		if (effects)
		{
			// Waits one full item hide time so the last item finishes sliding; four items take 0.3
			// s of stagger plus 0.4 s, 0.7 s in all.
			yield return new WaitForSeconds(GameMenuItem.HIDE_TIME);
		}
		hidden = true;
	}
	
	public virtual void Hide()
	{
		StartCoroutine_Auto(Hide(true));
	}
	
	public virtual void Main()
	{
	}
}
