/*
 * A click marks Video4 as shown and unlocked, plays it, then goes to GameOver.
 */
using UnityEngine;

public class DoorEntry : MonoBehaviour {

	public void Start () {}

	public void Update () {}

    public void OnMouseDown() {
        State.video4Shown = true;
        State.video4Unlocked = true;
        GameManager.GotoVideoScene("Video4", "GameOver");
    }

}
