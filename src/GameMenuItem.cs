/*
 * A clickable menu entry that acts by its GameObject name: Start loads the Intro scene, Continue
 * loads the saved State.currentScene, Quit runs GameManager.Exit, and any other name asks GameMenu
 * to show the screen of that name. Reveal and Hide slide it horizontally between its position
 * taken in Awake and a point past the screen edge on the side set by revealDirection; the hidden
 * flag makes repeated calls do nothing.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class GameMenuItem : MonoBehaviour
{
	[NonSerialized]
	public static float REVEAL_TIME = 0.4f;
	
	[NonSerialized]
	public static float HIDE_TIME = 0.4f;
	
	public AudioClip pressSound;
	
	/// <summary>
	/// Only "right" changes anything; any other value, the default included, uses the left side.
	/// </summary>
	public string revealDirection = "left";
	
	private GameObject gameMenu;
	
	private Vector2 screenDimensions;
	
	/// <summary>
	/// Captured in Awake and used as the on-screen x that Reveal returns to.
	/// </summary>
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
		gameMenu = GameObject.Find("GameMenu");
		if (name == "Quit")
		{
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnMouseDown()
	{
		// Clicks landing on a UI element in front of this collider are ignored.
		if (EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		if (name == "Start")
		{
			((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).GotoScene("Intro");
		}
		else if (name == "Continue")
		{
			((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).GotoScene(State.currentScene);
		}
		else if (name == "Quit")
		{
			StartCoroutine_Auto(GameManager.Exit());
		}
		else
		{
			StartCoroutine_Auto(((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).ShowScreen(name));
		}
		if (pressSound != null)
		{
			AudioManager.Play(pressSound);
		}
	}
	
	public virtual IEnumerator Reveal(bool effects)
	{
		if (!hidden)
		{
			yield break;
		}
		if (effects)
		{
			Vector3 position = gameObject.transform.position;
			// Off-screen x is half the world width left of 0 minus 1000; a width of 20 gives
			// -1010, or 1010 when mirrored for the right side.
			position.x = -screenDimensions.x / 2f - 1000f;
			gameObject.transform.position = position;
			if (revealDirection == "right")
			{
				Vector3 mirroredPosition = gameObject.transform.position;
				mirroredPosition.x = -gameObject.transform.position.x;
				gameObject.transform.position = mirroredPosition;
			}
			// hidden stays true until the 0.4 s wait ends, so a Hide started during the slide
			// returns at once.
			iTween.MoveTo(gameObject, iTween.Hash("x", orgPos.x, "time", REVEAL_TIME, "easeType", "easeOutQuad"));
			yield return new WaitForSeconds(REVEAL_TIME);
		}
		else
		{
			Vector3 position = gameObject.transform.position;
			position.x = orgPos.x;
			gameObject.transform.position = position;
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
		float newX = -screenDimensions.x / 2f - 1000f;
		if (revealDirection == "right")
		{
			newX = -newX;
		}
		if (effects)
		{
			Vector3 position = gameObject.transform.position;
			// Snaps back to orgPos first so the slide always starts from the on-screen position.
			position.x = orgPos.x;
			gameObject.transform.position = position;
			iTween.MoveTo(gameObject, iTween.Hash("x", newX, "time", HIDE_TIME, "easeType", "easeInQuad"));
			yield return new WaitForSeconds(HIDE_TIME);
		}
		else
		{
			Vector3 position = gameObject.transform.position;
			position.x = newX;
			gameObject.transform.position = position;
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
