using UnityEngine;
using System.Collections;

/// <summary>
/// Scene exit events. Objects register a callback that runs when the game leaves the scene, as
/// long as the object still exists; the registrations end with the scene.
/// </summary>
[System.Serializable]
public class EventManager : MonoBehaviour
{
	public delegate void ExitSceneHandler();

	[System.NonSerialized]
	static ArrayList listenerList = new ArrayList();
	[System.NonSerialized]
	static ArrayList handlerList = new ArrayList();

	public static void OnExitScene (GameObject listener, ExitSceneHandler handler)
	{
		listenerList.Add(listener);
		handlerList.Add(handler);
	}

	public static void TriggerExitScene ()
	{
		for (int i = 0; i < listenerList.Count; i++)
			if ((GameObject)listenerList[i] != null)
				((ExitSceneHandler)handlerList[i])();
	}

	public static void TriggerExitedScene ()
	{
		listenerList = new ArrayList();
		handlerList = new ArrayList();
	}
}
