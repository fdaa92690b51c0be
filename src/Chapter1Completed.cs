/*
 * Ends chapter one by recording completion and unlocks in State and fading in the utopia canvas.
 * On leaving it, the scene shows the purchase canvas or the already-purchased canvas, chosen by
 * State.purchased. With in-app purchases on and nothing bought, CheckPurchase polls
 * BlackIslandStore every 0.1 seconds. It leaves the scene once a purchase is reported, re-enables
 * the button after a failure or cancellation, and updates the price text. _Purchase only starts
 * the store purchase, and that loop handles the outcome. The disableUI and purchasing flags block
 * overlapping transitions and repeated purchases.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Chapter1Completed : MonoBehaviour {
	public Canvas utopiaCanvas;
	public Canvas purchaseCanvas;
	public Canvas alreadyPurchasedCanvas;
	public GameObject priceText;
	public GameObject purchaseButton;
	public AudioClip buttonClickSound;
	private string status;
	private bool   storeInitialized;
	/// <summary>
	/// Set while a store purchase is pending. It is cleared when connecting to the store fails, or
	/// by CheckPurchase after a failed or cancelled purchase.
	/// </summary>
	private bool   purchasing;

	private bool   disableUI;
	private Text   priceUIText;
	private int    priceStatus;
	
	public Chapter1Completed (){
		status = string.Empty;
	}

	public virtual void Start (){
		Chapter1Completed self = this;

		State.chapter1Completed = true;

		utopiaCanvas.enabled = false;
		purchaseCanvas.enabled = false;
		alreadyPurchasedCanvas.enabled = false;

		priceUIText = priceText.GetComponent<Text>();
		priceStatus = 0;

		// The video is unlocked only the first time this scene runs; video1Shown stops later
		// visits from setting it again.
		if (State.video1Shown == false) {
			State.video1Shown = true;
			State.video1Unlocked = true;
		}

		if (GameManager.inAppPurchase == true) {
			BlackIslandStore.init();

			if (State.purchased == false)
				StartCoroutine(self.CheckPurchase());
		}
			
		StartCoroutine(self.ShowUtopia());
	}

	private IEnumerator ShowUtopia (){
		disableUI = true;

		Text[] uiTextList = utopiaCanvas.GetComponentsInChildren<Text>();
		Image[] uiImageList = utopiaCanvas.GetComponentsInChildren<Image>();
		utopiaCanvas.enabled = true;

		// Duration 0 makes every Text and Image transparent at once, so the canvas enabled above
		// starts out invisible.
		for (uint i = 0; i < uiTextList.Length; i++)
			uiTextList[i].CrossFadeAlpha(0, 0, false);

		for (uint i = 0; i < uiImageList.Length; i++)
			uiImageList[i].CrossFadeAlpha(0, 0, false);
		
		yield return new WaitForSeconds(1);
		
		for (uint i = 0; i < uiTextList.Length; i++)
			uiTextList[i].CrossFadeAlpha(1, 4, false);

		for (uint i = 0; i < uiImageList.Length; i++)
			uiImageList[i].CrossFadeAlpha(1, 4, false);

		// Input is unblocked as soon as the four-second fade-in begins, not when it ends.
		disableUI = false;
	}

	public virtual void ExitToMenu(){
		GameManager.GotoScene("Menu");
	}

	public virtual void ContinueToGame(){
		StartCoroutine(_ContinueToGame());
	}

	private IEnumerator _ContinueToGame(){
		// Ignores the call while another fade is running, so repeated clicks start only one
		// transition.
		if (disableUI)
			yield break;

		disableUI = true;

		Text[] uiTextList = alreadyPurchasedCanvas.GetComponentsInChildren<Text>();

		for (uint i = 0; i < uiTextList.Length; i++)
			uiTextList[i].CrossFadeAlpha(0, 2, false);

		Image[] uiImageList = alreadyPurchasedCanvas.GetComponentsInChildren<Image>();

		for (uint i = 0; i < uiImageList.Length; i++)
			uiImageList[i].CrossFadeAlpha(0, 2, false);

		yield return new WaitForSeconds(2);

		GameManager.GotoScene("FishingHarbourBouthouseOverview");

		disableUI = false;		
	}

	public virtual void ExitUtopia(){
		StartCoroutine(_ExitUtopia());
	}

	private IEnumerator _ExitUtopia(){
		bool ok  = true;

		if (disableUI == ok)
			yield break;
		
		disableUI = true;

		Text[]	uiTextList = null;
		Image[] uiImageList = null;
		Canvas	canvas = null;

		if (State.purchased == ok)
			canvas = alreadyPurchasedCanvas;
		else
			canvas = purchaseCanvas;

		uiTextList = utopiaCanvas.GetComponentsInChildren<Text>();

		for (uint i = 0; i < uiTextList.Length; i++)
			uiTextList[i].CrossFadeAlpha(0, 2, false);

		uiImageList = utopiaCanvas.GetComponentsInChildren<Image>();

		for (uint i = 0; i < uiImageList.Length; i++)
			uiImageList[i].CrossFadeAlpha(0, 2, false);
		
		yield return new WaitForSeconds(2);

		utopiaCanvas.enabled = false;
		canvas.enabled = true;

		uiTextList = canvas.GetComponentsInChildren<Text>();

		// Each element is hidden instantly and then faded in over four seconds, because the canvas
		// was disabled until now.
		for (uint i = 0; i < uiTextList.Length; i++) {
			uiTextList[i].CrossFadeAlpha(0, 0, false);
			uiTextList[i].CrossFadeAlpha(1, 4, false);
		}
		
		uiImageList = canvas.GetComponentsInChildren<Image>();
		
		for (uint i = 0; i < uiImageList.Length; i++) {
			uiImageList[i].CrossFadeAlpha(0, 0, false);
			uiImageList[i].CrossFadeAlpha(1, 4, false);
		}

		disableUI = false;
	}

	public virtual void Purchase(){
		Chapter1Completed self = this;
		
		if (GameManager.build == "development") {
			State.purchased = true;
			GameManager.GotoScene("FishingHarbourBouthouseOverview");
		} else
			StartCoroutine(self._Purchase());
	}

	private	IEnumerator _Purchase (){
		bool ok  = true;
		
		if (purchasing == ok)
			yield break;

		purchasing = true;
		
		DisablePurchaseButton();

		if (buttonClickSound != null)
			AudioManager.Play(buttonClickSound);

		// We need to re-init the store if the price is not obtained yet. We can also try to re-init when the store is
		// switched off.

		BlackIslandStore.init();

		// Polls once a second for up to 10 seconds and stops early once isReady reports zero or
		// more. After that, only a positive value lets the purchase go ahead.
		int maxTime = 10;	// Wait for the store for 10 seconds.

		for (uint i = 0; i < maxTime; i++) {
			if (BlackIslandStore.isReady() >= 0)
				break;
			yield return new WaitForSeconds(1);
		}

		if (BlackIslandStore.isReady() <= 0) {
			MessageManager.ShowBox("Connecting to the store failed. Are you connected to the Internet? If you are, please try to kill the app and start it again.");
			
			EnablePurchaseButton();
			purchasing = false;
			
			yield break;
		}
		
		// Clearing the cached status makes CheckPurchase treat the next store status as new, even
		// when it equals one from an earlier attempt, such as a second PURCHASE-CANCELLED.
		status = string.Empty;

		BlackIslandStore.purchase();
	}

	private IEnumerator CheckPurchase (){
		bool ok  = true;

		Debug.Log("Checking purchase status and showing the price.");

		while (true) {
			// A reported purchase leaves the scene and ends the loop; otherwise the loop runs
			// until the scene changes.
			if (BlackIslandStore.hasPurchased() == ok) {
				State.purchased = true;
			
				GameManager.GotoScene("FishingHarbourBouthouseOverview");
				yield break;
			}

			if (status != BlackIslandStore.getLatestStatus()) {
				status = BlackIslandStore.getLatestStatus();
			
				if (BlackIslandStore.getLatestStatus() == "PURCHASE-FAILED") {
					MessageManager.ShowBox("Purchase failed. Are you connected to the Internet?");
					
					EnablePurchaseButton();
					purchasing = false;
				} else if (BlackIslandStore.getLatestStatus() == "PURCHASE-CANCELLED") {
					EnablePurchaseButton();
					purchasing = false;
				}
			}

			if (priceStatus != BlackIslandStore.priceStatus) {
				priceStatus = BlackIslandStore.priceStatus;
					
				// Status 1 shows the formatted price and -1 asks the player to press Purchase; any
				// other value leaves the text as it was.
				if (priceStatus == 1)
					priceUIText.text = "Price: " + BlackIslandStore.priceFormatted;
				else if (priceStatus == -1)
					priceUIText.text = "Press the Purchase button to see the price before purchasing.";
			}

			yield return new WaitForSeconds(0.1f);
		}
	}

	private void DisablePurchaseButton (){
		purchaseButton.GetComponent<Button>().enabled = false;
		
		Text[] text = purchaseButton.GetComponentsInChildren<Text>();

		// Uses the first Text under the button as its label, so the button must have at least one
		// Text child.
		text[0].text = "Please wait...";
	}

	private void EnablePurchaseButton (){
		Text[] text = purchaseButton.GetComponentsInChildren<Text>();

		text[0].text = "Purchase";
		
		purchaseButton.GetComponent<Button>().enabled = true;
	}
}
