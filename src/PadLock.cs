using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Shed padlock made of two locks; opening both unlocks the shed door and loads the shed scene.
/// </summary>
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
        bool unlocked = true;
        // When both locks were already open on load, shows the open sprite and drops both locks by
        // the same 194 units that TryToUnlock uses.
        if (IsUnLocked() == unlocked)
        {
            close.GetComponent<Renderer>().enabled = false;
            open.GetComponent<Renderer>().enabled = true;
            Vector3 position = lock1.transform.position;
            float y = (position.y = lock1.transform.position.y - 194);
            Vector3 position2;
            lock1.transform.position = position2 = position;
            Vector3 position3 = lock2.transform.position;
            float y2 = (position3.y = lock2.transform.position.y - 194);
            Vector3 position4;
            lock2.transform.position = position4 = position3;
        }
        else
        {
            close.GetComponent<Renderer>().enabled = true;
            open.GetComponent<Renderer>().enabled = false;
            Vector3 position5 = transform.position;
            float y3 = (position5.y = 0);
            Vector3 position6;
            transform.position = position6 = position5;
        }
    }

    public virtual void Update()
    {
    }

    public virtual System.Collections.IEnumerator TryToUnlock()
    {
        if (IsUnLocked())
        {
            string doorName = "CottageShedDoor";
            Door.Unlock(doorName);
            // Exiting and the HUD are blocked during the unlock sequence; OKToExit restores
            // exiting just before the scene change.
            GameManager.NotOKToExit();
            GameManager.HideHUD();
            yield return new WaitForSeconds(1);
            close.GetComponent<Renderer>().enabled = false;
            open.GetComponent<Renderer>().enabled = true;
            float x;
            // Drops each lock 194 units, matching the offset Start applies when the padlock is
            // already open.
            float x2 = (x = lock1.transform.position.y - 194);
            Vector3 x3;
            Vector3 x4 = (x3 = lock1.transform.position);
            float z;
            x4.y = (z = x2);
            Vector3 x5;
            lock1.transform.position = x5 = x4;
            float y;
            float x6 = (y = lock2.transform.position.y - 194);
            Vector3 y2;
            Vector3 x7 = (y2 = lock2.transform.position);
            float z2;
            x7.y = (z2 = x6);
            Vector3 value;
            lock2.transform.position = value = x7;
            if (unlockSound != null)
            {
                AudioClip audioClip = unlockSound;
                AudioManager.Play(audioClip);
            }
            yield return new WaitForSeconds(1);
            if (!RuntimeServices.EqualityOperator(unlockMessage, null))
            {
                Message value2 = unlockMessage;
                MessageManager.Show(value2);
            }
            yield return new WaitForSeconds(2);
            GameManager.OKToExit();
            string scene = "CottageShed";
            GameManager.GotoScene(scene);
        }
    }

    /// <summary>
    /// True only when both Lock1 and Lock2 report unlocked.
    /// </summary>
    public virtual bool IsUnLocked()
    {
        bool flag = true;
        bool flag2;
        if (!(((Lock1)lock1.GetComponent(typeof(Lock1))).IsUnlocked() != flag))
        {
            flag2 = ((Lock2)lock2.GetComponent(typeof(Lock2))).IsUnlocked() == flag;
        }
        else
        {
            flag2 = false;
        }
        return flag2;
    }

    public virtual void Main()
    {
    }
}
