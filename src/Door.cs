/*
 * Models a door whose open and locked flags are kept per stateName in static caches and saved with
 * ES2. A controller object, meaning one that is neither the opened nor the closed object, copies
 * its settings into new Door components on those two objects in Start. It then sets the initial
 * state and watches for the door opening to change scene. The copies handle clicks, either
 * toggling the door or reporting that it is locked. Open swaps which of the two objects is active.
 */
using System.Collections;
using UnityEngine;

public class Door : MonoBehaviour
{
    public GameObject opened, closed;
    public string stateName;
	public bool openOnStart, closeOnStart;
    public float openDelay, closeDelay;
    public string gotoScene = string.Empty;
    public bool defaultIsLocked = true;
    public Message lockedMessage = new Message("It's locked");
    public AudioClip lockedSound, unlockSound, openSound, closeSound;
    private bool opening;
    private bool goingToScene;
    /// <summary>
    /// These caches are shared by every Door with the same stateName. ResetState empties them so
    /// that values are read again from the save file.
    /// </summary>
    static Hashtable openedState = new Hashtable();
    static Hashtable lockedState = new Hashtable();

    public virtual void Start()
    {
        Door script = null;

        // Only the controller copies settings, since the copies made here have opened or closed as
        // their gameObject. The closed object is optional, but opened is used without a null
        // check.
        if (gameObject != opened && gameObject != closed)
        {
            opened.AddComponent(typeof(Door));
            script = (Door)opened.GetComponent(typeof(Door));
            script.opened = opened;
            script.closed = closed;
            script.stateName = stateName;
            script.openDelay = openDelay;
            script.closeDelay = closeDelay;
            script.gotoScene = gotoScene;
            script.defaultIsLocked = defaultIsLocked;
            script.lockedMessage = lockedMessage;
            script.lockedSound = lockedSound;
            script.unlockSound = unlockSound;
            script.openSound = openSound;
            script.closeSound = closeSound;

            if (closed != null)
            {
                closed.AddComponent(typeof(Door));
                script = (Door)closed.GetComponent(typeof(Door));
                script.opened = opened;
                script.closed = closed;
                script.stateName = stateName;
                script.openDelay = openDelay;
                script.closeDelay = closeDelay;
                script.gotoScene = gotoScene;
                script.defaultIsLocked = defaultIsLocked;
                script.lockedMessage = lockedMessage;
                script.lockedSound = lockedSound;
                script.unlockSound = unlockSound;
                script.openSound = openSound;
                script.closeSound = closeSound;
            }
        }

        if (gameObject != opened && gameObject != closed)
        {
            // With nothing saved, this lock check defaults to unlocked rather than to
            // defaultIsLocked. That value is then cached, so a later IsLocked on the same name
            // also reports unlocked.
            if (openOnStart == true && !GetLockedState(this.stateName))
            {
                StartCoroutine(this.Open(true, true));
            }
			else if (closeOnStart == true)
			{
				// Closing at start passes effects as false, so there is no delay and no sound.
				StartCoroutine(this.Open(false, false));
			}
            else
            {
                // Without either flag, the saved state is shown silently, and it is closed if
                // nothing is saved.
                StartCoroutine(this.Open(GetOpenedState(stateName), false));
            }
        }
    }

    public virtual void Update()
    {
        // Runs every frame on the controller once the door is open. The goingToScene flag in
        // GotoScene makes the change happen once.
        if (GetOpenedState(this.stateName) == true && gotoScene != string.Empty && gameObject != opened && gameObject != closed)
        {
            StartCoroutine(GotoScene());
        }
    }

    IEnumerator GotoScene()
    {
        if (goingToScene == true) yield break;
        goingToScene = true;
        // With openDelay at 1, a click opens the door after 1 s, and the scene changes about 1 s
        // after that.
        yield return new WaitForSeconds(openDelay);
        GameManager.GotoScene(gotoScene);
    }

    public virtual IEnumerator Open(bool open, bool effects)
    {
        // Any Open on this object is dropped while an earlier one, including its delay, is still
        // running.
        if (opening == true) yield break;
        opening = true;
        // The old state is read before saving so that a sound plays only on a real change; opening
        // an already open door is silent.
        bool prevOpenedState = GetOpenedState(stateName);
        if (open) print("Opening door");
        else print("Closing door");
        float delay = 0;
        // A delay applies only with effects: openDelay when opening and closeDelay when closing.
        if (open == true && effects == true) delay = this.openDelay;
        else if (open == false && effects == true) delay = this.closeDelay;
        if (delay > 0) yield return new WaitForSeconds(delay);
        SetOpenedState(stateName, open);
        if (opened != null)
        {
            Door openedScript = (Door)opened.GetComponent(typeof(Door));
            opened.SetActive(open);
        }
        if (closed != null)
        {
            Door closedScript = (Door)closed.GetComponent(typeof(Door));
            closed.SetActive(!open);
        }
        if (effects == true && prevOpenedState != open)
        {
            if (open == true && openSound != null) AudioManager.Play(openSound);
            else if (open == false && closeSound != null) AudioManager.Play(closeSound);
        }
        opening = false;
    }

    public virtual void Open(bool open)
    {
        this.StartCoroutine(this.Open(open, true));
    }

    public virtual void Open()
    {
        this.StartCoroutine(this.Open(true, true));
    }

    /// <summary>
    /// Static Open only records the state. Nothing visible changes until a Door reads it, as the
    /// controller's Update or a later Start does.
    /// </summary>
    public static void Open(string stateName, bool open)
    {
        SetOpenedState(stateName, open);
    }

    public static void Open(string stateName)
    {
        Open(stateName, true);
    }

    public virtual void Close(bool effects)
    {
        this.StartCoroutine(this.Open(false, effects));
    }

    public virtual void Close()
    {
        this.StartCoroutine(this.Open(false, true));
    }

    public static void Close(string stateName)
    {
        Open(stateName, false);
    }

    public virtual bool IsOpened()
    {
        return GetOpenedState(stateName);
    }

    /// <summary>
    /// Saves the flag and plays unlockSound only when unlocking. The static overloads change state
    /// silently.
    /// </summary>
    public virtual void Lock(bool @lock)
    {
        SetLockedState(stateName, @lock);
        if (!@lock && unlockSound != null) AudioManager.Play(unlockSound);
    }

    public virtual void Lock()
    {
        this.Lock(true);
    }

    public static void Lock(string stateName, bool @lock)
    {
        SetLockedState(stateName, @lock);
    }

    public static void Lock(string stateName)
    {
        Lock(stateName, true);
    }

    public virtual bool IsLocked()
    {
        // Falls back to the inspector's defaultIsLocked when nothing is cached or saved, whereas
        // static IsLocked(string) assumes locked.
        return IsLocked(stateName, defaultIsLocked);
    }

    public static bool IsLocked(string stateName, bool defaultValue)
    {
        bool state = GetLockedState(stateName, defaultValue);
        return state;
    }

    public static bool IsLocked(string stateName)
    {
        return IsLocked(stateName, true);
    }

    public virtual void Unlock()
    {
        this.Lock(false);
    }

    public static void Unlock(string stateName)
    {
        Lock(stateName, false);
    }

    public virtual IEnumerator OnMouseDown()
    {
        // Clicks on the controller are ignored, so only the opened and closed copies respond.
        if (gameObject != opened && gameObject != closed) yield break;
        if (!this.IsLocked())
        {
            this.Open(!GetOpenedState(stateName));
        }
        else
        {
            if (lockedSound != null)
            {
                AudioManager.Play(lockedSound);
                yield return new WaitForSeconds(0.5f);
            }
            MessageManager.Show(lockedMessage);
        }
    }

    private static bool GetOpenedState(string name, bool defaultValue)
    {
        // The first request for a name reads the save tag, or caches defaultValue if none exists.
        // Later calls return the cached value whatever default they pass.
        if (!openedState.ContainsKey(name)) {
            if (!ES2.Exists("save.dat?tag=door-opened-" + name))
            {
                openedState[name] = defaultValue;
            }
            else
            {
                openedState[name] = ES2.Load<bool>("save.dat?tag=door-opened-" + name);
            }
        }
        return (bool)openedState[name];
    }

    private static bool GetOpenedState(string name)
    {
        return GetOpenedState(name, false);
    }

    private static void SetOpenedState(string name, bool opened)
    {
        openedState[name] = opened;
        ES2.Save(opened, "save.dat?tag=door-opened-" + name);
    }

    private static bool GetLockedState(string name, bool defaultValue)
    {
        if (!lockedState.ContainsKey(name))
        {
            if (!ES2.Exists("save.dat?tag=door-locked-" + name))
            {
                lockedState[name] = defaultValue;
            }
            else
            {
                lockedState[name] = ES2.Load<bool>("save.dat?tag=door-locked-" + name);
            }
        }
        return (bool)lockedState[name];
    }

    private static bool GetLockedState(string name)
    {
        return GetLockedState(name, false);
    }

    private static void SetLockedState(string name, bool locked)
    {
        lockedState[name] = locked;
        ES2.Save(locked, "save.dat?tag=door-locked-" + name);
    }

    public static void ResetState()
    {
        // Only the caches are cleared; saved values stay and are reloaded on the next read.
        openedState = new Hashtable();
        lockedState = new Hashtable();
    }
}
