/*
 * Fades this object's renderer in over a given time while shaking the main camera and muting sound
 * and ambient audio. Afterwards it restores muting from State and allows exit again. Fade needs
 * Start to have run first, because Start finds the camera and hides the renderer.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VideoStartEffect : MonoBehaviour
{
	public float deltaPosX = 120;
	public float deltaPosY = 120;
	public float fadeTo = 1.0f;
	public float loopStartTime = 0.1f;
	public float loopTime = 0.12f;
	
	GameObject mainCamera;
	
    public virtual void Start ()
    {
    	GetComponent<Renderer>().enabled = false;
    	mainCamera = GameObject.Find("Main Camera");
    }
		
	public virtual void Update ()
	{}
   
   public virtual IEnumerator Fade (float effectTime)
   { 	
   		GameManager.NotOKToExit();
   		GameManager.HideHUD();
   		
   		if (State.soundOn == true)
   			AudioManager.MuteSound(true);
   		
   		if (State.musicOn == true)
   			AudioManager.MuteAmbient(true);
   		
   		GetComponent<Renderer>().enabled = true;
   		
   		Color color = GetComponent<Renderer>().material.color;
   		color.a = 0;
   		GetComponent<Renderer>().material.color = color; 
   			
		float startTime = Time.time;

		iTween.ColorTo
        (
        	gameObject,
        	iTween.Hash
  			(
	    		"a", fadeTo,
	    		"easeType", "easeOutQuad",
	    		"time", effectTime
	    	)
    	);
    	
		yield return new WaitForSeconds(loopStartTime);
		
		// Elapsed time includes the loopStartTime wait. With effectTime 1, loopStartTime 0.1 and
		// loopTime 0.12 the loop runs about eight times, and it ends early if the object is
		// destroyed.
		while (gameObject != null && Time.time - startTime < effectTime)
		{
			// Each pass moves the camera to a random point with negative x and y, then to one with
			// positive x and y, each move taking half a loopTime.
			iTween.MoveTo
			(
				mainCamera,
				iTween.Hash
				(
					"position", new Vector3(Random.Range(-deltaPosX, 0), Random.Range(-deltaPosY, 0), mainCamera.transform.position.z),
					"easeType", "easeInQuad",
					"time", loopTime / 2
				)
			);
			
			yield return new WaitForSeconds(loopTime / 2);
			
			iTween.MoveTo
			(
				mainCamera,
				iTween.Hash
				(
					"position", new Vector3(Random.Range(0, deltaPosX), Random.Range(0, deltaPosY), mainCamera.transform.position.z),
					"easeType", "easeInQuad",
					"time", loopTime / 2
				)
			);

			yield return new WaitForSeconds(loopTime / 2);
		}
		
   		AudioManager.MuteSound(!State.soundOn);
   		AudioManager.MuteAmbient(!State.musicOn);
    	GameManager.OKToExit();
   }
}
