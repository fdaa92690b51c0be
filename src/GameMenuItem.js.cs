using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityScript.Lang;

/// <summary>
/// One Home menu item. It slides in horizontally from off-screen, and its GameObject name decides
/// what a click does.
/// </summary>
[Serializable]
public class GameMenuItem : MonoBehaviour
{
	[NonSerialized]
	public static float REVEAL_TIME = 0.4f;
	
	[NonSerialized]
	public static float HIDE_TIME = 0.4f;
	
	public AudioClip pressSound;
	
	public string revealDirection;
	
	private GameObject gameMenu;
	
	private Vector2 screenDimensions;
	
	private Vector3 orgPos;
	
	private bool hidden;
	
	public GameMenuItem()
	{
		// Any value other than "right" makes the item slide from the left side.
		revealDirection = "left";
	}
	
	public virtual void Awake()
	{
		// The position at Awake is the resting place that Reveal slides back to.
		orgPos = ((Component)this).transform.position;
		screenDimensions = GameManager.GetScreenSizeInWorldCoords();
	}
	
	public virtual void Start()
	{
		gameMenu = GameObject.Find("GameMenu");
		if (((UnityEngine.Object)this).name == "Quit")
		{
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnMouseDown()
	{
		if (EventSystem.current.IsPointerOverGameObject())
		{
			return;
		}
		// "Start", "Continue" and "Quit" are reserved names. Any other name is treated as the name
		// of a screen to show.
		if (((UnityEngine.Object)this).name == "Start")
		{
			((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).GotoScene("Intro");
		}
		else if (((UnityEngine.Object)this).name == "Continue")
		{
			((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).GotoScene(State.currentScene);
		}
		else if (((UnityEngine.Object)this).name == "Quit")
		{
			StartCoroutine_Auto(GameManager.Exit());
		}
		else
		{
			StartCoroutine_Auto(((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).ShowScreen(((UnityEngine.Object)this).name));
		}
		if (pressSound != null)
		{
			AudioManager.Play(pressSound);
		}
	}
	
	public virtual IEnumerator Reveal(bool effects)
	{
		bool flag;
		flag = true;
		if (!hidden)
		{
			yield break;
		}
		if (effects == flag)
		{
			Vector3 vector = gameObject.transform.position;
			float a;
			Vector3 vector2;
			// The off-screen x lies half a screen width beyond the left edge, plus 1000 units of
			// margin. For example, a width of 20 gives -1010.
			a = -screenDimensions.x / 2f - 1000f;
			vector.x = a;
			vector2 = (((Component)this).gameObject.transform.position = vector);
			if (revealDirection == "right")
			{
				Vector3 vector3 = ((Component)this).gameObject.transform.position;
				float a2;
				Vector3 vector4;
				// Mirroring the x across zero puts the start point on the right edge, for example
				// 1010.
				a2 = -((Component)this).gameObject.transform.position.x;
				vector3.x = a2;
				vector4 = (((Component)this).gameObject.transform.position = vector3);
			}
			// Only x is tweened, so y and z keep their current values.
			iTween.MoveTo(((Component)this).gameObject, iTween.Hash("x", orgPos.x, "time", REVEAL_TIME, "easeType", "easeOutQuad"));
			yield return new WaitForSeconds(REVEAL_TIME);
		}
		else
		{
			Vector3 vector5 = ((Component)this).gameObject.transform.position;
			float a3;
			Vector3 vector6;
			a3 = orgPos.x;
			vector5.x = a3;
			vector6 = (((Component)this).gameObject.transform.position = vector5);
		}
		hidden = false;
	}
	
	public virtual void Reveal()
	{
		StartCoroutine_Auto(Reveal(true));
	}
	
	public virtual IEnumerator Hide(bool effects)
	{
		bool flag;
		flag = true;
		if (hidden == flag)
		{
			yield break;
		}
		float newX;
		// Uses the same off-screen x as Reveal, so hide and reveal travel along the same path.
		newX = -screenDimensions.x / 2f - 1000f;
		if (revealDirection == "right")
		{
			newX = -newX;
		}
		if (effects == flag)
		{
			Vector3 vector = ((Component)this).gameObject.transform.position;
			float a;
			Vector3 vector2;
			a = orgPos.x;
			vector.x = a;
			vector2 = (((Component)this).gameObject.transform.position = vector);
			iTween.MoveTo(((Component)this).gameObject, iTween.Hash("x", newX, "time", HIDE_TIME, "easeType", "easeInQuad"));
			yield return new WaitForSeconds(HIDE_TIME);
		}
		else
		{
			Vector3 vector3 = ((Component)this).gameObject.transform.position;
			float a2;
			Vector3 vector4;
			a2 = newX;
			vector3.x = a2;
			vector4 = (((Component)this).gameObject.transform.position = vector3);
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
