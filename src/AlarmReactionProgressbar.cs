/*
 * Builds a two-sided light bar around lightMiddle and shows progress by switching lamp renderers.
 * Awake clones 32 lamps per side, 20 units apart, and reverses both lists so index 0 is the
 * outermost lamp. SetProgress, called by AlarmReactionLock, switches lamps off from the outside
 * in, and ShowUnlockEffect sweeps a band of lit lamps outward.
 */
using UnityEngine;
using System.Collections;

public class AlarmReactionProgressbar : MonoBehaviour {

    public GameObject lightMiddle;

    private UnityScript.Lang.Array lightLeftList;
    private UnityScript.Lang.Array lightRightList;
    private float progress;
    private bool showingUnlockEffect;

    public void Awake() {
        lightLeftList = new UnityScript.Lang.Array();
        lightRightList = new UnityScript.Lang.Array();
        Vector3 posLeft = lightMiddle.transform.position;
        Vector3 posRight = lightMiddle.transform.position;
        for (int i=0;i<32;i++) {
            posLeft.x -= 20;
            GameObject lightLeft = Instantiate(lightMiddle, posLeft, Quaternion.identity) as GameObject;
            lightLeft.transform.parent = lightMiddle.transform.parent;
            lightLeftList.Push(lightLeft);
            posRight.x += 20;
            GameObject lightRight= Instantiate(lightMiddle, posRight, Quaternion.identity) as GameObject;
            lightRight.transform.parent = lightMiddle.transform.parent;
            lightRightList.Push(lightRight);
        }
        lightLeftList.Reverse();
        lightRightList.Reverse();
    }

	public void Start () {}

	public void Update () {}

    public void SetProgress(float progress) {
        // Values above 1 are clamped; values below 0 are not.
        if (progress > 1) progress = 1;
        this.progress = progress;
        for (int i=0;i<lightLeftList.length;i++) {
            GameObject light = lightLeftList[i] as GameObject;
            // A lamp stays enabled only when its index exceeds progress times 32: at 0.5, indices
            // 17 to 31, the 15 nearest the middle, stay on; at 1 none do.
            light.GetComponent<Renderer>().enabled = (i > progress*lightLeftList.length);
            light = lightRightList[i] as GameObject;
            light.GetComponent<Renderer>().enabled = (i > progress*lightRightList.length);
        }
        if (progress == 1)
            lightMiddle.GetComponent<Renderer>().enabled = false;
    }

    public float GetProgress() {
        return progress;
    }

    public IEnumerator ShowUnlockEffect() {
        // Keeps two runs from fighting over the same renderers.
        if (showingUnlockEffect) yield break;

        showingUnlockEffect = true;
        lightMiddle.GetComponent<Renderer>().enabled = false;
        int i=0;
        for (i=0;i<lightLeftList.length;i++) {
            GameObject light = lightLeftList[i] as GameObject;
            light.GetComponent<Renderer>().enabled = false;
            light = lightRightList[i] as GameObject;
            light.GetComponent<Renderer>().enabled = false;
        }
        for (int currentBlink=0;currentBlink<3;currentBlink++) {
            // Runs down to -8 so the eight-lamp band, lit at i and cleared at i+8, sweeps from the
            // middle outward and fully leaves the bar; each pass takes 40 steps of 0.01 s.
            for (i=lightLeftList.length-1;i>=-8;i--) {
                if (i>=0) {
                    GameObject light = lightLeftList[i] as GameObject;
                    light.GetComponent<Renderer>().enabled = true;
                    light = lightRightList[i] as GameObject;
                    light.GetComponent<Renderer>().enabled = true;
                }
                if (i+8 < lightLeftList.length) {
                    GameObject light = lightLeftList[i+8] as GameObject;
                    light.GetComponent<Renderer>().enabled = false;
                    light = lightRightList[i+8] as GameObject;
                    light.GetComponent<Renderer>().enabled = false;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }
        showingUnlockEffect = false;
    }

}
