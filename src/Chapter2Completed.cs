/*
 * Marks chapter two completed and fades the canvas in after a one-second delay. When Continue is
 * called, it fades the canvas out over two seconds and then loads the cottage living room scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Chapter2Completed : MonoBehaviour {
	public Canvas canvas;
	private bool   disableUI;
	
	public virtual void Start (){
		State.chapter2Completed = true;

		StartCoroutine(ShowCanvas());
	}

	private IEnumerator ShowCanvas (){
		Text[]  uiTextList = canvas.GetComponentsInChildren<Text>();
		Image[] uiImageList = canvas.GetComponentsInChildren<Image>();
		
		// Alpha 0 with duration 0 hides every Text and Image at once, so the four-second fade-in
		// starts from invisible.
		for (uint i = 0; i < uiTextList.Length; i++)
			uiTextList[i].CrossFadeAlpha(0, 0, false);
		
		for (uint i = 0; i < uiImageList.Length; i++)
			uiImageList[i].CrossFadeAlpha(0, 0, false);
		
		yield return new WaitForSeconds(1);
		
		for (uint i = 0; i < uiTextList.Length; i++)
			uiTextList[i].CrossFadeAlpha(1, 4, false);
		
		for (uint i = 0; i < uiImageList.Length; i++)
			uiImageList[i].CrossFadeAlpha(1, 4, false);
	}

	public virtual void Continue(){
		StartCoroutine(_Continue());
	}

	private IEnumerator _Continue(){
		// Only the first Continue call proceeds; later calls return while the fade-out and scene
		// change are pending.
		if (disableUI)
			yield break;
		
		disableUI = true;

		Text[] uiTextList = canvas.GetComponentsInChildren<Text>();
		
		for (uint i = 0; i < uiTextList.Length; i++)
			uiTextList[i].CrossFadeAlpha(0, 2, false);
		
		Image[] uiImageList = canvas.GetComponentsInChildren<Image>();
		
		for (uint i = 0; i < uiImageList.Length; i++)
			uiImageList[i].CrossFadeAlpha(0, 2, false);
		
		yield return new WaitForSeconds(2);
		
		GameManager.GotoScene("CottageLivingRoom");
		
		disableUI = false;
	}
}
