/*
 * Runs the reaction game that unlocks the LobbyDoor. Update blinks a random light whenever
 * nextLightTime passes; ButtonPress starts a run when the pressed button's index matches the last
 * blinked light, after which every blink is queued and each press must match the oldest queued
 * light. A wrong press ends the run and empties the progress bar, while gameLength correct presses
 * start Unlock, which opens the door, plays the bar's unlock effect and changes scene.
 */
using UnityEngine;
using System.Collections;

public class AlarmReactionLock : MonoBehaviour {

    public AudioClip unlockSound;
    public Message unlockMessage;
    public AudioClip wrongSound;
    public int gameLength = 33;
    public float delayStart = 1f;
    public float delayEnd = 0.3f;

    public GameObject progressbar;
    public GameObject[] lightList;
    public GameObject[] buttonList;

    private bool unlocked;
    private bool running;
    private int numPresses;
    private float runStartTime;
    private float nextLightTime;
    private GameObject prevLight;
    /// <summary>
    /// Lights blinked during a run, oldest first; correct presses remove them from the front.
    /// </summary>
    private UnityScript.Lang.Array prevLightList;

	public void Start () {
		unlocked = !Door.IsLocked("LobbyDoor", true);
        if (unlocked) ((AlarmReactionProgressbar)progressbar.GetComponent(typeof(AlarmReactionProgressbar))).SetProgress(1);
        else ((AlarmReactionProgressbar)progressbar.GetComponent(typeof(AlarmReactionProgressbar))).SetProgress(0);
	}

    public void Update() {
        if (!unlocked) {
            // Zero means no blink has happened yet, so the first frame blinks at once; before a
            // run starts, blinks come every 3 seconds.
            if (nextLightTime == 0 || nextLightTime < Time.time) {
                int index = UnityEngine.Random.Range(0,lightList.Length);
                prevLight = lightList[index];
                StartCoroutine(((AlarmReactionLight)prevLight.GetComponent(typeof(AlarmReactionLight))).Blink());
                if (!running)
                    nextLightTime = Time.time + 3;
                else {
                    // The delay shrinks from delayStart to delayEnd as presses add up: with the
                    // defaults, 0 presses gives 1 s and 33 give 0.3 s.
                    nextLightTime = Time.time + EaseOutQuart(numPresses, delayStart, -(delayStart - delayEnd), gameLength);
                    if (numPresses < 10000) prevLightList.Push(prevLight);
                }
            }
        }
    }

	public void ButtonPress(GameObject button) {
        if (unlocked) return;
        if (!running) {
            if (prevLight!=null && ((AlarmReactionButton) button.GetComponent(typeof(AlarmReactionButton))).index == ((AlarmReactionLight)prevLight.GetComponent(typeof(AlarmReactionLight))).index) {
                print("Reaction started.");
                running = true;
                runStartTime = Time.time;
                numPresses = 0;
                prevLightList = new UnityScript.Lang.Array();
                ((AlarmReactionProgressbar)progressbar.GetComponent(typeof(AlarmReactionProgressbar))).SetProgress(0.1f);
            }
            else if (wrongSound != null) AudioManager.Play(wrongSound);
        }
        else {
            // A press while nothing is queued is ignored.
            if (prevLightList.length > 0) {
                GameObject prevLight = prevLightList[0] as GameObject;
                if (((AlarmReactionButton) button.GetComponent(typeof(AlarmReactionButton))).index != ((AlarmReactionLight)prevLight.GetComponent(typeof(AlarmReactionLight))).index) {
                    print("Reaction stopped.");
                    // The queue is left as it is; the next start replaces it with a new one.
                    running = false;
                    ((AlarmReactionProgressbar)progressbar.GetComponent(typeof(AlarmReactionProgressbar))).SetProgress(0);
                    if (wrongSound != null) AudioManager.Play(wrongSound);
                }
                else {
                    numPresses++;
                    prevLightList.Shift();
                    // The bar runs from 0.1 at run start to 1 at gameLength presses, e.g. 16 of 33
                    // gives about 0.54.
                    float progress = 0.1f + (float)numPresses/gameLength*0.9f;
                    ((AlarmReactionProgressbar)progressbar.GetComponent(typeof(AlarmReactionProgressbar))).SetProgress(progress);
                    if (numPresses >= gameLength) {
                        print("Reaction stopped.");
                        StartCoroutine(Unlock());
                    }
                }
            }
        }
    }

    private IEnumerator Unlock() {
        Door.Unlock("LobbyDoor");
        // Stops Update from blinking and makes ButtonPress ignore further presses.
        unlocked = true;
        running = false;
		GameManager.NotOKToExit();
        GameManager.HideHUD();
		yield return new WaitForSeconds(1);
		if (unlockSound != null) AudioManager.Play(unlockSound);
		yield return new WaitForSeconds(1);
        StartCoroutine(((AlarmReactionProgressbar)progressbar.GetComponent(typeof(AlarmReactionProgressbar))).ShowUnlockEffect());
		yield return new WaitForSeconds(2);
		if (unlockMessage != null) MessageManager.Show(unlockMessage);
		yield return new WaitForSeconds(2);
		GameManager.OKToExit();
        GameManager.GotoScene("CaveLobbyDoor");
    }

    /// <summary>
    /// Quadratic ease from startValue by changeInValue over gameLength: with change -0.7 and start
    /// 1, halfway gives 1 - 0.525 = 0.475.
    /// </summary>
    public float EaseOutQuart(float numPresses, float startValue, float changeInValue, float gameLength) {
        numPresses /= gameLength;
        return -changeInValue * numPresses * (numPresses - 2) + startValue;
    }

}
