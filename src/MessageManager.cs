/*
 * Shows queued subtitle messages one at a time, plus a separate modal message box. Static Add and
 * Show calls fill a shared queue. Each frame, Update takes the next message, sizes the subtitle
 * panel to its text, waits out its delay, starts its voice-over, then counts down its display
 * time. ShowBox and HideBox find the manager object by name to reach its overlay and box objects.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MessageManager : MonoBehaviour
{
	public GameObject overlay;
	public GameObject subtitle;
	public GameObject subtitleMessage;
	public GameObject box;
	public GameObject boxMessage;
	public GameObject boxOkButton;
	public AudioClipEx buttonSound;
	
	[System.NonSerialized]
	public static bool boxVisible;
	
	float subtitleMaxWidth;
	Text subtitleMessageText;
	
	/// <summary>
	/// The queue, the current message and both timers are static, so all callers share one subtitle
	/// stream and Clear affects every caller.
	/// </summary>
	[System.NonSerialized]
	static Message currentMessage;
	[System.NonSerialized]
	static UnityScript.Lang.Array messageQueue = new UnityScript.Lang.Array();
	[System.NonSerialized]
	static float showTime;
	[System.NonSerialized]
	static float delayTime;
	
	public virtual void Start ()
	{
		overlay.SetActive(false);
		subtitle.SetActive(false);
		subtitleMaxWidth = 1600;
		subtitleMessageText = subtitleMessage.GetComponent<Text>();
		
		box.SetActive(false);
		boxMessage.SetActive(false);
		boxOkButton.SetActive(false);
	}
	
	public virtual void Update ()
	{
		ProcessQueue();
	}
	
	void ProcessQueue ()
	{
		// Hides the panel on the frame after Clear or expiry leaves no current message.
		if (subtitle.activeSelf == true && currentMessage == null)
			subtitle.SetActive(false);
		
		if (currentMessage != null)
		{
			// A message first counts down its delay with the panel hidden, then counts down
			// showTime. On the frame the delay runs out, the voice-over starts and the panel
			// appears, and showTime starts falling on the next frame.
			if (delayTime <= 0)
			{
				showTime -= Time.deltaTime;
				
				if (showTime <= 0)
					currentMessage = null;
			}
			else
			{
				delayTime -= Time.deltaTime;
				
				if (delayTime <= 0)
				{
					if (currentMessage.voiceOver != null)
						AudioManager.Play(currentMessage.voiceOver, false, AudioManager.voiceOverChannel);
					
					subtitle.SetActive(true);
				}
			}
		}
		
		if (currentMessage == null && messageQueue.length > 0)
		{
			currentMessage = messageQueue.Shift() as Message;
			subtitle.SetActive(true);
			
			// subtitle message text height measurements
			subtitleMessage.GetComponent<RectTransform>().sizeDelta = new Vector2(subtitleMaxWidth - 80, 1000);
			// The wrap width of max minus 80 and a tall box let the Text report its wrapped
			// preferred size. A preferred size of 900 by 60 gives a 900 by 60 message inside a 980
			// by 100 panel.
			subtitleMessageText.text = currentMessage.message;
			
			float newWidth = subtitleMessageText.preferredWidth;
			float newHeight = subtitleMessageText.preferredHeight;
			
			if (newWidth > subtitleMaxWidth)
				newWidth = subtitleMaxWidth;
			
			subtitleMessage.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth, newHeight);	
			subtitle.GetComponent<RectTransform>().sizeDelta = new Vector2(newWidth + 80, newHeight + 40);	
			
			if (currentMessage.delay > 0)
				subtitle.SetActive(false);
			
			if (currentMessage.voiceOver != null)
			{
				if (currentMessage.delay <= 0)
					AudioManager.Play(currentMessage.voiceOver, false, AudioManager.voiceOverChannel);
					
				if (currentMessage.duration > 0)
					showTime = currentMessage.duration;
				else
					showTime = currentMessage.voiceOver.length;
			}
			else if (currentMessage.duration > 0)
				showTime = currentMessage.duration;
			else
			{
				// Integer division of the character count: 35 characters give 3 seconds, while 15
				// give 1 and are raised to the 2 second minimum.
				showTime = currentMessage.message.Length / 10;
				
				if (showTime < 2)
					showTime = 2;
			}
			
			delayTime = currentMessage.delay;
		}
	}
	
	public static void Add (Message message)
	{
		// Null or empty messages are dropped, so they never occupy a slot in the queue.
		if (message == null || message.message == null || message.message == string.Empty)
			return;
		
		messageQueue.Push(message);
	}
	
	public static void Add (Message message, float delay)
	{
		// Writes the delay onto the caller's Message object itself before queueing it.
		message.delay = delay;
		Add(message);
	}
	
	public static void Add (string message)
	{
		Add(new Message(message));
	}
	
	public static void Show (Message message)
	{
		// Drops everything queued or on screen, so the new message displays next.
		Clear();
		Add(message);
	}
	
	public static void Show (Message message, float delay)
	{
		message.delay = delay;
		Show(message);
	}
	
	public static void Show (string message)
	{
		Show(new Message(message));
	}
	
	public static bool Has (string message)
	{
		// Matches by exact text against the message on screen and every queued one.
		if (currentMessage != null && currentMessage.message == message)
			return true;
		
		for (int i = 0; i < messageQueue.length; i++)
		{
			Message m = messageQueue[i] as Message;
			
			if (m.message == message)
				return true;
		}
		
		return false;
	}
	
	public static int QueueLength ()
	{
		return messageQueue.length;
	}

	public static void Clear ()
	{
		// Replaces the queue rather than emptying it; the subtitle panel hides on the next Update.
		messageQueue = new UnityScript.Lang.Array();
		currentMessage = null;
	}

	public static void ShowBox (string message, bool okButton)
	{
		Debug.Log("Showing message box: " + message);
	
		// A static method can't reach instance fields, so the scene object named MessageManager
		// supplies them.
		GameObject manager = GameObject.Find("MessageManager");
		GameObject overlay = manager.GetComponent<MessageManager>().overlay;
		GameObject box = manager.GetComponent<MessageManager>().box;
		GameObject boxMessage = manager.GetComponent<MessageManager>().boxMessage;
		GameObject boxOkButton = manager.GetComponent<MessageManager>().boxOkButton;
		
		overlay.SetActive(true);
		box.SetActive(true);
		boxMessage.SetActive(true);
		boxMessage.GetComponent<Text>().text = message;
		boxOkButton.SetActive(okButton);
		boxVisible = true;
	}

	public static void ShowBox (string message)
	{
		ShowBox(message, true);
	}

	public static void HideBox ()
	{
		Debug.Log("Hiding message box.");

		GameObject manager = GameObject.Find("MessageManager");
		GameObject overlay = manager.GetComponent<MessageManager>().overlay;
		GameObject box = manager.GetComponent<MessageManager>().box;
		GameObject boxMessage = manager.GetComponent<MessageManager>().boxMessage;
		GameObject boxOkButton = manager.GetComponent<MessageManager>().boxOkButton;

		boxMessage.SetActive(false);			
		boxOkButton.SetActive(false);
		box.SetActive(false);
		overlay.SetActive(false);
		boxVisible = false;
	}

	public virtual void BoxOkButtonClick ()
	{
		if (buttonSound.audioClip != null)
			AudioManager.Play(buttonSound);
			
		HideBox();
	}
}
