/*
 * Plays a five-scene intro. Awake hides every scene, and Start hides the logo and slogan, then
 * StartIntro silences the ambient channels and shows the first scene. Each frame, Update measures
 * time since the current scene started. Shortly before a scene's length runs out, it starts
 * SwitchScene to the next scene in a fixed order, or EndIntro after the last one. The
 * switchingScene and endingIntro flags keep these coroutines from overlapping. EndIntro stops
 * audio and loads the BeachTent scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Intro : MonoBehaviour {
	public float fadeOutTime = 3;
	public float fadeInTime = 3;
	public IntroScene intro01Rowing;
	public IntroScene intro02Boat;
	public IntroScene intro03Camping;
	public IntroScene intro04Sleeping;
	public IntroScene intro05End;
	
	public GameObject introLogo;
	public GameObject introSlogan;
	
	private UnityScript.Lang.Array introSceneList;
	private bool introRunning = false;
	private bool switchingScene = false;
	private float sceneStartTime = 0;
	private IntroScene currentScene = null;
	private bool endingIntro = false;

	public virtual void Awake () {
		intro01Rowing.gameObject.SetActive(false);
		intro02Boat.gameObject.SetActive(false);
		intro03Camping.gameObject.SetActive(false);
		intro04Sleeping.gameObject.SetActive(false);
		intro05End.gameObject.SetActive(false);
	}

	public virtual void Start () {
		// Init consts here because otherwise don't seem to work
		introSceneList = new UnityScript.Lang.Array();
		introSceneList.Push(intro01Rowing);
		introSceneList.Push(intro02Boat);
		introSceneList.Push(intro03Camping);
		introSceneList.Push(intro04Sleeping);
		introSceneList.Push(intro05End);
		
		introLogo.GetComponent<Renderer>().enabled = false;
		introSlogan.GetComponent<UnityEngine.UI.Text>().enabled = false;
		
		StartIntro();
	}
	
	public virtual void Update() {
		if (introRunning) {
			var delta = Time.time - sceneStartTime;
			// The switch begins fadeOutTime before the scene's end; with length 20 and fadeOutTime
			// 3, it starts at 17 s, so the fade finishes near 20 s.
			if (delta > (currentScene.length - fadeOutTime) && switchingScene == false && endingIntro == false) {
				IntroScene nextScene = null;
				if (currentScene == intro01Rowing) {
					nextScene = intro02Boat;
				} else if (currentScene == intro02Boat) {
					nextScene = intro03Camping;
				} else if (currentScene == intro03Camping) {
					nextScene = intro04Sleeping;
				} else if (currentScene == intro04Sleeping) {
					nextScene = intro05End;
				}
				if (nextScene != null) {
					// SwitchScene sets switchingScene before its first yield, so on the next frame
					// this condition already fails.
					StartCoroutine(SwitchScene(nextScene));
				} else {
					// Only intro05End has no successor; endingIntro then blocks any further calls.
					StartCoroutine(EndIntro(false));
				}
			}
		}
	}
	
	private void StartIntro() {
		introRunning = true;
		// Fade out all ambient audio we have
		for (var channel = AudioManager.channelAmbientStart; channel <= AudioManager.channelAmbientEnd; channel++) {
			AudioManager.Stop(channel, 1.0f);
		}
		StartCoroutine(SwitchScene(intro01Rowing));
	}
	
	private IEnumerator SwitchScene(IntroScene scene) {
		if (switchingScene) yield break;
		
		switchingScene = true;

		// The first scene has no predecessor, so it appears at once with no fade-out or fade-in.
		var switchFromOtherScene = currentScene != null;
		if (switchFromOtherScene) {
			GameManager.FadeOut(fadeOutTime);
			yield return new WaitForSeconds(fadeOutTime);
			if (gameObject == null) yield break; // somewhere game was changed
			currentScene.gameObject.SetActive(false);
		}
		
		currentScene = scene;
		currentScene.gameObject.SetActive(true);
		// The start time is taken after the fade-out, so a scene's length includes its own
		// fade-in.
		sceneStartTime = Time.time;
		print ("Scene start time " + sceneStartTime);
		
		MessageManager.Clear();
		
		// Ambient audio runs in its own coroutine and is not awaited.
		StartCoroutine(PlayAmbient(scene));
		
		if (switchFromOtherScene) {
			GameManager.FadeIn(fadeInTime);
			yield return new WaitForSeconds(fadeInTime);
			if (gameObject == null) yield break; // somewhere game was changed
		}
		
		if (scene.showLogoAndSlogan) {
			StartCoroutine(ShowLogoAndSlogan());
		}

		// The 4-second wait happens only when a scene has messages. switchingScene stays true
		// until they are queued, so Update cannot start another switch in the meantime.
		if (scene.messageList.Length > 0) {
			yield return new WaitForSeconds(4); // wait after logo & slogan
			for (var i = 0; i < scene.messageList.Length; i++) {
				MessageManager.Add(scene.messageList[i]);
			}
		}
		
		// Clearing the flag is what lets Update schedule the next switch.
		switchingScene = false;
	}
	
	private IEnumerator PlayAmbient(IntroScene scene) {
		var channel = 0;
		var delay = 0.0f;
		if (scene.ambientAudioClip.audioClip != null) {
			channel = AudioManager.FindFreeChannel(AudioManager.channelAmbientStart, AudioManager.channelAmbientEnd);
			// FindFreeChannel gives -1 when no channel is free; the last ambient channel is then
			// reused.
			if (channel == -1) channel = AudioManager.channelAmbientEnd;
			yield return new WaitForSeconds(scene.startAmbient);
			// Records the wait already spent so the stop time is measured from scene start. With
			// startAmbient 2 and stopAmbient 10, it waits 2 s, then 8 s more.
			delay = scene.startAmbient;
			AudioManager.Play(scene.ambientAudioClip, channel);
		}
		// A negative stopAmbient leaves the ambient playing.
		if (scene.stopAmbient >= 0) {
			yield return new WaitForSeconds(scene.stopAmbient - delay);
			for (channel = AudioManager.channelAmbientStart; channel <= AudioManager.channelAmbientEnd; channel++) {
				AudioManager.Stop(channel, scene.stopAmbientFadeTime);
			}
		}
	}
	
	private IEnumerator ShowLogoAndSlogan() {
		// Hide logo
		var c = introLogo.GetComponent<Renderer>().material.color;
		// Alpha is zeroed before the renderer is enabled, so the logo never shows opaque.
		c.a = 0;
		introLogo.GetComponent<Renderer>().material.color = c;
		introLogo.GetComponent<Renderer>().enabled = true;
		
		// Hide slogan
		introSlogan.GetComponent<UnityEngine.UI.Text>().CrossFadeAlpha(0, 0, true);
		introSlogan.GetComponent<UnityEngine.UI.Text>().enabled = true;
		// Timeline from here: the logo fades in over 4 s, out over 2 s; the slogan fades in at
		// about 11 s, out at about 18 s, and the coroutine ends near 21 s.
		yield return new WaitForSeconds(2);
		
		// Fade in
		iTween.ColorTo(introLogo, iTween.Hash(
			"a", 0.8f,
			"easeType", "easeInQuad",
			"time", 4
		));
		yield return new WaitForSeconds(5);
		
		// Fade out
		iTween.ColorTo(introLogo, iTween.Hash(
			"a", 0,
			"easeType", "easeOutQuad",
			"time", 2
		));
		yield return new WaitForSeconds(4);
		
		// Slogan fade in
		introSlogan.GetComponent<UnityEngine.UI.Text>().CrossFadeAlpha(1, 6.0f, true);
		yield return new WaitForSeconds(7);
		
		// Slogan fade out
		introSlogan.GetComponent<UnityEngine.UI.Text>().CrossFadeAlpha(0, 2.0f, true);
		yield return new WaitForSeconds(3);
	}
	
	public IEnumerator EndIntro(bool immediately) {
		if (endingIntro) yield break;
		
		endingIntro = true;
		print ("Ending intro.");
		
		introRunning = false;
		
		var gameManager = (GameManager) GameObject.Find("GameManager").GetComponent(typeof(GameManager));
		if (immediately == false) {
			AudioManager.StopAll(3);
			// The normal path waits 5 s after StopAll(3) before clearing messages and changing
			// scene; the immediate path passes 0 and skips the wait.
			yield return(new WaitForSeconds(5));
		} else {
			AudioManager.StopAll(0);
		}
		
		MessageManager.Clear();
		
		GameManager.GotoScene("BeachTent");
	}
	
	/// <summary>
	/// Parameterless overload that ends the intro at once; the endingIntro guard still applies.
	/// </summary>
	public void EndIntro() {
	    StartCoroutine(EndIntro(true));
	}
}
