/*
 * Watches the digit wheels each frame while the alarm is closed and, once every wheel reports its
 * correct digit, opens the alarm and reveals the reaction lock.
 */
using UnityEngine;
using System.Collections;

public class AlarmNumberLock : MonoBehaviour {

    public AudioClip unlockSound;
    public Message unlockMessage;
    public GameObject alarmReactionLock;
    public GameObject[] numbersList;

    public void Start () {
        alarmReactionLock.SetActive(State.caveAlarmOpen);
    }

	public void Update () {
        if (!State.caveAlarmOpen) {
            int i;
            for (i=0;i<numbersList.Length;i++) {
                if (!((AlarmNumber)numbersList[i].GetComponent(typeof(AlarmNumber))).IsCorrect()) break;
            }
            // i reaches the length only if no wheel broke the loop, so an empty list also counts
            // as solved.
            if (i == numbersList.Length) StartCoroutine(Unlock());
        }
    }

    private IEnumerator Unlock() {
        // Set first so the next Update does not start a second unlock.
        State.caveAlarmOpen = true;
		GameManager.NotOKToExit();
        yield return new WaitForSeconds(0.5f);
		if (unlockSound != null) AudioManager.Play(unlockSound, false);
        yield return new WaitForSeconds(1);
		if (unlockMessage != null) MessageManager.Show(unlockMessage);
		alarmReactionLock.SetActive(true);
        print("Alarm number lock unlocked.");
		GameManager.OKToExit();
    }

}
