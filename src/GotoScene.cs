/*
 * A click plays the optional sound, waits goToSceneDelay seconds when that is positive, then asks
 * GameManager to change to gotoScene. Unity runs OnMouseDown as a coroutine.
 */
using System.Collections;
using UnityEngine;

public class GotoScene : MonoBehaviour
{
    public string gotoScene = string.Empty;
    public float goToSceneDelay;
    public AudioClip clickSound;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual IEnumerator OnMouseDown()
    {
        if (clickSound != null) AudioManager.Play(clickSound);
        if (goToSceneDelay > 0)
        {
            yield return new WaitForSeconds(goToSceneDelay);
        }
        GameManager.GotoScene(gotoScene);
    }

}
