/*
 * Shows the shed padlock as open or closed depending on whether both the Lock1 and Lock2
 * components report unlocked. Start restores that look without effects. TryToUnlock plays the
 * opening sequence: it unlocks CottageShedDoor, shows the open padlock with sound and message, and
 * then loads the CottageShed scene. IsUnLocked is the single check that both paths rely on.
 */
using UnityEngine;

[System.Serializable]
public class PadLock : MonoBehaviour
{
    public GameObject lock1;

    public GameObject lock2;

    public GameObject close;

    public GameObject open;

    public AudioClip unlockSound;

    public Message unlockMessage;

    public virtual void Start()
    {
        if (IsUnLocked())
        {
            close.GetComponent<Renderer>().enabled = false;
            open.GetComponent<Renderer>().enabled = true;
            Vector3 lock1Position = lock1.transform.position;
            // In the open state, both lock parts are moved down by 194 units. TryToUnlock repeats
            // the same shift, so the two values must stay in step.
            lock1Position.y = lock1.transform.position.y - 194;
            lock1.transform.position = lock1Position;
            Vector3 lock2Position = lock2.transform.position;
            lock2Position.y = lock2.transform.position.y - 194;
            lock2.transform.position = lock2Position;
        }
        else
        {
            close.GetComponent<Renderer>().enabled = true;
            open.GetComponent<Renderer>().enabled = false;
            Vector3 position = transform.position;
            // While closed, the padlock itself is placed at y = 0.
            position.y = 0;
            transform.position = position;
        }
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator TryToUnlock()
    {
        // Does nothing unless both locks already report unlocked.
        if (IsUnLocked())
        {
            Door.Unlock("CottageShedDoor");
            // Exit and HUD are disabled for the roughly four seconds of waits below and are
            // re-enabled just before the scene change.
            GameManager.NotOKToExit();
            GameManager.HideHUD();
            yield return new WaitForSeconds(1);
            close.GetComponent<Renderer>().enabled = false;
            open.GetComponent<Renderer>().enabled = true;
            Vector3 lock1Position = lock1.transform.position;
            lock1Position.y = lock1.transform.position.y - 194;
            lock1.transform.position = lock1Position;
            Vector3 lock2Position = lock2.transform.position;
            lock2Position.y = lock2.transform.position.y - 194;
            lock2.transform.position = lock2Position;
            if (unlockSound != null)
            {
                AudioManager.Play(unlockSound);
            }
            yield return new WaitForSeconds(1);
            if (unlockMessage != null)
            {
                MessageManager.Show(unlockMessage);
            }
            yield return new WaitForSeconds(2);
            GameManager.OKToExit();
            GameManager.GotoScene("CottageShed");
        }
    }

    public virtual bool IsUnLocked()
    {
        bool bothUnlocked;
        // Lock2 is queried only when Lock1 reports unlocked.
        if (((Lock1)lock1.GetComponent(typeof(Lock1))).IsUnlocked())
        {
            bothUnlocked = ((Lock2)lock2.GetComponent(typeof(Lock2))).IsUnlocked();
        }
        else
        {
            bothUnlocked = false;
        }
        return bothUnlocked;
    }

    public virtual void Main()
    {
    }
}
