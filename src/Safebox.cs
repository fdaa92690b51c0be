/*
 * Drives a safebox whose lock is a grid of SafeboxButton objects and whose open or locked state is
 * kept by the Door component on the same object. While locked, Update counts pressed buttons every
 * frame, moves the numbers display to show how many presses are still needed, and unlocks once
 * enough are pressed. The selected button's grid position is mirrored into
 * State.cottageSafeboxSelectedButtonPos, with (-1,-1) meaning none, so Start can restore the
 * selection. A safebox that is already unlocked reopens one second after Start.
 */
using UnityEngine;

[System.Serializable]
public class Safebox : MonoBehaviour
{
    public GameObject[] buttonList;

    public GameObject numbers;

    public AudioClip unlockSound;

    public Message unlockMessage;

    [HideInInspector]
    public GameObject selectedButton;

    private Vector3 numbersPos;

    private Door doorScript;

    /// <summary>
    /// Unlock fires once at most this many buttons remain unpressed.
    /// </summary>
    private int numButtonsLeftToUnlock = 5;

    public virtual void Awake()
    {
        // Fetched in Awake so that IsLocked already works in Start and Update.
        doorScript = (Door)GetComponent(typeof(Door));
    }

    public virtual void Start()
    {
        // A negative x is the no-selection marker written by UnselectButton.
        if (!(State.cottageSafeboxSelectedButtonPos.x < 0f))
        {
            selectedButton = FindButton(State.cottageSafeboxSelectedButtonPos);
        }
        if (!IsLocked())
        {
            for (int i = 0; i < buttonList.Length; i++)
            {
                SafeboxButton safeboxButton = (SafeboxButton)buttonList[i].GetComponent(typeof(SafeboxButton));
                safeboxButton.Unlock(false);
            }
            StartCoroutine_Auto(OpenOnStart());
        }
        numbersPos = numbers.transform.position;
    }

    public virtual void Update()
    {
        if (IsLocked())
        {
            int numPressed = 0;
            int i = 0;
            while (i < buttonList.Length)
            {
                SafeboxButton safeboxButton = (SafeboxButton)buttonList[i].GetComponent(typeof(SafeboxButton));
                if (safeboxButton.IsPressedDown())
                {
                    numPressed++;
                }
                i++;
            }
            // Example: with 9 buttons and 4 pressed, 5 remain unpressed, which is at most 5, so
            // the safebox unlocks.
            if (buttonList.Length - numPressed <= numButtonsLeftToUnlock)
            {
                Unlock();
            }
            int pressesNeeded = buttonList.Length - numButtonsLeftToUnlock - numPressed;
            // Each missing press raises the numbers by 200. For example, 9 buttons with 2 pressed
            // gives 9-5-2=2 presses needed, an offset of 400, and the offset reaches 0 on the
            // unlocking press.
            numbers.transform.position = numbersPos + new Vector3(0f, pressesNeeded * 200, 0f);
        }
    }

    public virtual System.Collections.IEnumerator OpenOnStart()
    {
        yield return new WaitForSeconds(1);
        doorScript.Open();
    }

    public virtual void Reset()
    {
        for (int i = 0; i < buttonList.Length; i++)
        {
            SafeboxButton safeboxButton = (SafeboxButton)buttonList[i].GetComponent(typeof(SafeboxButton));
            if (!IsLocked())
            {
                safeboxButton.Unlock(false);
            }
            else if (safeboxButton.pos.x == 2f && safeboxButton.pos.y == 2f)
            {
                // While locked, a reset leaves only the button at grid position (2,2) pressed and
                // unselects the rest.
                safeboxButton.PressDown();
            }
            else
            {
                safeboxButton.Unselect();
            }
        }
        UnselectButton();
    }

    public virtual bool IsLocked()
    {
        return doorScript.IsLocked();
    }

    public virtual System.Collections.IEnumerator Unlock(bool effects)
    {
        // The door is unlocked before any waiting. With effects on, the sound, message and pauses
        // take 2.5 seconds before the door opens; without effects, it opens at once.
        doorScript.Unlock();
        for (int j = 0; j < buttonList.Length; j++)
        {
            SafeboxButton buttonScript = (SafeboxButton)buttonList[j].GetComponent(typeof(SafeboxButton));
            buttonScript.Unlock(effects);
        }
        if (effects)
        {
            if (unlockSound != null)
            {
                AudioManager.Play(unlockSound);
            }
            yield return new WaitForSeconds(1);
            MessageManager.Show(unlockMessage);
            yield return new WaitForSeconds(1.5f);
        }
        StartCoroutine_Auto(doorScript.Open(true, effects));
    }

    public virtual void Unlock()
    {
        StartCoroutine_Auto(Unlock(true));
    }

    public virtual bool HasSelectedButton()
    {
        return selectedButton != null;
    }

    public virtual GameObject GetSelectedButton()
    {
        return selectedButton;
    }

    public virtual void SelectButton(object button)
    {
        selectedButton = (GameObject)button;
        // Stores the grid position, so a later Start can reselect this button through FindButton.
        State.cottageSafeboxSelectedButtonPos = ((SafeboxButton)selectedButton.GetComponent(typeof(SafeboxButton))).pos;
    }

    public virtual void UnselectButton()
    {
        selectedButton = null;
        State.cottageSafeboxSelectedButtonPos = new Vector2(-1f, -1f);
    }

    public virtual GameObject FindButton(Vector2 pos)
    {
        int i = 0;
        while (i < buttonList.Length)
        {
            SafeboxButton safeboxButton = (SafeboxButton)buttonList[i].GetComponent(typeof(SafeboxButton));
            // Uses an exact float comparison on both coordinates; the method returns null when no
            // button matches.
            if (safeboxButton.pos.x != pos.x || safeboxButton.pos.y != pos.y)
            {
                i++;
            }
            else
            {
                return buttonList[i];
            }
        }
        return null;
    }

    public virtual void OnGoBack()
    {
        doorScript.Close();
    }

    public virtual void Main()
    {
    }
}
