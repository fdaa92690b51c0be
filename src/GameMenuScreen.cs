/*
 * Fades a whole screen in and out by setting the alpha of each child Renderer's material and
 * tweening the object's color, and switches its child 2D colliders and optional canvas on or off
 * so a hidden screen takes no input. Reveal fades in before enabling input; Hide disables input
 * before fading out. The hidden flag is set only after the fade, and repeated calls in the same
 * state do nothing.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameMenuScreen : MonoBehaviour
{
	[NonSerialized]
	public static float REVEAL_TIME = 0.4f;
	
	[NonSerialized]
	public static float HIDE_TIME = 0.4f;
	
	public Canvas canvas;
	
	private Renderer[] rendererList;
	
	private Collider2D[] colliderList;
	
	private Vector2 screenDimensions;
	
	private Vector3 orgPos;
	
	/// <summary>
	/// Starts false, so the first Hide acts; GameMenu's Start relies on this to hide every screen.
	/// </summary>
	private bool hidden;
	
	public virtual void Awake()
	{
		// Cached once; renderers and colliders added to the children later are not faded or
		// toggled.
		rendererList = gameObject.GetComponentsInChildren<Renderer>();
		colliderList = gameObject.GetComponentsInChildren<Collider2D>();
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
		int i;
		Renderer renderer;
		if (effects)
		{
			i = 0;
			while(i < rendererList.Length) {
				renderer = rendererList[i];
				Color color = renderer.material.color;
				// Alpha is forced to 0 first so the fade always starts from fully transparent.
				color.a = 0f;
				renderer.material.color = color;
				i++;
			}
			iTween.ColorTo(gameObject, iTween.Hash("a", 1, "time", REVEAL_TIME, "easeType", "easeInQuad"));
			yield return new WaitForSeconds(REVEAL_TIME);
		}
		else
		{
			i = 0;
			while(i < rendererList.Length) {
				renderer = rendererList[i];
				Color color = renderer.material.color;
				color.a = 1f;
				renderer.material.color = color;
				i++;
			}
		}
		// Input comes back only after the fade, 0.4 s later with effects.
		for (i = 0; (i < colliderList.Length); i++)
		{
			Collider2D collider2D = colliderList[i];
			collider2D.enabled = true;
		}
		if (canvas != null)
		{
			canvas.gameObject.SetActive(true);
		}
		// Until here hidden is still true, so a Hide requested during the fade returns at once.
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
		int i;
		// Input is cut before the fade so the screen cannot be clicked while it disappears.
		for (i = 0; (i < colliderList.Length); i++)
		{
			Collider2D collider2D = colliderList[i];
			collider2D.enabled = false;
		}
		if (canvas != null)
		{
			canvas.gameObject.SetActive(false);
		}
		Renderer renderer;
		if (effects)
		{
			i = 0;
			while(i < rendererList.Length) {
				renderer = rendererList[i];
				Color color = renderer.material.color;
				// Alpha is forced to 1 first so the fade always starts from fully opaque.
				color.a = 1f;
				renderer.material.color = color;
				i++;
			}
			iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", HIDE_TIME, "easeType", "easeInQuad"));
			yield return new WaitForSeconds(HIDE_TIME);
		}
		else
		{
			i = 0;
			while(i < rendererList.Length) {
				renderer = rendererList[i];
				Color color = renderer.material.color;
				color.a = 0f;
				renderer.material.color = color;
				i++;
			}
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
