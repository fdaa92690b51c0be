/*
 * One number wheel of a combination lock. Each click advances its digit through 0 to 9, slides the
 * wheel up by moveDelta, and stores the digit in State.shedPadLock2NumberList at index, which
 * Start reads to rebuild the wheel's position. Clicks are ignored while a change is running. Once
 * Lock2 reports unlocked, the wheel no longer turns.
 */
using UnityEngine;

[System.Serializable]
public class Numbers : MonoBehaviour
{
    public int index;

    public Message unlockedMessage;

    public AudioClip changeSound;

    public float correctNumber;

    public float moveDelta = 100f;

    private bool changing;

    private int currentNumber;

    /// <summary>
    /// Position of digit 0. It is captured before Start applies the saved offset and is used to
    /// snap back after wrapping from 9 to 0.
    /// </summary>
    private Vector3 initialPos;

    private Lock1 lock1Script;

    private Lock2 lock2Script;

    private GameManager gameManagerScript;

    public virtual void Start()
    {
        initialPos = gameObject.transform.position;
        currentNumber = State.shedPadLock2NumberList[index];
        if (currentNumber >= 10)
        {
            currentNumber = 0;
        }
        Vector3 position = gameObject.transform.position;
        // Digit n sits n*moveDelta above the zero position; for example, digit 3 with moveDelta
        // 100 raises y by 300.
        position.y = gameObject.transform.position.y + currentNumber * moveDelta;
        gameObject.transform.position = position;
        lock1Script = (Lock1)GameObject.Find("Lock1").GetComponent(typeof(Lock1));
        lock2Script = (Lock2)GameObject.Find("Lock2").GetComponent(typeof(Lock2));
        gameManagerScript = (GameManager)GameObject.Find("GameManager").GetComponent(typeof(GameManager));
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        // The changing flag blocks overlapping clicks until the tween and waits below have
        // finished.
        if (!changing)
        {
            changing = true;
            if (lock2Script.IsUnlocked())
            {
                if (!lock1Script.IsUnlocked())
                {
                    if (unlockedMessage != null)
                    {
                        MessageManager.Show(unlockedMessage);
                    }
                    // Keeps the changing flag set for 5 seconds, so repeated clicks do not show
                    // the message again.
                    yield return new WaitForSeconds(5f);
                }
            }
            else
            {
                currentNumber++;
                if (currentNumber >= 10)
                {
                    currentNumber = 0;
                }
                State.shedPadLock2NumberList[index] = currentNumber;
                print("Changing to number " + currentNumber);
                iTween.MoveBy(gameObject, iTween.Hash("y", moveDelta, "easeType", "easeInOutQuad", "time", 0.2f, "looptype", "none"));
                if (changeSound != null)
                {
                    AudioManager.Play(changeSound, false);
                }
                yield return new WaitForSeconds(0.2f);
                // Going from 9 to 0 first tweens up one more step, then jumps back to initialPos,
                // so the wheel never drifts upward.
                if (currentNumber == 0)
                {
                    gameObject.transform.position = initialPos;
                }
            }
            changing = false;
        }
    }

    public virtual bool IsCorrect()
    {
        return currentNumber == correctNumber;
    }

    public virtual void Main()
    {
    }
}
