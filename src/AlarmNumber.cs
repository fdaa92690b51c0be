/*
 * Drives one clickable digit wheel of the cave alarm code: each click advances the digit by one,
 * wrapping 9 to 0, and slides the object up by moveDelta per digit. The digit is read from and
 * written back to State.caveAlarmNumberLockButtonStateList at index, so it survives scene reloads,
 * and AlarmNumberLock polls IsCorrect on every wheel to decide when the code is solved.
 */
using UnityEngine;
using System.Collections;

public class AlarmNumber : MonoBehaviour {

    public int index;
    public int correctNumber = 9;
    public AudioClip changeSound;
    public float moveDelta = 243;

    /// <summary>
    /// Position for digit 0; digit n sits n*moveDelta above it, e.g. digit 3 with the default 243
    /// gives +729.
    /// </summary>
    private Vector3 initialPos;
    private Vector3 initialColliderCenter;
    private bool unlocked;
    private bool changing;
    private int currentNumber;
    private BoxCollider2D boxCollider;

	public void Start () {
        unlocked = State.caveAlarmOpen;
        currentNumber = State.caveAlarmNumberLockButtonStateList[index];

        initialPos = transform.position;
        transform.position = new Vector3(transform.position.x,
                                         initialPos.y + currentNumber * moveDelta,
                                         transform.position.z);

        boxCollider = gameObject.GetComponent(typeof(BoxCollider2D)) as BoxCollider2D;
        initialColliderCenter = boxCollider.offset;
        // The collider offset moves the opposite way to the sprite, so the click area stays put
        // while the digit image moves.
        boxCollider.offset = new Vector2(boxCollider.offset.x,
                                         initialColliderCenter.y - currentNumber * moveDelta);
	}

	public void Update () {
        unlocked = State.caveAlarmOpen;
        GetComponent<Collider2D>().enabled = !unlocked;
	}

    public IEnumerator OnMouseDown() {
        if (changing || unlocked) yield break;
        // Blocks further clicks until the fade-out, move and fade-in finish; the new digit is
        // stored only after all three.
        changing = true;

		int nextNumber = currentNumber+1;
        if (nextNumber > 9) nextNumber = 0;

		if (changeSound != null) AudioManager.Play(changeSound, false);

		GameManager.NotOKToExit();
		iTween.ColorTo(gameObject, iTween.Hash("a", 0, "easeType", "easeInQuad", "time", 0.1f));
        yield return new WaitForSeconds(0.1f);

        transform.position = new Vector3(transform.position.x,
                                         initialPos.y + nextNumber * moveDelta,
                                         transform.position.z);
        boxCollider.offset = new Vector2(boxCollider.offset.x,
                                         initialColliderCenter.y - nextNumber * moveDelta);

        yield return new WaitForSeconds(0.1f);
		iTween.ColorTo(gameObject, iTween.Hash("a", 1, "easeType", "easeInQuad", "time", 0.1f));
        yield return new WaitForSeconds(0.1f);

        print("Changed to number " + nextNumber);
        currentNumber = nextNumber;
        State.caveAlarmNumberLockButtonStateList[index] = nextNumber;
        changing = false;
		GameManager.OKToExit();
    }

    public bool IsCorrect() {
        return currentNumber == correctNumber;
    }

}
