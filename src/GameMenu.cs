/*
 * Switches the menu between the named screens in gameMenuScreenList, driving a GameMenuScreenHome
 * component for the screen named "Home" and a GameMenuScreen component for every other one. Start
 * hides every screen instantly, clears the blurred background, then shows either the screen queued
 * in the static showScreenOnStart or Home. ShowScreen hides the current screen, waits, reveals the
 * target and waits again, fading bgBlurred so it is opaque behind every screen but Home.
 * changingScreen drops requests made while a switch runs, and GameManager exit is disallowed for
 * that time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityScript.Lang;

[Serializable]
public class GameMenu : MonoBehaviour
{
	/// <summary>
	/// Read once by Start, which resets it to empty, so a queued screen applies to one start only.
	/// </summary>
	[NonSerialized]
	public static string showScreenOnStart = string.Empty;
	
	public GameObject bgBlurred;
	
	public GameObject[] gameMenuScreenList;
	
	/// <summary>
	/// Empty until the first ShowScreen finishes, so the first request never matches it and always
	/// runs.
	/// </summary>
	private string currentScreenName = string.Empty;
	
	/// <summary>
	/// True from the start of a switch to its end; requests that arrive then return at once and are
	/// lost, not queued.
	/// </summary>
	private bool changingScreen;
	
	public virtual void Start()
	{
		GameObject gameMenuScreen = null;
		// Hide(false) has no waits, so each screen is hidden within this loop before any is shown;
		// the screens' hidden flags start false, so these calls do act.
		for (int i = 0; (i < gameMenuScreenList.Length); i++)
		{
			gameMenuScreen = gameMenuScreenList[i];
			if (gameMenuScreen.name == "Home")
			{
				StartCoroutine_Auto(((GameMenuScreenHome)gameMenuScreen.GetComponent(typeof(GameMenuScreenHome))).Hide(false));
			}
			else
			{
				StartCoroutine_Auto(((GameMenuScreen)gameMenuScreen.GetComponent(typeof(GameMenuScreen))).Hide(false));
			}
		}
		// Alpha 0 suits Home, the default screen; ShowScreen makes the background opaque for any
		// other screen.
		Color color = bgBlurred.GetComponent<Renderer>().material.color;
		color.a = 0f;
		bgBlurred.GetComponent<Renderer>().material.color = color;
		if (showScreenOnStart != string.Empty)
		{
			// Copied before clearing so the static value is spent even though the switch runs as a
			// coroutine.
			string screenName = showScreenOnStart;
			showScreenOnStart = string.Empty;
			StartCoroutine_Auto(ShowScreen(screenName, false));
		}
		else
		{
			StartCoroutine_Auto(ShowScreen("Home", false));
		}
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void GotoScene(string scene)
	{
		GameManager.GotoScene(scene);
	}
	
	public virtual IEnumerator ShowScreen(string screenName, bool effects)
	{
		// Asking for the screen already shown does nothing and leaves the exit lock alone.
		if (screenName == currentScreenName)
		{
			yield break;
		}
		if (changingScreen)
		{
			yield break;
		}
		// Waits happen only with effects, so a call with effects false runs to the end and unlocks
		// within this frame.
		changingScreen = true;
		GameManager.NotOKToExit();
		GameObject gameMenuScreen = null;
		int i = 0;
		// The background is cleared when leaving any non-Home screen, including the empty name of
		// the first call; leaving Home keeps it as is.
		if (currentScreenName != "Home")
		{
			if (effects)
			{
				// Alpha is forced to 1 first so the fade always starts from fully opaque.
				Color color = bgBlurred.GetComponent<Renderer>().material.color;
				color.a = 1f;
				bgBlurred.GetComponent<Renderer>().material.color = color;
				iTween.ColorTo(bgBlurred, iTween.Hash("a", 0, "time", GameMenuScreen.HIDE_TIME, "easeType", "easeInQuad"));
			}
			else
			{
				Color color = bgBlurred.GetComponent<Renderer>().material.color;
				color.a = 0f;
				bgBlurred.GetComponent<Renderer>().material.color = color;
			}
		}
		i=0;
		while(i < gameMenuScreenList.Length) {
			gameMenuScreen = gameMenuScreenList[i];
			// On the first call no screen has the empty name, so nothing is hidden.
			if (gameMenuScreen.name == currentScreenName)
			{
				if (gameMenuScreen.name == "Home")
				{
					StartCoroutine_Auto(((GameMenuScreenHome)gameMenuScreen.GetComponent(typeof(GameMenuScreenHome))).Hide(effects));
				}
				else
				{
					StartCoroutine_Auto(((GameMenuScreen)gameMenuScreen.GetComponent(typeof(GameMenuScreen))).Hide(effects));
				}
				break;
			}
			i++;
		}
		// Waits for the outgoing screen's own hide time so the two never overlap: 0.9 s when
		// leaving Home, 0.4 s otherwise.
		if (effects)
		{
			if (currentScreenName == "Home")
			{
				yield return new WaitForSeconds(GameMenuScreenHome.HIDE_TIME);
			}
			else
			{
				yield return new WaitForSeconds(GameMenuScreen.HIDE_TIME);
			}
		}
		// The background becomes opaque behind every screen except Home.
		if (screenName != "Home")
		{
			if (effects)
			{
				Color color = bgBlurred.GetComponent<Renderer>().material.color;
				color.a = 0f;
				bgBlurred.GetComponent<Renderer>().material.color = color;
				iTween.ColorTo(bgBlurred, iTween.Hash("a", 1, "time", GameMenuScreen.REVEAL_TIME, "easeType", "easeInQuad"));
			}
			else
			{
				Color color = bgBlurred.GetComponent<Renderer>().material.color;
				color.a = 1f;
				bgBlurred.GetComponent<Renderer>().material.color = color;
			}
		}
		i=0;
		while(i < gameMenuScreenList.Length) {
			gameMenuScreen = gameMenuScreenList[i];
			// If no screen has this name nothing is revealed, yet currentScreenName still takes
			// the name at the end.
			if (gameMenuScreen.name == screenName)
			{
				if (gameMenuScreen.name == "Home")
				{
					StartCoroutine_Auto(((GameMenuScreenHome)gameMenuScreen.GetComponent(typeof(GameMenuScreenHome))).Reveal(effects));
				}
				else
				{
					StartCoroutine_Auto(((GameMenuScreen)gameMenuScreen.GetComponent(typeof(GameMenuScreen))).Reveal(effects));
				}
				break;
			}
			i++;
		}
		// With effects, going from Home to another screen takes 0.9 s plus 0.4 s, 1.3 s in all,
		// before the lock is released.
		if (effects)
		{
			if (screenName == "Home")
			{
				yield return new WaitForSeconds(GameMenuScreenHome.REVEAL_TIME);
			}
			else
			{
				yield return new WaitForSeconds(GameMenuScreen.REVEAL_TIME);
			}
		}
		// Updated only after the reveal, so GetCurrentScreenName returns the old name for the
		// whole switch.
		currentScreenName = screenName;
		changingScreen = false;
		GameManager.OKToExit();
	}
	
	/// <summary>
	/// Starts the effects version as its own coroutine and returns an empty enumerator at once, so
	/// a caller yielding on this does not wait for the switch.
	/// </summary>
	public virtual IEnumerator ShowScreen(string screenName)
	{
		StartCoroutine_Auto(ShowScreen(screenName, true));
		return UnityRuntimeServices.EmptyEnumerator;
	}
	
	public virtual string GetCurrentScreenName()
	{
		return currentScreenName;
	}
	
	public virtual void Main()
	{
	}
}
