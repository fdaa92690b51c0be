/*
 * Presents a rate prompt that slides in from the left and out again, with a UI event blocker
 * active while it is visible. Start hides it at once. If a rate URL exists and the player has not
 * been asked, Start counts the ask and slides the prompt in after one second. Update moves the
 * panel each frame while it is showing or hiding, and finishing either slide calls the no-effect
 * Show or Hide to settle the canvas and blocker.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RateWindow : MonoBehaviour
{
	public GameObject container;
	public GameObject uiEventBlockerPrefab;
	
	RectTransform containerRectTransform;
	GameObject uiEventBlocker;
	
	/// <summary>
	/// aboutToShow stops a second Show from starting during the delay; showing and hiding drive the
	/// slide in Update.
	/// </summary>
	bool aboutToShow;
	bool showing;
	bool hiding;
	
	public virtual void Start ()
	{
		containerRectTransform = container.GetComponent<RectTransform>();
		uiEventBlocker = Instantiate<GameObject>(uiEventBlockerPrefab);
		Hide(false);
		
		if (GameManager.GetRateUrl() != string.Empty && State.askedToRate == 0)
		{
			State.askedToRate++;
			StartCoroutine(Show(true, 1));
		}
	}
	
	public virtual void Update ()
	{
		if (showing == true)
		{
			Vector2 position = containerRectTransform.anchoredPosition;
			// Moves three panel widths per second. A 600 wide panel starts at -310 and reaches its
			// resting x of 300 after about 0.34 s, where it is clamped.
			position.x += Time.deltaTime * containerRectTransform.rect.width * 3;
			containerRectTransform.anchoredPosition = position;
			
			if (containerRectTransform.anchoredPosition.x >= containerRectTransform.rect.width / 2)
			{
				position = containerRectTransform.anchoredPosition;
				position.x = containerRectTransform.rect.width / 2;
				containerRectTransform.anchoredPosition = position;
				showing = false;
				// Resolves to the object overload, which starts Show(false, 0) to enable the
				// canvas and blocker without a slide.
				Show(false);
			}
		}
		else if (hiding == true)
		{
			Vector2 position = containerRectTransform.anchoredPosition;
			position.x -= Time.deltaTime * containerRectTransform.rect.width * 3;
			containerRectTransform.anchoredPosition = position;
			
			if (containerRectTransform.anchoredPosition.x <= -containerRectTransform.rect.width / 2 - 10)
			{
				position = containerRectTransform.anchoredPosition;
				position.x = -containerRectTransform.rect.width / 2 - 10;
				containerRectTransform.anchoredPosition = position;
				hiding = false;
				Hide(false);
			}
		}
	}
	
	public virtual IEnumerator Show (bool effects, float delay)
	{
		if (aboutToShow == true)
			yield break;
		
		aboutToShow = true;
		Debug.Log("Showing Rate Window.");
		yield return new WaitForSeconds(delay);
		aboutToShow = false;
		
		GetComponent<Canvas>().enabled = true;
		uiEventBlocker.SetActive(true);
		
		if (effects == true)
		{
			Vector2 position = containerRectTransform.anchoredPosition;
			position.x = -containerRectTransform.rect.width / 2 - 10;
			containerRectTransform.anchoredPosition = position;
			showing = true;
		}
		else
		{
			GetComponent<Canvas>().enabled = true;
			uiEventBlocker.SetActive(true);
		}
	}
	
	public virtual void Show (object effects)
	{
		StartCoroutine(Show((bool) effects, 0));
	}
	
	public virtual void Show ()
	{
		StartCoroutine(Show(true, 0));
	}

	public virtual void Hide (bool effects)
	{
		Debug.Log("Hiding Rate Window.");
		
		if (effects == true)
			hiding = true;
		else
		{
			GetComponent<Canvas>().enabled = false;
			uiEventBlocker.SetActive(false);
		}
	}

	public virtual void Hide ()
	{
		Hide(true);
	}
	
	public virtual void OnYesButtonClick ()
	{
		Debug.Log("Yes button clicked.");
		GameManager.OpenRateUrl();
		Hide(false);
	}
	
	public virtual void OnNoButtonClick ()
	{
		Debug.Log("No button clicked.");
		Hide();
	}
}
