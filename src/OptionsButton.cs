using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// Each instance acts as one kind of options button, chosen by the type string: "sound", "music",
/// "reset" or "restorePurchase". Any other value only runs the shared code.
/// </summary>
public class OptionsButton : MonoBehaviour
{
    public string type;                                         // Type of button (sound, music)
    public GameObject isOnButton;
    public GameObject isOffButton;
    public AudioClip pressSound;
    public GameObject background;
    public GameObject backgroundResetCenter;
    private GameObject gameMenu;
    private GameObject gameManager;
    /// <summary>
    /// The last status string seen from the store, so a failure is reported once per change and not
    /// on every poll.
    /// </summary>
    private string restorePurchaseStatus = string.Empty;
    private bool restoringPurchase = false;

    // Whether or not the restore purchase button has been disabled.
    bool restorePurchaseButtonDisabled = false;

    // True when we're checking the purchase restore status.
    bool checkingRestorePurchase = false;

    /// <summary>
    /// Use this for initialization
    /// </summary>
    public virtual void Start()
    {
        // Both objects are looked up by name, so the scene must contain objects named "GameMenu"
        // and "GameManager" or later calls on them throw.
        this.gameMenu = GameObject.Find("GameMenu");
        this.gameManager = GameObject.Find("GameManager");

        // Set up the restore purchase button.
        if (type == "restorePurchase")
        {
            if (!GameManager.inAppPurchase)
            {
                // Without in-app purchases the restore button is hidden and setup stops here, so
                // its Update never runs.
                this.gameObject.SetActive(false);
                return;
            }
            if (!State.purchased)
            {
                // The store is only initialised when nothing is purchased yet; RestorePurchase
                // initialises it again before use.
                BlackIslandStore.init();
            }
        }

        // Set up the reset button.
        if (type == "reset")
        {
            if (!GameManager.inAppPurchase)
            {
                // Without the restore button beside it, the reset button swaps to the centred
                // background and moves to x = 0.
                background.SetActive(false);
                backgroundResetCenter.SetActive(true);
                float newPositionX = 0;
                Vector3 newPosition = transform.position;
                newPosition.x = newPositionX;
                transform.position = newPosition;
            }
            else
            {
                background.SetActive(true);
                backgroundResetCenter.SetActive(false);
            }
        }

        // Runs after the type-specific setup so the on/off sprites match the saved state.
        this.SwitchImages();
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    public virtual void Update()
    {
        // Make sure this is the restore purchase button and we're on the options screen.
        if (type == "restorePurchase" && gameMenu.GetComponent<GameMenu>().GetCurrentScreenName() == "Options")
        {
            // Should we disable the restore purchase option.
            if (!restorePurchaseButtonDisabled)
            {
                // Grey the button while a restore is running or once the purchase is owned. The
                // flag keeps the colour from being rewritten every frame.
                if (restoringPurchase == true || State.purchased == true)
                {
                    DisableRestorePurchaseButton();
                }
            }

            // Should we enable the restore purchase option.
            else
            {
                // Re-enable only when neither condition holds, for example after a failed restore
                // clears restoringPurchase.
                if (!State.purchased && !restoringPurchase)
                {
                    EnableRestorePurchaseButton();
                }
            }
        }
    }

    /// <summary>
    /// The user presses the mouse button over the <see cref="T:UnityEngine.GUIElement"/> or <see cref="T:UnityEngine.Collider"/>.
    /// </summary>
    public virtual void OnMouseDown()
    {
        // Ignore button clicks if UI is pressed
        if (EventSystem.current.IsPointerOverGameObject()) return;

        // Sound button
        if (type == "sound")
        {
            if (pressSound != null) AudioManager.Play(pressSound);
            // The flag is toggled first and the mixer is then muted with its inverse, so State and
            // audio stay in step.
            State.soundOn = !State.soundOn;
            AudioManager.MuteSound(!State.soundOn);
        }

        // Music button
        else if (type == "music")
        {
            if (pressSound != null) AudioManager.Play(pressSound);
            State.musicOn = !State.musicOn;
            AudioManager.MuteAmbient(!State.musicOn);
        }

        // Reset button
        else if (type == "reset")
        {
            if (pressSound != null) AudioManager.Play(pressSound);
            ((GameManager)gameManager.GetComponent(typeof(GameManager))).Reset();
            // ShowScreen is a coroutine, so it runs here on this button's MonoBehaviour.
            this.StartCoroutine(((GameMenu)gameMenu.GetComponent(typeof(GameMenu))).ShowScreen("Home"));
        }

        // Restore purchase button
        else if (type == "restorePurchase")
        {
            StartCoroutine(RestorePurchase());
        }

        // Refreshes the sprites after a sound or music toggle. For the other types it returns at
        // once.
        this.SwitchImages();
    }

    /// <summary>
    /// Check if they are eligible to restore a previous purchase.
    /// </summary>
    /// <returns>No data</returns>
    IEnumerator RestorePurchase()
    {
        // Ignore the restore purchase button if we've already restored the purchase.
        if (State.purchased == true) yield break;

        // Ignore the restore purchase button we're in the middle of restoring a purchase (restoring can take several seconds).
        if (restoringPurchase == true) yield break;

        // Set before the first yield so a second tap during the wait hits the guard above.
        restoringPurchase = true;

        // Show the message "Restoring..."
        MessageManager.ShowBox("Restoring... Please wait...", false);

        // Play the sound.
        if (pressSound != null) AudioManager.Play(pressSound);

        // Try 10 times to connect to the in-app purchase service.
        BlackIslandStore.init();
        // Polls readiness once a second and gives up after 10 tries, about 10 seconds.
        for (int i = 0; i < 10; i++)
        {
            // The loop stops on 0 or more, but the check below treats only a value above 0 as
            // ready.
            if (BlackIslandStore.isReady() >= 0)
            {
                break;
            }
            yield return new WaitForSeconds(1);
        }

        // We can't connect to the in-app purchase service, show a dark message.
        if (BlackIslandStore.isReady() <= 0) {
            // The progress box is hidden before the error is shown, so the two messages do not
            // stack.
            MessageManager.HideBox();
            MessageManager.ShowBox("Connecting to the store failed. Are you connected to the Internet? If you are, please try to kill the app and start it again.");
            // Clearing the flag lets Update re-enable the button and allows another try.
            restoringPurchase = false;
            yield break;
        }

        // Start the CheckRestorePurchase load function, if it's not already started.
        if (checkingRestorePurchase == false)
        {
            checkingRestorePurchase = true;
            // Only one poller is started per button. Because the poller never ends on failure,
            // later tries reuse it.
            StartCoroutine(CheckRestorePurchase());
        }

        // Clearing the recorded status lets the poller report a status that repeats the last try's.
        restorePurchaseStatus = string.Empty;
        // Restore the purchase.
        BlackIslandStore.restore();
    }

    /// <summary>
    /// Check the status of restoring a previous purchase. We'll poll the restore status
    /// until we find out if the user is elgible to restore or not.
    /// </summary>
    /// <returns>No data</returns>
    IEnumerator CheckRestorePurchase()
    {
        Debug.Log("Checking restore purchase status.");
        // Resetting the status makes the first status the store reports count as a change.
        restorePurchaseStatus = string.Empty;
        while (true)
        {
            // Is the user eligible to restore the purchase?
            if (BlackIslandStore.hasPurchased() == true)
            {
                State.purchased = true;
                // Clearing the flag while State.purchased is now true keeps the button greyed in
                // Update.
                restoringPurchase = false;
                MessageManager.HideBox();
                MessageManager.ShowBox("The purchase has been restored.");
                yield break;
            }

            // Check the status of the request.
            else if (restorePurchaseStatus != BlackIslandStore.getLatestStatus())
            {
                // Purchase restoration failed.
                restorePurchaseStatus = BlackIslandStore.getLatestStatus();
                // Other status strings are only recorded and polling carries on. After a failure
                // the loop keeps running for a later attempt.
                if (restorePurchaseStatus == "PURCHASE-RESTORE-FAILED")
                {
                    restoringPurchase = false;
                    MessageManager.HideBox();
                    MessageManager.ShowBox("Restoring purchase failed.");
                }
            }
            // Polls ten times a second until the purchase shows as owned.
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Disables the restore purchase button.
    /// </summary>
    void DisableRestorePurchaseButton()
    {
        // Turn the restore purchase button grayish.
        float newR = 0.5f;
        // Only r, g and b are set to 0.5, so the sprite's alpha is kept.
        Color newColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        newColor.r = newR;
        this.gameObject.GetComponent<SpriteRenderer>().color = newColor;

        float newG = 0.5f;
        newColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        newColor.g = newG;
        this.gameObject.GetComponent<SpriteRenderer>().color = newColor;

        float newB = 0.5f;
        newColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        newColor.b = newB;
        this.gameObject.GetComponent<SpriteRenderer>().color = newColor;

        restorePurchaseButtonDisabled = true;
    }

    /// <summary>
    /// Enables the restore purchase button.
    /// </summary>
    void EnableRestorePurchaseButton()
    {
        // Restore the restore purchase button color.
        float newR = 1;
        // Sets r, g and b back to full white. Any tint set in the editor is not restored, and
        // alpha is kept.
        Color newColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        newColor.r = newR;
        this.gameObject.GetComponent<SpriteRenderer>().color = newColor;

        float newG = 1;
        newColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        newColor.g = newG;
        this.gameObject.GetComponent<SpriteRenderer>().color = newColor;

        float newB = 1;
        newColor = this.gameObject.GetComponent<SpriteRenderer>().color;
        newColor.b = newB;
        this.gameObject.GetComponent<SpriteRenderer>().color = newColor;

        this.restorePurchaseButtonDisabled = false;
    }

    void SwitchImages()
    {
        // Only sound and music buttons have on/off sprites. For the other types isOnButton and
        // isOffButton may be unset.
        if (type != "sound" && type != "music") return;
        if ((type == "sound" && State.soundOn == true) || (type == "music" && State.musicOn == true))
        {
            isOnButton.GetComponent<Renderer>().enabled = true;
            isOffButton.GetComponent<Renderer>().enabled = false;
        }
        else
        {
            isOnButton.GetComponent<Renderer>().enabled = false;
            isOffButton.GetComponent<Renderer>().enabled = true;
        }
    }

}
