/*
 * A rotating switch of a combination lock with positions 0 to 3, stored in
 * State.shedPadLock1TurnPosList at index. Start restores the saved angle instantly. Each click
 * while Lock1 is still locked advances one position with a 0.2 second tween, wrapping after
 * position 3 back to 0. Once Lock1 reports unlocked, clicks only show unlockedMessage, and only
 * while Lock2 is still locked.
 */
using UnityEngine;

[System.Serializable]
public class Switch : MonoBehaviour
{
    public int index;

    public Message unlockedMessage;

    public AudioClip turnSound;

    public float correctTurnPos;

    private bool turning;

    private int turnPos;

    private Lock1 lock1Script;

    private Lock2 lock2Script;

    private GameManager gameManagerScript;

    public virtual void Start()
    {
        // Prepares iTween on this object before the zero-time RotateTo below.
        iTween.Init(gameObject);
        turnPos = State.shedPadLock1TurnPosList[index];
        float rot;
        // Positions 0, 1 and 2 map to 0, -27 and -90 degrees; any other stored value, in practice
        // 3, uses -155.
        switch (turnPos)
        {
            default:
                rot = -155f;
                break;
            case 0:
                rot = 0f;
                break;
            case 1:
                rot = -27f;
                break;
            case 2:
                rot = -90f;
                break;
        }
        iTween.RotateTo(gameObject, iTween.Hash("z", rot, "time", 0, "looptype", "none"));
        lock1Script = (Lock1)GameObject.Find("Lock1").GetComponent(typeof(Lock1));
        lock2Script = (Lock2)GameObject.Find("Lock2").GetComponent(typeof(Lock2));
        gameManagerScript = (GameManager)GameObject.Find("GameManager").GetComponent(typeof(GameManager));
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator OnMouseDown()
    {
        // The turning flag ignores clicks until the tween and waits below have finished.
        if (!turning)
        {
            turning = true;
            if (!lock1Script.IsUnlocked())
            {
                turnPos++;
                float rot;
                switch (turnPos)
                {
                    default:
                        // Reached only at turnPos 4: the switch tweens on to -180 before it is
                        // reset to position 0.
                        rot = -180f;
                        break;
                    case 0:
                        rot = 0f;
                        break;
                    case 1:
                        rot = -27f;
                        break;
                    case 2:
                        rot = -90f;
                        break;
                    case 3:
                        rot = -155f;
                        break;
                }
                iTween.RotateTo(gameObject, iTween.Hash("z", rot, "easeType", "easeInOutQuad", "time", 0.2f, "looptype", "none"));
                // Example: from position 3, a click makes 4 and tweens to -180; after 0.2 seconds
                // turnPos becomes 0, and that is the value saved to State.
                if (turnPos == 4)
                {
                    yield return new WaitForSeconds(0.2f);
                    Quaternion rotation = gameObject.transform.rotation;
                    rotation.z = 0;
                    gameObject.transform.rotation = rotation;
                    turnPos = 0;
                }
                if (turnSound != null)
                {
                    AudioManager.Play(turnSound, false);
                }
                State.shedPadLock1TurnPosList[index] = turnPos;
                print("Turning switch to pos: " + turnPos);
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                if (!lock2Script.IsUnlocked())
                {
                    if (unlockedMessage != null)
                    {
                        MessageManager.Show(unlockedMessage);
                    }
                    // Keeps turning set for 5 seconds, so the message is not shown again on every
                    // click.
                    yield return new WaitForSeconds(5);
                }
            }
            turning = false;
        }
    }

    public virtual bool IsCorrect()
    {
        return turnPos == correctTurnPos;
    }

    public virtual void Main()
    {
    }
}
