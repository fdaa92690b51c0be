/*
 * Shows this sprite only when State.caveAlarmOpen is set at scene start.
 */
using UnityEngine;

public class CaveLobbyOverviewAlarm : MonoBehaviour {

    public void Start () {
        GetComponent<Renderer>().enabled = State.caveAlarmOpen;
	}

	public void Update () {}

}
