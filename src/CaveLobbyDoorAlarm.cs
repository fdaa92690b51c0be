/*
 * Shows this renderer only once the cave alarm code is solved.
 */
using UnityEngine;

public class CaveLobbyDoorAlarm : MonoBehaviour {

    public void Start () {
        GetComponent<Renderer>().enabled = State.caveAlarmOpen;
	}

	public void Update () {}

}
