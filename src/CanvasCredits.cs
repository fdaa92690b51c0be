/*
 * Runs the credits screen buttons. Facebook and Twitter clicks play the button sound, send an
 * analytics hit and open a page. Rate-us opens the URL that GameManager supplies, and Start hides
 * that button unless a URL exists and State.purchased is true. Newsletter signup runs as a
 * coroutine: it checks the typed address, sends a web request, then polls it every half second
 * until it finishes or the timeout is reached. Update searches for the input caret each frame
 * until it is found, then sets the caret's top offset once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CanvasCredits : MonoBehaviour {
	public GameObject emailInput;
	/// <summary>
	/// Seconds of polling allowed, counted in 0.5 steps, so 7 allows 14 waits before giving up.
	/// </summary>
	public float subscribeToNewsletterTimeout = 7;
	public GameObject rateUsButton;
	public AudioClipEx buttonSound;

	private UnityEngine.UI.InputField emailInputFiled;
	/// <summary>
	/// Stays null until Update finds the caret, after which the search in Update stops.
	/// </summary>
	private GameObject emailInputFieldCaret = null;
	private string rateUsUrl = string.Empty;
	
	public virtual void Start () {
		emailInputFiled = emailInput.GetComponent<UnityEngine.UI.InputField>();
		rateUsUrl = GameManager.GetRateUrl();
		// Either condition alone hides the button: an empty URL, or no purchase.
		if (rateUsUrl == string.Empty || State.purchased == false) {
			rateUsButton.SetActive(false);
		}
	}
	
	public virtual void Update () {
		// Try to find caret game object
		if (emailInputFieldCaret == null) {
			// Retried every frame because the caret object may not exist yet when Start runs.
			emailInputFieldCaret = GameObject.Find("Email Input Caret");
			if (emailInputFieldCaret != null) {
				var rect = emailInputFieldCaret.GetComponent<RectTransform>();
				// Keeps the x offset and pins only the top edge offset to 22.
				rect.offsetMax = new Vector2(rect.offsetMax.x, 22);
			}
		}
	}
	
	public void FacebookClick() {
        // The sound is skipped when no clip is assigned, but buttonSound itself must be set.
        if (buttonSound.audioClip != null) AudioManager.Play(buttonSound);
		var url = "https://www.facebook.com/examplestudio";
		BlackIslandAnalytics.sendSocialHit("Facebook", "open", url);
		Application.OpenURL(url);
	}

	public void TwitterClick() {
        if (buttonSound.audioClip != null) AudioManager.Play(buttonSound);
		var url = "https://twitter.com/examplestudio";
		BlackIslandAnalytics.sendSocialHit("Twitter", "open", url);
		Application.OpenURL(url);
	}
	
	public void RateUsClick() {
        if (buttonSound.audioClip != null) AudioManager.Play(buttonSound);
		GameManager.OpenRateUrl();
	}

	public void SubscribeToNewsletterClick() {
		// Wrapper so a UI event with a void signature can start the coroutine.
		StartCoroutine(SubscribeToNewsletter());
	}

	private IEnumerator SubscribeToNewsletter() {
        if (buttonSound.audioClip != null) AudioManager.Play(buttonSound);
		var email = emailInputFiled.text;
		// Trimming makes an input of only spaces count as empty.
		email = email.Trim();
		if (email == string.Empty) {
			MessageManager.ShowBox("Please enter your e-mail address.");
			yield break;
		}
		// The only format check is a '@' somewhere, so "a@" passes.
		if (email.IndexOf("@") < 0) {
			MessageManager.ShowBox("Your e-mail address is invalid.");
			yield break;
		}
		var url = "http://cloud.studio.example/newsletterSubscribe.php?newsletter=blackisland&email=";
		// Escaping keeps characters such as '&' or '+' in the address from breaking the query
		// string.
		url += WWW.EscapeURL(email);
		var www = new WWW(url);
		// Counts waited seconds rather than measuring real time; it grows 0.5 per poll.
		var t = 0.0f;
		while (true) {
		    if (www.isDone) {
		        if (www.error == null) {
		        	MessageManager.ShowBox("Thank you for subscribing to our newsletter!");
					// The field is cleared only on success, so after a failure the user can resend
					// the same text.
					emailInputFiled.text = string.Empty;
                    break;
                } else {
                	MessageManager.ShowBox("We're sorry, subscribing to our newsletter failed:(\nAre you connected to the Internet?");
                    Debug.Log("Subscribing failed: " + www.error);
                    break;
                }
            } else {
                yield return new WaitForSeconds(0.5f);
                t = t + 0.5f;
            }
                
            // Checked after the increment in the same pass, so a request that finishes during the
            // last wait still counts as a timeout.
            if (t >= subscribeToNewsletterTimeout) {
            	// Dispose drops the pending request before the failure message is shown.
            	www.Dispose();
            	MessageManager.ShowBox("We're sorry, subscribing to our newsletter failed:(\nPlease try again later.");
            	Debug.Log("Subscribing failed: timeout");
            	break;
            }
        }
   }
   
}
