/*
 * A click plays Video3 and returns to CaveLobbyDoor; the static flags outlive that scene change,
 * so on return Start shows videoMessage only once.
 */
using UnityEngine;

public class Television : MonoBehaviour {
	
	public Message videoMessage;
	
	private static bool showVideoMessage = false;
	private static bool videoMessageShown;
	
	public void Start () {
		if (showVideoMessage && !videoMessageShown) {
			if (videoMessage != null) MessageManager.Show(videoMessage);
			videoMessageShown = true;
		}
	}
	
	public void Update () {}
	
	public void OnMouseDown() {
		State.video3Shown = true;
		State.video3Unlocked = true;
		showVideoMessage = true;
		GameManager.GotoVideoScene("Video3", "CaveLobbyDoor");
	}

}
