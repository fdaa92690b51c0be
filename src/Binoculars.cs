/*
 * Lets the player drag a background object with the mouse, as if panning through binoculars. A
 * press records where the grab happened and hides the cursor. Each drag frame starts Scroll, which
 * moves the background within fixed bounds and plays a scroll sound. Releasing the button shows
 * the cursor again.
 */
using UnityEngine;
using System.Collections;

public class Binoculars : MonoBehaviour
{
    public GameObject bg;
    private Vector3 offset;
    private Vector3 screenPoint;
    public AudioClip[] scrollSoundList;
    private bool playingScrollSound;

    //Use this for initialization
    public virtual void Start()
    {
    }

    //Update is called once per frame
    public virtual void Update()
    {
    }

    public virtual void OnMouseDown()
    {
        StartScroll();
    }

    public virtual void StartScroll()
    {
        screenPoint = Camera.main.WorldToScreenPoint(bg.transform.position);
        // Offset keeps the grab point under the cursor. With the background at (150, 20) and the
        // mouse at world (100, 0), offset is (50, 20), and the background keeps that distance
        // while dragging.
        offset = bg.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
        Cursor.visible = false;
    }

    public virtual void OnMouseDrag()
    {
        // A coroutine starts on every drag frame, so the playingScrollSound flag is what stops
        // their sounds from stacking.
        StartCoroutine(Scroll());
    }

    public virtual IEnumerator Scroll()
    {
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
        // Keeps x within -3200..3200 and y within -180..180, so a drag that would reach x 3350
        // stops at 3200.
        if (curPosition.x > 3200) curPosition.x = 3200;
		else if (curPosition.x < -3200) curPosition.x = -3200;
        if (curPosition.y > 180) curPosition.y = 180;
		else if (curPosition.y < -180) curPosition.y = -180;
        bg.transform.position = curPosition;

        // Play a soud for the scrolling, if there is one.
        if (!playingScrollSound && scrollSoundList.Length > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, scrollSoundList.Length);
            AudioManager.Play(scrollSoundList[randIndex]);
            playingScrollSound = true;
            GameManager.NotOKToExit();
            // GameManager is told exit is not OK for the clip's length, then OK again.
            yield return new WaitForSeconds(scrollSoundList[randIndex].length);
            playingScrollSound = false;
            GameManager.OKToExit();
        }
    }

    public virtual void OnMouseUp()
    {
        Cursor.visible = true;
    }

}
