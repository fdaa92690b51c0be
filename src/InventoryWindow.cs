/*
 * Holds a set of item objects inside a panel that slides vertically on and off screen. Open and
 * Close are coroutines that share the opening, closing and opened flags. Each call checks those
 * flags first, so a request that doesn't fit the current state does nothing. Each transition is
 * wrapped in a NotOKToExit/OKToExit pair and hides or shows the HUD. Items are reparented under
 * the window, kept in a list and re-laid out in rows after every Add or Remove.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Class for displaying the inventory window.
/// </summary>
[System.Serializable]
public class InventoryWindow : MonoBehaviour
{
    public AudioClip openSound;
    public AudioClip closeSound;

    public GameObject inventoryWindowBg;
    public GameObject inventoryWindowCloseButton;

    /// <summary>
    /// opened starts as true so that the Close(false) started from Start gets past its guard and
    /// moves the window off screen.
    /// </summary>
    bool closing;
    bool opening;
    bool opened = true;

    /// <summary>
    /// Items are kept in the order they were added. That order sets their place in the grid and the
    /// order in which Has searches them.
    /// </summary>
    UnityScript.Lang.Array inventoryItemList = new UnityScript.Lang.Array();

    void Awake()
    {
        // Gives the close button a reference to this window so that its click can call Close.
        inventoryWindowCloseButton.GetComponent<InventoryWindowCloseButton>().inventoryWindow = gameObject;
    }

    void Start ()
    {
        // Uses no effects, so the window is placed off screen at once, with no sound and no tween.
        StartCoroutine(Close(false));
    }

    void Update ()
    {
    }

    public virtual float GetWidth()
    {
        return inventoryWindowBg.GetComponent<Renderer>().bounds.size.x;
    }

    public virtual float GetHeight()
    {
        return inventoryWindowBg.GetComponent<Renderer>().bounds.size.y;
    }

    /// <summary>
    /// Has no yield, so its body runs as soon as it is called; the returned enumerator yields
    /// nothing. It opens when the window is not open or is closing, and otherwise closes with
    /// effects.
    /// </summary>
    public virtual IEnumerator Toggle()
    {
        if (!opened || closing == true)
        {
            StartCoroutine(Open());
        }
        else
        {
            Close();
        }
        return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
    }

    /// <summary>
    /// Opens the inventory window.
    /// </summary>
    public virtual IEnumerator Open()
    {
        if ((opening == true || opened == true))
        {
            yield break;
        }
        GameManager.NotOKToExit();
        print("Opening inventory window.");
        opening = true;
        closing = false;
        GameManager.HideHUD();
        if (openSound != null)
        {
            AudioManager.Play(openSound);
        }
        Vector2 dimensions = GameManager.GetScreenSizeInWorldCoords();
        // Puts the window below the screen bottom by half its height plus 300. For example, a
        // screen 800 units tall and a window 600 tall give -400 - 300 - 300 = -1000.
        float pos = -dimensions.y/2 - GetHeight()/2 - 300;
        var position = gameObject.transform.position;
        position.y = pos;
        gameObject.transform.position = position;
        iTween.MoveTo(gameObject, iTween.Hash("y", 50, "easeType", "easeInQuad", "time", 0.3f));
        // Waits the same 0.3 s as the tween so the state flags change only after the slide ends.
        yield return new WaitForSeconds(0.3f);
        if (opening == true)
        {
            opening = false;
            opened = true;
        }
        GameManager.OKToExit();
    }

    public virtual void Close()
    {
        StartCoroutine(Close(true));
    }
    
    public virtual void CloseNoEffects()
    {
        StartCoroutine(Close(false));
    }

    /// <summary>
    /// Closes the inventory window.
    /// </summary>
    public virtual IEnumerator Close(bool effects)
    {
        // Ignores the call while a close is already running or when the window is not open.
        if ((closing == true || opened != true))
        {
            yield break;
        }
        GameManager.NotOKToExit();
        print("Closing inventory window.");
        opening = false;
        closing = true;
        if (effects == true)
        {
            if (closeSound != null)
            {
                AudioManager.Play(closeSound);
            }
        }
        Vector2 dimensions = GameManager.GetScreenSizeInWorldCoords();
        float pos = -dimensions.y/2 - GetHeight()/2 - 300;
        // With effects the window slides out over 0.3 s; without them it jumps straight to the
        // off-screen position.
        if (effects == true)
        {
            iTween.MoveTo(gameObject, iTween.Hash("y", pos, "easeType", "easeOutQuad", "time", 0.3f));
            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            var position = gameObject.transform.position;
            position.y = pos;
            gameObject.transform.position = position;
        }
        GameManager.ShowHUD();
        if (closing == true)
        {
            closing = false;
            opened = false;
        }
        GameManager.OKToExit();
    }

    public virtual void Add(GameObject inventoryItem)
    {
        // Reparenting means the items move with the window, and copying the layer puts them on the
        // same layer as the window.
        inventoryItem.transform.parent = gameObject.transform;
        inventoryItem.layer = gameObject.layer;
        inventoryItemList.push(inventoryItem);
        ArrangeItems();
    }

    public virtual void Remove(GameObject inventoryItem)
    {
        inventoryItem.transform.parent = null;
        inventoryItemList.Remove(inventoryItem);
        ArrangeItems();
    }

    /// <summary>
    /// Lays items out left to right with 10-unit gaps and wraps to a new row when an item's right
    /// edge would pass origX + width. For example, a background 1000 wide gives width 840, origX
    /// -240 and a limit of 600. Items 200 wide land at x = -240, -30, 180 and 390, and the fifth
    /// wraps because 600 + 200 &gt; 600.
    /// </summary>
    public virtual void ArrangeItems()
    {
        float width = GetWidth() - 160;
        float height = GetHeight() - 40;
        float origX = -width/2 + 180;
        float origY = height/2 - 220;
        float x = origX;
        float y = origY;
        int currH = 0;
        for (int currI = 0; currI < inventoryItemList.length; currI++)
        {
            var inventoryItem = ((GameObject)inventoryItemList[currI]);
            if (x + inventoryItem.GetComponent<Renderer>().bounds.size.x > origX + width)
            {
                x = origX;
                // The next row starts below the tallest item of the row just finished, plus a
                // 10-unit gap.
                y -= (currH + 10);
                currH = 0;
            }
            var localPosition = inventoryItem.transform.localPosition;
            localPosition.x = x;
            inventoryItem.transform.localPosition = localPosition;
            localPosition = inventoryItem.transform.localPosition;
            localPosition.y = y;
            inventoryItem.transform.localPosition = localPosition;
            if (inventoryItem.GetComponent<Renderer>().bounds.size.y > currH)
            {
                // The height is truncated to an int, so fractional heights lose their fraction in
                // the row spacing.
                currH = (int) inventoryItem.GetComponent<Renderer>().bounds.size.y;
            }
            x += inventoryItem.GetComponent<Renderer>().bounds.size.x + 10;
        }
    }

    /// <summary>
    /// Compares GameObject names in list order and stops at the first match.
    /// </summary>
    public virtual bool Has(string inventoryItemName)
    {
        int i = 0;
        GameObject inventoryItem;
        while (i < inventoryItemList.length)
        {
            inventoryItem = ((GameObject)inventoryItemList[i]);
            if (inventoryItem.name == inventoryItemName)
            {
                return true;
            }
            i++;
        }
        return false;
    }

    public virtual int Count()
    {
        return inventoryItemList.length;
    }

    public void Main()
    {
    }
}
