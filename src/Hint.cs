/*
 * Toggles the answer object on each question click, starting hidden, and plays buttonSound when
 * its audioClip is set.
 */
using System;
using UnityEngine;

[Serializable]
public class Hint : MonoBehaviour
{
	public GameObject question;
	public GameObject answer;
	
	public AudioClipEx buttonSound;
	
	private bool answerVisible;
	
	public virtual void Start()
	{
		answerVisible = false;
		// The answer is forced hidden at start, whatever its state in the scene.
		answer.SetActive(answerVisible);
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnQuestionClick()
	{
		if (buttonSound.audioClip != null)
		{
			AudioManager.Play(buttonSound);
		}
		answerVisible = !answerVisible;
		answer.SetActive(answerVisible);
	}
	
	public virtual void Main()
	{
	}
}
