/*
 * Returns the menu to Home when this object's collider is clicked, unless the pointer is over a UI
 * element.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class GameMenuGoBack : MonoBehaviour
{
	private GameObject gameMenu;
	
	public AudioClip pressSound;
	
	public virtual void Awake()
	{
	}
	
	public virtual void Start()
	{
		// Found by name, so an object called GameMenu holding a GameMenu component must exist when
		// Start runs.
		gameMenu = GameObject.Find("GameMenu");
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
		if (pressSound != null)
		{
			AudioManager.Play(pressSound);
		}
		StartCoroutine_Auto(((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).ShowScreen("Home"));
	}
	
	public virtual void Main()
	{
	}
}
