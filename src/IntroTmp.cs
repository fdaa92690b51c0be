/*
 * Drives a full-screen fade overlay and a random flash overlay, both through GUITexture alpha
 * changed every frame in Update. FadeIn and FadeOut set a starting alpha and a flag, and Update
 * then moves the alpha toward its target and clears the flag on arrival. A flash rises to 0.1
 * alpha, then falls back to 0. Audio clips are looked up by name in GameManager's audioClipList
 * and mapped to ambient channels by list index. ShowMessage queues three messages after 2 seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class IntroTmp : MonoBehaviour {
	public GameObject fade;
	public GameObject flash;
	
	private bool fadeIn = false;
	private bool fadeOut = false;
	private float fadeInTime = 1;
	private float fadeOutTime = 1;
	/// <summary>
	/// The highest fade alpha used; FadeIn and FadeOut both set it to 0.5.
	/// </summary>
	private float fadeAlphaDelta;
	
	private bool flashIn = false;
	private bool flashOut = false;
	private float flashInTime = 0.05f;
	private float flashOutTime = 0.1f;
	
	private AudioClip[] audioClipList;

	public virtual void Start () {
		// flash is optional; when it is null, Update never starts a flash.
		if (flash != null) {
			var color = flash.GetComponent<UnityEngine.GUITexture>().color;
			color.a = 0;
			flash.GetComponent<UnityEngine.GUITexture>().color = color;
		}
		// Needs an object named GameManager that carries a GameManager component.
		audioClipList = GameObject.Find("GameManager").GetComponent<GameManager>().audioClipList;
		StartCoroutine(ShowMessage());
	}
	
	public virtual void Update () {
		if (fadeIn) {
			// Falls by fadeAlphaDelta / fadeInTime per second; 0.5 over 1 s is 0.5 per second.
			var alpha = fade.GetComponent<UnityEngine.GUITexture>().color.a - fadeAlphaDelta / fadeInTime * Time.deltaTime;
			var color = fade.GetComponent<UnityEngine.GUITexture>().color;
			color.a = alpha;
			fade.GetComponent<UnityEngine.GUITexture>().color = color;
			// Clamped because the last frame's step usually overshoots below 0.
			if (fade.GetComponent<UnityEngine.GUITexture>().color.a <= 0)  {
				var minColor = fade.GetComponent<UnityEngine.GUITexture>().color;
				minColor.a = 0;
				fade.GetComponent<UnityEngine.GUITexture>().color = minColor;
				fadeIn = false;
			}
		}
		else if (fadeOut) {
			// Reached only while no fade-in runs, so fade-in wins if both flags are ever set.
			var alpha = fade.GetComponent<UnityEngine.GUITexture>().color.a + fadeAlphaDelta / fadeOutTime * Time.deltaTime;
			var color = fade.GetComponent<UnityEngine.GUITexture>().color;
			color.a = alpha;
			fade.GetComponent<UnityEngine.GUITexture>().color = color;
			// Clamped to fadeAlphaDelta, so the overlay stops at half alpha.
			if (fade.GetComponent<UnityEngine.GUITexture>().color.a >= fadeAlphaDelta) {
				var maxColor = fade.GetComponent<UnityEngine.GUITexture>().color;
				maxColor.a = fadeAlphaDelta;
				fade.GetComponent<UnityEngine.GUITexture>().color = maxColor;
				fadeOut = false;
			}
		}
		
		if (flashIn) {
			// Rises at 0.1 / flashOutTime per second; with the defaults that is 1 per second,
			// reaching 0.1 in about 0.1 s.
			var alpha = flash.GetComponent<UnityEngine.GUITexture>().color.a + 0.1f / flashOutTime * Time.deltaTime;
			var color = flash.GetComponent<UnityEngine.GUITexture>().color;
			color.a = alpha;
			flash.GetComponent<UnityEngine.GUITexture>().color = color;
			if (flash.GetComponent<UnityEngine.GUITexture>().color.a >= 0.1f)  {
				var maxColor = flash.GetComponent<UnityEngine.GUITexture>().color;
				maxColor.a = 0.1f;
				flash.GetComponent<UnityEngine.GUITexture>().color = maxColor;
				flashIn = false;
				// Hands straight over to the falling phase within the same frame.
				flashOut = true;
			}
		}
		else if (flashOut) {
			// Falls at 1 / flashInTime, which is 20 per second, so 0.1 is gone in about 0.005 s,
			// roughly one frame.
			var alpha = flash.GetComponent<UnityEngine.GUITexture>().color.a - 1 / flashInTime * Time.deltaTime;
			var color = flash.GetComponent<UnityEngine.GUITexture>().color;
			color.a = alpha;
			flash.GetComponent<UnityEngine.GUITexture>().color = color;
			if (flash.GetComponent<UnityEngine.GUITexture>().color.a <= 0) {
				var minColor = flash.GetComponent<UnityEngine.GUITexture>().color;
				minColor.a = 0;
				flash.GetComponent<UnityEngine.GUITexture>().color = minColor;
				flashOut = false;
			}
		}
		else if ((flash != null) && Random.value < 0.01f) {
			flashIn = true;
		}
	}
	
	public IEnumerator ShowMessage() {
		yield return(new WaitForSeconds(2));
		MessageManager.Add("Lorem ipsum dolor sit amet, consectetur adipiscing elit.");
		MessageManager.Add("Suspendisse quis rhoncus turpis.");
		MessageManager.Add("Phasellus pulvinar lobortis dolor, id vulputate ligula ultricies sit amet.");
	}
	
	/// <summary>
	/// Each channel is written through a copy because Color is a struct; alpha is left unchanged.
	/// </summary>
	public void SetFadeWhite() {
		var redColor = fade.GetComponent<UnityEngine.GUITexture>().color;
		redColor.r = 1;
		fade.GetComponent<UnityEngine.GUITexture>().color = redColor;
		var greenColor = fade.GetComponent<UnityEngine.GUITexture>().color;
		greenColor.g = 1;
		fade.GetComponent<UnityEngine.GUITexture>().color = greenColor;
		var blueColor = fade.GetComponent<UnityEngine.GUITexture>().color;
		blueColor.b = 1;
		fade.GetComponent<UnityEngine.GUITexture>().color = blueColor;
	}
	
	public void SetFadeBlack() {
		var redColor = fade.GetComponent<UnityEngine.GUITexture>().color;
		redColor.r = 0;
		fade.GetComponent<UnityEngine.GUITexture>().color = redColor;
		var greenColor = fade.GetComponent<UnityEngine.GUITexture>().color;
		greenColor.g = 0;
		fade.GetComponent<UnityEngine.GUITexture>().color = greenColor;
		var blueColor = fade.GetComponent<UnityEngine.GUITexture>().color;
		blueColor.b = 0;
		fade.GetComponent<UnityEngine.GUITexture>().color = blueColor;
	}
	
	/// <summary>
	/// The parameter shadows the field, hence the this. assignment. The overlay jumps to 0.5 and
	/// Update clears it to 0.
	/// </summary>
	public void FadeIn(float fadeInTime) {
	    fadeAlphaDelta = 0.5f;
	    var color = fade.GetComponent<UnityEngine.GUITexture>().color;
	    color.a = fadeAlphaDelta;
		fade.GetComponent<UnityEngine.GUITexture>().color = color;
		this.fadeInTime = fadeInTime;
		fadeIn = true;
		// Clearing fadeOut keeps only one fade direction active.
		fadeOut = false;
	}
	
	/// <summary>
	/// The overlay starts at 0 and Update darkens it up to 0.5.
	/// </summary>
	public void FadeOut(float fadeOutTime) {
	    fadeAlphaDelta = 0.5f;
		var color = fade.GetComponent<UnityEngine.GUITexture>().color;
		color.a = 0;
		fade.GetComponent<UnityEngine.GUITexture>().color = color;
		this.fadeOutTime = fadeOutTime;
		fadeIn = false;
		fadeOut = true;
	}
	
	public void GoToNext() {
		print("Going to next");	
	}
	
	public void PlayAudio(string clipName) {
		AudioClip audioClip = null;
		for (var i = 0; i < audioClipList.Length; i++) {
			if (audioClipList[i].name == clipName) {
				audioClip = audioClipList[i];
				// Channel is channelAmbientStart plus the clip's list index, so the clip at index
				// 2 uses channelAmbientStart + 2. Only the first name match plays, and an unknown
				// name does nothing.
				AudioManager.Play(audioClip, true, AudioManager.channelAmbientStart + i);
				break;
			}
		}
	}

	public void StopAudio(string clipName) {
		AudioClip audioClip = null;
		for (var i = 0; i < audioClipList.Length; i++) {
			if (audioClipList[i].name == clipName) {
				audioClip = audioClipList[i];
				// Uses the same index mapping as PlayAudio, so a name stops the channel that
				// PlayAudio used for it.
				AudioManager.Stop(AudioManager.channelAmbientStart + i, 10);
				break;
			}
		}
		// Printed even when no clip matched the name.
		print("StopAudio");
	}
}
