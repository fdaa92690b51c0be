/*
 * Plays the end sequence once the scene starts and then offers the closing buttons. End hides
 * every text and button at once, plays the voice, and waits for its length. It then fades game
 * over and to-be-continued in and out, and fades thank-you in. Halfway through that fade it resets
 * the GameManager and starts ShowButtons. The buttons call OnContinueClick and OnRateClick.
 */
using System;
using UnityEngine;
using AssemblyCSharp;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class GameOver : MonoBehaviour
{
	public GameObject gameOver;
	public float gameOverShowTime;
	public GameObject thankYou;
	public float thankYouShowTime;
	public GameObject toBeContinued;
	public float toBeContinuedTime;
	public GameObject continueButton;
	public GameObject rateButton;
	public GameObject facebookShareButton;
	public float buttonsTime;
	public AudioClipEx voice;
	
	private GameObject gameManager;

	public virtual void  Start ()
	{
		gameManager = UnityEngine.GameObject.Find("GameManager");
		StartCoroutine(End());
	}
	
	public virtual void  Update ()
	{
	}
	
	public virtual System.Collections.IEnumerator  End ()
	{
		// CrossFadeAlpha with duration 0 makes the texts transparent at once, so each can fade in
		// later.
		gameOver.GetComponent<Text>().CrossFadeAlpha(0,0,true);
		toBeContinued.GetComponent<Text>().CrossFadeAlpha(0,0,true);
		thankYou.GetComponent<Text>().CrossFadeAlpha(0,0,true);
		HideButtons();
		AudioManager.Play(voice);
		yield return new WaitForSeconds(voice.audioClip.length);
		gameOver.GetComponent<Text>().CrossFadeAlpha(1,gameOverShowTime,true);
		// Each wait is the fade time plus half a second; with gameOverShowTime 2, the text fades
		// in over 2 s and stays fully shown for 0.5 s before fading out.
		yield return new WaitForSeconds(gameOverShowTime+0.5f);
		gameOver.GetComponent<Text>().CrossFadeAlpha(0,gameOverShowTime,true);
		yield return new WaitForSeconds(gameOverShowTime+0.5f);
		toBeContinued.GetComponent<Text>().CrossFadeAlpha(1,toBeContinuedTime,true);
		yield return new WaitForSeconds(toBeContinuedTime+0.5f);
		toBeContinued.GetComponent<Text>().CrossFadeAlpha(0,toBeContinuedTime,true);
		yield return new WaitForSeconds(toBeContinuedTime+0.5f);
		// Thank-you is never faded out and stays on screen with the buttons.
		thankYou.GetComponent<Text>().CrossFadeAlpha(1,thankYouShowTime,true);
		yield return new WaitForSeconds(thankYouShowTime / 2);
		(gameManager.GetComponent(typeof(GameManager)) as GameManager).Reset();
		StartCoroutine(ShowButtons());
	}
	
	public virtual void  OnContinueClick ()
	{
		GameMenu.showScreenOnStart = "Credits";
		GameManager.GotoScene("Menu",1,3);
	}
	
	public virtual void  OnRateClick ()
	{
		GameManager.OpenRateUrl();
	}
	
	private void  HideButtons ()
	{
		// Continue's image and texts are hidden, but only the rate button's texts are; neither
		// button takes clicks until ShowButtons enables it.
		continueButton.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		Text[] textList = continueButton.GetComponentsInChildren<Text>();
		foreach (Text text in textList) text.GetComponent<Text>().CrossFadeAlpha(0,0,true);
		continueButton.GetComponent<Button>().interactable = false;
		facebookShareButton.GetComponent<FacebookShareButton>().Disable(0,0,true);
		textList = rateButton.GetComponentsInChildren<Text>();
		foreach (Text text in textList) text.GetComponent<Text>().CrossFadeAlpha(0,0,true);
		rateButton.GetComponent<Button>().interactable = false;
	}
	
	private IEnumerator  ShowButtons ()
	{
		GameManager.NotOKToExit();
		continueButton.GetComponent<Image>().CrossFadeAlpha(1,buttonsTime,true);
		Text[] textList = continueButton.GetComponentsInChildren<Text>();
		foreach (Text text in textList) text.GetComponent<Text>().CrossFadeAlpha(1,buttonsTime,true);
		facebookShareButton.GetComponent<FacebookShareButton>().Enable(1,buttonsTime,true);
		// The rate button only appears when rating is possible, after a short wait; continue
		// becomes clickable only after that step.
		if (GameManager.IsRatingPossible()) {
			yield return new WaitForSeconds(0.1f);
			textList = rateButton.GetComponentsInChildren<Text>();
			foreach (Text text in textList) text.GetComponent<Text>().CrossFadeAlpha(1,buttonsTime,true);
			rateButton.GetComponent<Button>().interactable = true;
		}
		continueButton.GetComponent<Button>().interactable = true;
		GameManager.OKToExit();
	}
}
