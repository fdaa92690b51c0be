/*
 * Only holds an AudioClipEx button sound field; its Start, Update and Main are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class CanvasHints : MonoBehaviour
{
	public AudioClipEx buttonSound;
	
	public virtual void Start()
	{
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void Main()
	{
	}
}
