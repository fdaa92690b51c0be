using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Game manager class.
/// </summary>
[Serializable]
public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Build type.
	/// </summary>
	[NonSerialized]
	public static string build = "production";
	/// <summary>
	/// Build expires.
	/// </summary>
	[NonSerialized]
	public static DateTime expires = new DateTime(2015, 5, 15, 0, 0, 0);
	
	/// <summary>
	/// Store the game is distributed through.
	/// </summary>
	[NonSerialized]
	public static string store = "steam";
	
	/// <summary>
	/// Was obb file downloaded from Google Play.
	/// </summary>
	[NonSerialized]
	public static bool	obb = false;
	
	/// <summary>
	/// Do we have in app purchase available in the game.
	/// </summary>
	[NonSerialized]
	public static bool	inAppPurchase = false;
	
	/// <summary>
	/// Android bundle version code.
	/// </summary>
	[NonSerialized]
	public static int androidBundleVersionCode = 17;
	
	/// <summary>
	/// Google store URL.
	/// </summary>
	[NonSerialized]
	public static string googleRateUrl = "market://details?id=com.examplestudio.blackisland";

    /// <summary>
    /// Amazon store URL.
    /// </summary>
    [NonSerialized]
    public static string amazonRateUrl = "amzn://apps/android?p=com.examplestudio.blackisland";

    /// <summary>
    /// Apple store URL.
    /// </summary>
    [NonSerialized]
    public static string appleRateUrl = "itms-apps://itunes.apple.com/app/idAPP_ID";

	/// <summary>
	/// Camera cursor texture.
	/// </summary>
	public Texture2D cursorTexture = null;
	/// <summary>
	/// FPS Prefab.
	/// </summary>
	public GameObject fpsPrefab = null;
	/// <summary>
	/// Event manager prefab.
	/// </summary>
	public GameObject eventManagerPrefab = null;
	/// <summary>
	/// Audio manager prefab.
	/// </summary>
	public GameObject audioManagerPrefab = null;
	/// <summary>
	/// Message manager prefab.
	/// </summary>
	public GameObject messageManagerPrefab = null;
	/// <summary>
	/// Inventory manager prefab.
	/// </summary>
	public GameObject inventoryManagerPrefab = null;
	/// <summary>
	/// Inventory button prefab.
	/// </summary>
	public GameObject inventoryButtonPrefab = null;
	/// <summary>
	/// Map prefab.
	/// </summary>
	public GameObject mapPrefab = null;
	/// <summary>
	/// Map button prefab.
	/// </summary>
	public GameObject mapButtonPrefab = null;
	/// <summary>
	/// Go back button prefab.
	/// </summary>
	public GameObject goBackButtonPrefab = null;
	/// <summary>
	/// Menu button prefab.
	/// </summary>
	public GameObject menuButtonPrefab = null;
	/// <summary>
	/// Screen fader prefab.
	/// </summary>
	public GameObject screenFaderPrefab = null;
	/// <summary>
	/// Cloud config prefab.
	/// </summary>
	public GameObject cloudConfigPrefab = null;
	
	/// <summary>
	/// If true the HUD will be shown in this scene.
	/// </summary>
	public bool		showHUD = true;
	/// <summary>
	/// If true the Go back button will be shown in this scene.
	/// </summary>
	public bool		showGoBackButton = true;
	/// <summary>
	/// If true the Inventory button will be shown in this scene.
	/// </summary>
	public bool		showInventoryButton = true;
	/// <summary>
	/// If true the Map button will be shown in this scene.
	/// </summary>
	public bool		showMapButton = true;
	/// <summary>
	/// If true the Menu button will be shown in this scene.
	/// </summary>
	public bool		showMenuButton = true;
	/// <summary>
	/// The name of the go back scene.
	/// </summary>
	public string	goBackScene = string.Empty;
	/// <summary>
	/// The go back delay. Currently not in use.
	/// </summary>
	public float	goBackDelay;
	/// <summary>
	/// Go back notify object list.
	/// </summary>
	public GameObject[] goBackNotifyObjectList;
	/// <summary>
	/// The audio clips that will be played on scene enter.
	/// </summary>
	public AudioClip[] audioClipList;
	/// <summary>
	/// If true ambient audio clips will be stopped on scene enter.
	/// </summary>
	public bool stopAmbientsOnEnter;
	/// <summary>
	/// The queued ambient audio clips.
	/// </summary>
	public AudioClipEx[] ambientAudioClipList;
	/// <summary>
	/// If true clear messages shown by MessageManager script on scene enter.
	/// </summary>
	public bool		clearMessagesOnEnter = true;
	/// <summary>
	/// The queued enter message list.
	/// </summary>
	public Message[] enterMessageList;
	/// <summary>
	/// The enter video clip that will be played on scene enter.
	/// </summary>
	public string	enterVideoClip = string.Empty;
	/// <summary>
	/// The development text GUI style.
	/// </summary>
	/// <remarks>
	/// Development text will be shown in development builds.
	/// </remarks>
	public GUIStyle	devTextGUIStyle;
	
	/// <summary>
	/// If true toggle HUD function has been called during this scene.
	/// </summary>
	[HideInInspector]
	public bool		toggleHUDCalled = false;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	public virtual void Awake() {
		// Runs once per scene load. prevStateData is static, so only the first GameManager loads
		// the state, but each new scene's instance starts another one-second save loop of its own.
		StartCoroutine(HandleState());

        // Without in-app purchases everything counts as bought. This runs every Awake, so
        // State.purchased is forced to true again after any load or reset.
        if (inAppPurchase == false)
            State.purchased = true;

		// Disable sleep timeout
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Set cursor
		if ( cursorTexture != null && cursorSet == false ) {
			// cursorSet is static, so the cursor is set once per run even though every scene has
			// its own GameManager.
			Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
			cursorSet = true;
		}
		
		// FPS
		if( fps == null && fpsPrefab != null && build == "development") {
			// The FPS counter exists only in development builds. Like the other shared objects
			// below, it is created once and kept across scene loads by DontDestroyOnLoad.
			fps = (GameObject)Instantiate(fpsPrefab);
			DontDestroyOnLoad(fps);
		}
	
		// Event manager
		if( eventManager == null && eventManagerPrefab != null ) {
			// Each manager is renamed because other code can reach these objects by name.
			// Instantiate would otherwise name it with a "(Clone)" suffix.
			eventManager = (GameObject)Instantiate(eventManagerPrefab);
			eventManager.name = "EventManager";
			DontDestroyOnLoad(eventManager);
		}
		
		// Audio manager
		if( audioManager == null && audioManagerPrefab != null ) {
			audioManager = (GameObject)Instantiate(audioManagerPrefab);
			audioManager.name = "AudioManager";
			DontDestroyOnLoad(audioManager);
		}
		
		// Message manager
		if( messageManager == null && messageManagerPrefab != null) {
			messageManager = (GameObject)Instantiate(messageManagerPrefab);
			messageManager.name = "MessageManager";
			DontDestroyOnLoad(messageManager);
		}

		// Inventory Manager
		if ( inventoryManager == null && inventoryManagerPrefab != null) {
			inventoryManager = (GameObject)Instantiate(inventoryManagerPrefab);
			inventoryManager.name = "InventoryManager";
			DontDestroyOnLoad(inventoryManager);
		}

		// Inventory Button
		if ( inventoryButton == null && inventoryButtonPrefab != null) {
			inventoryButton = (GameObject)Instantiate(inventoryButtonPrefab);
			inventoryButton.name = "InventoryButton";
			DontDestroyOnLoad(inventoryButton);
			
			// Depth 1 puts the point one unit in front of the camera. The offsets are in world
			// units from the bottom-left screen corner, so they depend on the camera's scale.
			Vector3 p = Camera.main.ScreenToWorldPoint( new Vector3(0, 0 , 1) );
			p.x += 280;
			p.y += 140;
			inventoryButton.transform.position = p;
		}
		
		// Map
		if ( map == null && mapPrefab != null) {
			map = (GameObject)Instantiate(mapPrefab);
			map.name = "Map";
			DontDestroyOnLoad(map);
		}
		
		// Map Button
		if ( mapButton == null && mapButtonPrefab != null) {
			mapButton = (GameObject)Instantiate(mapButtonPrefab);
			mapButton.name = "MapButton";
			DontDestroyOnLoad(mapButton);
			
			// Anchored to the bottom-right corner and shifted 300 units left and 140 up.
			Vector3 p = Camera.main.ScreenToWorldPoint( new Vector3(Camera.main.pixelWidth, 0 , 1) );
			p.x -= 300;
			p.y += 140;
			mapButton.transform.position = p;
		}

		// Go back button
		if( goBackButton == null && goBackButtonPrefab != null) {
			goBackButton = (GameObject)Instantiate(goBackButtonPrefab);
			goBackButton.name = "GoBackButton";
			DontDestroyOnLoad(goBackButton);
			
			// Anchored to the top-left corner and shifted 120 units right and 120 down.
			Vector3 p = Camera.main.ScreenToWorldPoint( new Vector3(0, Screen.height , 1) );
			p.x += 120;
			p.y -= 120;
			goBackButton.transform.position = p;
		}
		
		// Menu button
		if( menuButton == null && menuButtonPrefab != null) {
			menuButton = (GameObject)Instantiate(menuButtonPrefab);
			menuButton.name = "MenuButton";
			DontDestroyOnLoad(menuButton);
			
			// Anchored to the top-right corner and shifted 120 units left and 120 down.
			Vector3 p = Camera.main.ScreenToWorldPoint( new Vector3(Camera.main.pixelWidth, Screen.height , 1) );
			p.x -= 120;
			p.y -= 120;
			menuButton.transform.position = p;
		}
		
		// Screen fader
		if( screenFader == null && screenFaderPrefab != null ) {
			screenFader = (GameObject)Instantiate(screenFaderPrefab);
			screenFader.name = "ScreenFader";
			// The fader starts with alpha 0, so it covers nothing until FadeOut raises the alpha
			// with iTween.
			Color t = screenFader.GetComponent<Renderer>().material.color;
			t.a = 0;// Start with transparent screen
			screenFader.GetComponent<Renderer>().material.color = t;
			DontDestroyOnLoad(screenFader);
		}		
		
		// Cloud Data
		if( cloudConfig == null && cloudConfigPrefab != null ) {
			cloudConfig = (GameObject)Instantiate(cloudConfigPrefab);
			cloudConfig.name = "CloudConfig";
			DontDestroyOnLoad(cloudConfig);
		}
		
		// Facebook
		GameManager.InitializeFacebook();
		
		// Set sound states
		AudioManager.MuteSound(!State.soundOn);
		// Mute flags are the inverse of the saved on-switches. They are applied on every scene
		// load because State can change between scenes.
		AudioManager.MuteAmbient(!State.musicOn);
		
		// On the first scene currentScene is still null, so previousScene stays null and a
		// "previous" go-back target becomes empty, which hides the button.
		if ( currentScene != null ) previousScene = currentScene;
		currentScene = Application.loadedLevelName;
		
		// "previous" is a keyword, not a scene name. It is swapped for the scene we came from
		// before Start passes it to the go-back button.
		if ( goBackScene == "previous" )
			if ( previousScene != null ) goBackScene = previousScene;
			else goBackScene = string.Empty;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start() {
		// Play video if any first
		PlayVideoOnStart();
		// Play audio clips
		StartCoroutine(PlayAudioOnStart());
		
		// Close all messages without delay
		if (clearMessagesOnEnter == true)
			MessageManager.Clear();
		
		// Show enter messages
		StartCoroutine(ShowEnterMessages());

		// Set go back properties
		( (GoBackButton)goBackButton.GetComponent(typeof(GoBackButton)) ).goBackScene = goBackScene;
		( (GoBackButton)goBackButton.GetComponent(typeof(GoBackButton)) ).goBackNotifyObjectList = goBackNotifyObjectList;

		// If a scene script already called ToggleHUD during load, its choice is kept. Otherwise
		// the HUD is shown by default.
		if (toggleHUDCalled == false) ToggleHUD(true);
	}
	
	/// <summary>
	/// Raises the application pause event.
	/// </summary>
	public virtual void OnApplicationPause(bool pauseStatus) {
		if ( pauseStatus == false ) {
		}
	}
	
	/// <summary>
	/// Toggles the HUD.
	/// </summary>
	/// <param name="show">If set to <c>true</c> show.</param>
	public static void ToggleHUD(bool show) {
		// Looks up the instance by object name, so the scene's manager object must be named
		// exactly "GameManager". The shared buttons must already exist, or the calls below throw.
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		gameManager.toggleHUDCalled = true;
		
		// The scene-level showHUD flag overrides any request to show the HUD.
		if ( gameManager.showHUD == false ) show = false;
	
		inventoryButton.GetComponent<Renderer>().enabled = show && gameManager.showInventoryButton;
		inventoryButton.GetComponent<Collider2D>().enabled = show && gameManager.showInventoryButton;
	
		mapButton.GetComponent<MapButton>().Show(show && gameManager.showMapButton && State.hasMap);
	
		// The go-back button is hidden and made unclickable when the scene has no target,
		// including when a "previous" target resolved to empty.
		goBackButton.GetComponent<Renderer>().enabled = show && gameManager.showGoBackButton == true && gameManager.goBackScene != string.Empty;
		goBackButton.GetComponent<Collider2D>().enabled = show && gameManager.showGoBackButton == true && gameManager.goBackScene != string.Empty;
	
		menuButton.GetComponent<Renderer>().enabled = show && gameManager.showMenuButton;
		menuButton.GetComponent<Collider2D>().enabled = show && gameManager.showMenuButton;
	}
	/// <summary>
	/// Shows the HUD.
	/// </summary>
	public static void ShowHUD(){
		ToggleHUD(true);
	}
	/// <summary>
	/// Hides the HUD.
	/// </summary>
	public static void HideHUD(){
		ToggleHUD(false);
	}
	
	/// <summary>
	/// Handles the state.
	/// </summary>
	private IEnumerator HandleState() {
		// The state is loaded only on the first run. The snapshot taken right after loading keeps
		// the first loop pass from saving unchanged data.
		if ( prevStateData == string.Empty ) {
			State.Load();
			prevStateData = State.Serialize();
		}
		
		// Changes are detected by comparing serialized snapshots, so at most one save is written
		// per second, no matter how many fields change in between.
		while(true) {
			// Every 1 second check the state
			if ( prevStateData != State.Serialize() ) {
				// State has changed and now we need to save it
				State.Save();
				prevStateData = State.Serialize();
			}
			
			yield return new WaitForSeconds(1);
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public virtual void Reset() {
		// Reset the state
		State.Reset();
		
		// Remove all items on inventory
		InventoryManager.RemoveAll();
	}

	/// <summary>
	/// Initializes the facebook.
	/// </summary>
	static public void InitializeFacebook() {
	}
	
	/// <summary>
	/// Shows the enter messages.
	/// </summary>
	private IEnumerator ShowEnterMessages() {
		// Check if entering first time to this scene
		if ( enterMessageList.Length > 0 ) {
            // The Easy Save tag records per scene that its messages have been shown, so they
            // appear only on the first visit.
            if ( ES2.Exists("save.dat?tag=enter-message-" + currentScene) == false ) {
				// Holds scene changes and app exit during the one-second wait, so leaving right
				// away cannot skip the save below.
				NotOKToExit();
				yield return new WaitForSeconds(1);
				OKToExit();

				for(int i = 0; i < enterMessageList.Length; i++)
	            	MessageManager.Add(enterMessageList[i]);
			
				ES2.Save(true, "save.dat?tag=enter-message-" + currentScene);
			}
		}
	}
	/// <summary>
	/// Plays the video on start.
	/// </summary>
	private void PlayVideoOnStart() {
		if ( enterVideoClip != string.Empty ) {
		}
	}
	/// <summary>
	/// Plays the audio on start.
	/// </summary>
	private IEnumerator PlayAudioOnStart() {
		// Starts after a 1.1 s wait, just over the 1.0 s ambient fade, so the old scene's sound
		// can finish fading out.
		bool dontStop = false;
		int i, channel, playingChannel;
		Hashtable playingChannelList = new Hashtable();
		float stopAmbientFadeTime = 1.0F;
		
		// Wait a little bit so that old scene sound can fade out
		yield return new WaitForSeconds(1.1F);
		
		if ( stopAmbientsOnEnter == true ) {
			// Stop all ambient channels
			for ( channel = AudioManager.channelAmbientStart; channel <= AudioManager.channelAmbientEnd; channel++ ) {
				// With stopAmbientsOnEnter set, ambient channels that are already playing one of
				// this scene's clips keep running; all the others fade out.
				dontStop = false;
				for(i = 0; i < ambientAudioClipList.Length; i++)
				{
					playingChannel = AudioManager.IsPlaying(ambientAudioClipList[i]);
					if ( playingChannel == channel ) {
						dontStop = true;
						break;
					}
				}
				
				if ( dontStop == false )
					AudioManager.Stop(channel, stopAmbientFadeTime);
			}
		}

		// Play ambient clips
		if ( ambientAudioClipList.Length > 0 ) {
			for(i = 0; i < ambientAudioClipList.Length; i++)
			{
				// A clip already playing, for example carried over from the previous scene, is
				// only adjusted, so it continues without restarting.
				channel = AudioManager.IsPlaying(ambientAudioClipList[i]);
				if ( channel >= 0 )
					AudioManager.Adjust(channel, ambientAudioClipList[i]);
				else {
					channel = AudioManager.FindFreeChannel(AudioManager.channelAmbientStart, AudioManager.channelAmbientEnd);
					// When every ambient channel is busy, the last one is taken over.
					if ( channel == -1 )
						channel = AudioManager.channelAmbientEnd;

					AudioManager.Play(ambientAudioClipList[i], channel);
				}
				// Records the channels in use. Any ambient channel left out of this table is faded
				// out below, so only this scene's ambients keep playing.
				playingChannelList[channel] = true;
			}

			var ambientChannel = AudioManager.channelAmbientStart;
			for ( ; ambientChannel <= AudioManager.channelAmbientEnd; ambientChannel++ )
				if ( playingChannelList.Contains(ambientChannel) == false )
					AudioManager.Stop(ambientChannel, 1.0F);
		}
	
		// Play sound clips
		channel = AudioManager.channelSoundStart;
		// Each sound clip gets its own channel, counting up from channelSoundStart. For example, 3
		// clips use start, start+1 and start+2. The range is not checked against the sound channel
		// end.
		for(i = 0; i < audioClipList.Length; channel++, i++)
		{
			AudioManager.Play(audioClipList[i], false, channel);
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public virtual void Update() {
	}
	
	
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	public virtual void OnGUI() {
			
		if ( build == "development" ) {
			GUI.Box(new Rect(Screen.width/2 - 250, Screen.height-20, 500, 60), "Copyright 2013-2015 © Example Studio Ltd / Confidential / This build is only for internal use.", devTextGUIStyle);
		}
	}
	
	/// <summary>
	/// Exit this instance.
	/// </summary>
	static public IEnumerator Exit() {
		Debug.Log("Exiting app...");
		// Polls every 50 ms until all NotOKToExit holds are released, so a save in progress
		// finishes before the app quits.
		while( IsOKToExit() == false )
			yield return new WaitForSeconds(0.05F);
		
		Application.Quit();
	}
	
	/// <summary>
	/// Determines if is rating possible.
	/// </summary>
	/// <returns><c>true</c> if rating is possible; otherwise, <c>false</c>.</returns>
	public static bool IsRatingPossible() {
		return ( GetRateUrl() != string.Empty );
	}
	
	/// <summary>
	/// Gets the rate URL.
	/// </summary>
	/// <returns>The rate URL.</returns>
	public static string GetRateUrl() {
		// Only the "google", "amazon" and "apple" store values have a rating link. Any other
		// value, such as "steam", gives an empty string, which turns rating off.
		if ( store == "google" )
			return googleRateUrl;
	    else if ( store == "amazon" )
			return amazonRateUrl;
	    else if ( store == "apple" )
			return appleRateUrl;
		
		return string.Empty;
	}
	
	/// <summary>
	/// Opens the rate URL.
	/// </summary>
	public static void OpenRateUrl() {
		string rateUrl = GetRateUrl();
		if ( rateUrl == string.Empty )
			return;
		
		BlackIslandAnalytics.sendSocialHit("App Store - " + store, "open", rateUrl);
		Application.OpenURL(rateUrl);
	}
	
	/// <summary>
	/// Gets the size of the screen in world coordinates.
	/// </summary>
	/// <returns>The screen size in world coordinates.</returns>
	public static Vector2 GetScreenSizeInWorldCoords() {
	    Camera cam = Camera.main;
	    // The three corners are taken at the near clip plane. Width is the distance from
	    // bottom-left to bottom-right, and height from bottom-right to top-right.
	    Vector3 v3_topLeft     = cam.ViewportToWorldPoint(new Vector3(0, 0, cam.nearClipPlane ));
	    Vector3 v3_topRight    = cam.ViewportToWorldPoint(new Vector3(1, 0, cam.nearClipPlane ));
	    Vector3 v3_bottomRight = cam.ViewportToWorldPoint(new Vector3(1, 1, cam.nearClipPlane ));
	    float screenWidth  = (v3_topRight - v3_topLeft).magnitude;
	    float screenHeight = (v3_bottomRight - v3_topRight).magnitude;
	    return new Vector2(screenWidth, screenHeight);
	}
	
	/// <summary>
	/// Goto the specified scene.
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="fadeOutTime">Fade out time in seconds.</param>
	/// <param name="fadeInTime">Fade in time in seconds.</param>
	public static void GotoScene(string sceneName, float fadeOutTime, float fadeInTime) {
		GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		// The coroutine runs on this scene's GameManager.
		gameManager.StartCoroutine(gameManager._GotoScene(sceneName, fadeOutTime, fadeInTime));
	}
	
	/// <summary>
	/// Goto the specified scene.
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	public static void GotoScene(string sceneName) {
		GotoScene(sceneName, 0.5F, 0.5F);
	}
	
	/// <summary>
	/// Gotos the video scene.
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="exitSceneName">Exit scene name.</param>
	public static void GotoVideoScene(string sceneName, string exitSceneName) {
		VideoExit.exitScene = exitSceneName;
		GotoScene(sceneName);
	}
	
	/// <summary>
	/// Goto the specified scene with fade in and fade out delays.
	/// </summary>
	/// <param name="sceneName">Scene name.</param>
	/// <param name="fadeOutTime">Fade out time in seconds.</param>
	/// <param name="fadeInTime">Fade in time in seconds.</param>
	public virtual IEnumerator _GotoScene(string sceneName, float fadeOutTime, float fadeInTime) {
	
		// Calls made while a transition is running are ignored, so a double click cannot start two
		// loads.
		if ( goingToScene == true )
			yield break;

		goingToScene = true;
		// Development builds past their expiry date are sent to the "BuildExpired" scene instead.
		if ( build == "development" && expires < DateTime.Now )
			sceneName = "BuildExpired";
	
		Debug.Log("Going to scene: " + sceneName);
		
		// Close map
		StartCoroutine(( (Map)map.GetComponent(typeof(Map)) ).Close(false, false));
		
		// Close inventory
		InventoryManager.Close(false);
		
		// Trigger exit scene events
		EventManager.TriggerExitScene();
		
		// Block going to different scene while writing state etc.
		while ( notOKToExit > 0 )
			yield return new WaitForSeconds(0.1F);
		
		// Fade screen to dark
		FadeOut(fadeOutTime);
		// Wait fade out
		yield return new WaitForSeconds(fadeOutTime);
		// Fade screen to normal
		FadeIn(fadeInTime);
		
		goingToScene = false;
				
		// Trigger exited scene events
		EventManager.TriggerExitedScene();
		
		// Save held scene to state
		if ( sceneName != "Menu" && sceneName.IndexOf("Video") < 0 )
		 	State.currentScene = sceneName;
			
		Application.LoadLevel(sceneName);
	}
	
	/// <summary>
	/// Fades the screen to dark.
	/// </summary>
	/// <param name="delay">Fade time in seconds.</param>
	public static void FadeOut(float delay) {
		iTween.ColorTo(screenFader, iTween.Hash("a", 1f, "easeType", "linear", "time", delay));
	}
	
	/// <summary>
	/// Fades the screen from dark.
	/// </summary>
	/// <param name="delay">Fade time in seconds.</param>
	public static void FadeIn(float delay) {
		iTween.ColorTo(screenFader, iTween.Hash("a", 0f, "easeType", "linear", "time", delay));
	}
	
	/// <summary>
	/// Blocks the exit of this app used when saving the state.
	/// </summary>
	public static void NotOKToExit() {
		// This is a counter, not a flag, so overlapping holds stack. Every call must be matched by
		// one OKToExit call.
		notOKToExit++;
		print("Not ok to exit: " + notOKToExit);
	}
	
	/// <summary>
	/// Allow the exit of this app.
	/// </summary>
	public static void OKToExit() {
		notOKToExit--;
		print("Not ok to exit: " + notOKToExit);
	}
	
	/// <summary>
	/// Determines whether this app is ok to exit.
	/// </summary>
	public static bool IsOKToExit() {
		return notOKToExit <= 0;
	}
	
	/// <summary>
	/// Facebook initialized.
	/// </summary>
	[NonSerialized]
	public static bool		facebookInitialized	= false;
	/// <summary>
	/// Facebook initializing.
	/// </summary>
	[NonSerialized]
	private static bool		facebookInitializing	= false;
	/// <summary>
	/// Cursor set.
	/// </summary>
	[NonSerialized]
	private static bool		cursorSet	= false;
	/// <summary>
	/// FPS object.
	/// </summary>
	[NonSerialized]
	private static GameObject fps	= null;
	/// <summary>
	/// Event manager object.
	/// </summary>
	[NonSerialized]
	private static GameObject eventManager	= null;
	/// <summary>
	/// Audio manager object.
	/// </summary>
	[NonSerialized]
	private static GameObject audioManager	= null;
	/// <summary>
	///  Message manager object.
	/// </summary>
	[NonSerialized]
	private static GameObject messageManager	= null;
	/// <summary>
	/// Inventory manager object.
	/// </summary>
	[NonSerialized]
	private static GameObject inventoryManager	= null;
	/// <summary>
	/// Inventory button object.
	/// </summary>
	[NonSerialized]
	private static GameObject inventoryButton	= null;
	/// <summary>
	/// Map object.
	/// </summary>
	[NonSerialized]
	private static GameObject map	= null;
	/// <summary>
	/// Map button object.
	/// </summary>
	[NonSerialized]
	private static GameObject mapButton	= null;
	/// <summary>
	/// Go back button object.
	/// </summary>
	[NonSerialized]
	private static GameObject goBackButton	= null;
	/// <summary>
	/// Menu button object.
	/// </summary>
	[NonSerialized]
	private static GameObject menuButton	= null;
	/// <summary>
	/// Screen fader object.
	/// </summary>
	[NonSerialized]
	private static GameObject screenFader	= null;
	/// <summary>
	/// Cloud config object.
	/// </summary>
	[NonSerialized]
	private static GameObject cloudConfig	= null;
	/// <summary>
	/// Current scene name.
	/// </summary>
	[NonSerialized]
	private static string currentScene = null;
	/// <summary>
	/// Previous scene name.
	/// </summary>
	[NonSerialized]
	private static string previousScene = null;
	/// <summary>
	/// Is game going to a scene?
	/// </summary>
	[NonSerialized]
	private static bool goingToScene = false;
	/// <summary>
	/// Not OK to exit counter.
	/// </summary>
	[NonSerialized]
	private static int notOKToExit = 0;
	/// <summary>
	/// Previous state data.
	/// </summary>
	[NonSerialized]
	private static string prevStateData = string.Empty;

	/// <summary>
	/// Main this instance.
	/// </summary>
	public virtual void Main() {
	}
}
