/*
 * Plays a one-time bedroom intro made of sprite flicker animations and a darkening overlay. Start
 * records the overlay's alpha and hides every sprite. If State.bedroomIntroShown is false, it runs
 * ShowIntros, which blocks exit and hides the HUD. After 2 s it plays the sound and starts the
 * small-sprite sequence, and after 6 more seconds it restores the HUD and exit and sets the flag.
 * Sprites are shown one at a time by toggling renderers, and SetToDark switches the wall light and
 * overlay, optionally fading with iTween.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CottageBedroomIntro : MonoBehaviour
{
	public AudioClipEx sound;
	public GameObject darkBg;
	public GameObject wallLight;
	public GameObject[] smallSpriteList;
	public GameObject[] largeSpriteList;
	[System.NonSerialized]
	public static int BEDROOM_DIZZY = 0;
	[System.NonSerialized]
	public static int BEDROOM_NO_SMILE = 1;
	[System.NonSerialized]
	public static int BEDROOM_SMILE = 2;
	/// <summary>
	/// This is the overlay's full-dark alpha, read in Start from the material's inspector value and
	/// used as the fade target.
	/// </summary>
	float darkBgOrgAlpha;

	// Use this for initialization
	public virtual void  Start ()
	{
		darkBgOrgAlpha = darkBg.GetComponent<Renderer>().material.color.a;
		HideSmallSprites();
		HideLargeSprites();
		
		if(!State.bedroomIntroShown)
			StartCoroutine(ShowIntros());
	}
	
	// Update is called once per frame
	public virtual void  Update ()
	{
	
	}

	public virtual IEnumerator ShowIntros()
	{
		GameManager.NotOKToExit();

		GameManager.HideHUD();
		
		yield return new WaitForSeconds(2);
		
		AudioManager.Play(sound);
		// Not awaited: ShowIntroSmall takes about 3.9 s (0.4 + 0.5 + 1 + 0.4 + 0.1 + 1.4 + 0.1),
		// so it ends inside the 6 s wait below.
		StartCoroutine(ShowIntroSmall());
		
		yield return new WaitForSeconds(6);
		
		GameManager.ShowHUD();
		GameManager.OKToExit();
		// The flag is set only once the whole sequence has run, so Start skips the intro on later
		// loads.
		State.bedroomIntroShown = true;
	}

	public virtual void  SetToDark(bool on, float fadeTime)
	{
		wallLight.GetComponent<BrokenLight>().Flash(on);
		wallLight.SetActive(!on);
		
		if(fadeTime > 0)
		{
			darkBg.GetComponent<Renderer>().enabled = true;
			Color darkColor = darkBg.GetComponent<Renderer>().material.color;
			// With a fade, the alpha starts at the opposite end. For example, with a stored alpha
			// of 0.8 and on = true, the alpha is set to 0 and then tweened to 0.8 over fadeTime.
			darkColor.a = on ? 0 : darkBgOrgAlpha;
	 		darkBg.GetComponent<Renderer>().material.color = darkColor;
	 		iTween.ColorTo(darkBg, iTween.Hash("a", on ? darkBgOrgAlpha : 0, "easeType", "linear", "time", fadeTime));
		}
		// With a fade, the renderer stays enabled so the fade is seen.
		else
			darkBg.GetComponent<Renderer>().enabled = on;
	}

	public virtual void  SetToDark(bool on)
	{
		// A zero fade only toggles the renderer and leaves the material alpha as it was.
		SetToDark(on, 0);
	}

	public virtual void  ShowSmallSprite(int index)
	{
		// At most one renderer stays enabled; an index outside the array, such as -1, hides them
		// all.
		for(int i=0; i<smallSpriteList.Length; i++)
			smallSpriteList[i].GetComponent<Renderer>().enabled = (i == index);
	}

	public virtual void  ShowLargeSprite(int index)
	{
		for(int i=0; i<largeSpriteList.Length; i++)
			largeSpriteList[i].GetComponent<Renderer>().enabled = (i == index);
	}

	public virtual void  HideSmallSprites()
	{
		for(int i=0; i<smallSpriteList.Length; i++)
			smallSpriteList[i].GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Fading forces alpha to 1, tweens it to 0 over 0.1 s, then waits 1 s before disabling the
	/// renderers. Without fading, the renderers are hidden at once.
	/// </summary>
	public virtual IEnumerator HideSmallSprites(bool fade)
	{
		if(fade == true)
		{
			for(int i=0; i<smallSpriteList.Length; i++)
	 		{
		 		Color spriteColor = smallSpriteList[i].GetComponent<Renderer>().material.color;
		 		spriteColor.a = 1;
		 		smallSpriteList[i].GetComponent<Renderer>().material.color = spriteColor;
		 		iTween.ColorTo(smallSpriteList[i], iTween.Hash("a", 0, "easeType", "easeInQuad", "time", 0.1f));
	 		}
	 		yield return new WaitForSeconds(1);
 		}
 		HideSmallSprites();
	}

	public virtual void  HideLargeSprites()
	{
		for(int i=0; i<largeSpriteList.Length; i++)
			largeSpriteList[i].GetComponent<Renderer>().enabled = false;
	}

	public virtual IEnumerator HideLargeSprites(bool fade)
	{
		if(fade == true)
		{
			for(int i=0; i<largeSpriteList.Length; i++)
	 		{
		 		Color spriteColor = largeSpriteList[i].GetComponent<Renderer>().material.color;
		 		spriteColor.a = 1;
		 		largeSpriteList[i].GetComponent<Renderer>().material.color = spriteColor;
		 		iTween.ColorTo(largeSpriteList[i], iTween.Hash("a", 0, "easeType", "easeInQuad", "time", 0.1f));
	 		}
	 		yield return new WaitForSeconds(1);
 		}
 		HideLargeSprites();
	}
	
	public virtual IEnumerator ShowIntroSmall()
	{
		GameManager.NotOKToExit();
		
    	// Each pass plays frames 0, 1, 2, 1 for 0.05 s each, so the two passes take 0.4 s.
    	for(int i = 0; i < 2; i++)
    	{
    		ShowSmallSprite(0);
    		yield return new WaitForSeconds(0.05f);
    		ShowSmallSprite(1);
    		yield return new WaitForSeconds(0.05f);
    		ShowSmallSprite(2);
    		yield return new WaitForSeconds(0.05f);
    		ShowSmallSprite(1);
    		yield return new WaitForSeconds(0.05f);
    	}
    	ShowSmallSprite(0);
    	yield return new WaitForSeconds(0.5f);
    	
    	HideSmallSprites();
    	
    	yield return new WaitForSeconds(1);
    	
    	for(int i = 0; i < 2; i++)
    	{
    		ShowSmallSprite(0);
    		yield return new WaitForSeconds(0.05f);
    		ShowSmallSprite(1);
    		yield return new WaitForSeconds(0.05f);
    		ShowSmallSprite(2);
    		yield return new WaitForSeconds(0.05f);
    		ShowSmallSprite(1);
    		yield return new WaitForSeconds(0.05f);
    	}
    	
    	ShowSmallSprite(3);
    	yield return new WaitForSeconds(0.1f);
    	ShowSmallSprite(4);
    	yield return new WaitForSeconds(1.4f);
    	
    	// Not awaited, so exit is allowed again 0.1 s later while the fade-out still has almost a
    	// second to finish.
    	StartCoroutine(HideSmallSprites(true));
    	yield return new WaitForSeconds(0.1f);
    	
    	GameManager.OKToExit();
	}

	public virtual IEnumerator ShowIntroLarge()
	{
		GameManager.NotOKToExit();
		
		// The large sequence alternates dark and light overlay states while swapping between the
		// dizzy, no-smile and smile frames.
		SetToDark(true);
		ShowLargeSprite(BEDROOM_DIZZY);
		yield return new WaitForSeconds(1.1f);
		ShowLargeSprite(BEDROOM_NO_SMILE);
		yield return new WaitForSeconds(0.05f);
		ShowLargeSprite(BEDROOM_DIZZY);
		yield return new WaitForSeconds(0.1f);
		SetToDark(false);
		ShowLargeSprite(BEDROOM_DIZZY);
		yield return new WaitForSeconds(0.1f);
		ShowLargeSprite(BEDROOM_NO_SMILE);
		yield return new WaitForSeconds(1);
		ShowLargeSprite(BEDROOM_SMILE);
		yield return new WaitForSeconds(1.5f);
		ShowLargeSprite(BEDROOM_NO_SMILE);
		yield return new WaitForSeconds(0.5f);
		SetToDark(true);
		ShowLargeSprite(BEDROOM_DIZZY);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(HideLargeSprites(true));
		// The overlay fades out over 1 s, matching the 1 s wait inside HideLargeSprites(true), so
		// the sprites and the darkness clear together.
		SetToDark(false, 1.0f);
		
		yield return new WaitForSeconds(1);
		
		GameManager.OKToExit();
	}
}
