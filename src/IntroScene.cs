using System;
using UnityEngine;
using AssemblyCSharp;

[System.Serializable]
public class IntroScene
{
	public GameObject gameObject;
	public float length;
	public Message[] messageList;
	public AudioClipEx ambientAudioClip;
	public float startAmbient = 0; 
	/// <summary>
	/// stopAmbient set to -1 means the ambient sound has no stop time.
	/// </summary>
	public float stopAmbient = -1;  
	public float stopAmbientFadeTime; 
	public bool showLogoAndSlogan; 
}
