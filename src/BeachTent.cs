/*
 * Plays a one-time wake-up sequence the first time the tent starts, tracked by State.wokeUp, and
 * otherwise sets the tent straight to its final scale and position. The sequence hides the HUD,
 * flashes an overlay and queues the wake-up messages. It then tweens the tent from its wake-up
 * scale and position back to Vector3.one, blocking exit until done.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BeachTent : MonoBehaviour
{
	public AudioClip wakeUpSound;
	public Message[] wakeUpMessageList;
	public Vector3 wakeUpScale;
	public Vector3 wakeUpPosition;
	public GameObject flash;
	
    public virtual void Start ()
    {
    	if (State.wokeUp == false)
    	{
    		State.wokeUp = true;
			StartCoroutine(WakeUp());
		}
		else
		{
			flash.GetComponent<Renderer>().enabled = false;
    		gameObject.transform.localScale = Vector3.one;
    		gameObject.transform.position = Vector3.one;
		}
    }
	
	public virtual void Update ()
	{}
	
	public virtual IEnumerator WakeUp ()
	{
		GameManager.NotOKToExit();
		GameManager.HideHUD();
		MessageManager.Clear();
		
		if (wakeUpSound != null)
			AudioManager.Play(wakeUpSound);
		
		flash.GetComponent<Renderer>().enabled = true;
		
		// Color is a struct, so the copy is edited and assigned back to take effect; alpha 0.9
		// starts the flash almost opaque before it fades to 0 over 0.2 s.
		Color color = flash.GetComponent<Renderer>().material.color;
		color.a = 0.9f;
		flash.GetComponent<Renderer>().material.color = color;
    		
    	gameObject.transform.localScale = wakeUpScale;
    	gameObject.transform.position = wakeUpPosition;
    	
    	yield return new WaitForSeconds(0.8f);
    	
    	iTween.ColorTo
        (
        	flash,
        	iTween.Hash
  			(
	    		"a", 0,
	    		"time", 0.2f,
	    		"easeType", "easeOutQuad"
	    	)
    	);
    	
    	for (int i = 0; i < wakeUpMessageList.Length; i++)
    		MessageManager.Add(wakeUpMessageList[i]);

   		yield return new WaitForSeconds(0.5f);
    		
   		iTween.ScaleTo
        (
        	gameObject,
        	iTween.Hash
  			(
	    		"scale", Vector3.one,
	    		"time", 0.3f,
	    		"easeType", "easeInOutQuad"
	    	)
    	);
    	
    	iTween.MoveTo
        (
        	gameObject,
        	iTween.Hash
  			(
	    		"position", Vector3.one,
	    		"time", 0.3f,
	    		"easeType", "easeInOutQuad"
	    	)
    	);
   		
   		// Waits past the 0.3 s scale and move tweens so the HUD returns only after the tent
   		// settles.
   		yield return new WaitForSeconds(0.5f);
   		GameManager.ShowHUD();
   		GameManager.OKToExit();
	}
}
