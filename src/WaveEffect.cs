/*
 * Animates two groups of objects with iTween: waves fade in and out on a staggered repeating
 * cycle, while randomly picked glitter objects flash. Start runs both coroutines for the object's
 * lifetime. Each wave is first made transparent, then gets its own looping coroutine, started half
 * a second after the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WaveEffect : MonoBehaviour
{
	public bool differentAlpha = true;
	public GameObject[] waveList;
	public GameObject[] glitterList;

	public virtual void Start()
	{
		StartCoroutine(doWaves());
		StartCoroutine(doGlitter());
	}

	public virtual IEnumerator doWaves()
	{
		for (int i = 0; i < waveList.Length; i++)
		{
			iTween.Init(waveList[i]);
			iTween.ColorTo(waveList[i], iTween.Hash("a", 0, "time", 0));
		}
		for (int i = 0; i < waveList.Length; i++)
		{
			StartCoroutine(doWave(waveList[i], i));
			yield return new WaitForSeconds(0.5f);
		}
	}

	public virtual IEnumerator doWave(GameObject wave, int index)
	{
		if (waveList.Length == 0)
			yield break;
		while (true)
		{
			float alpha;
			if (differentAlpha == true && waveList.Length > 1)
			{
				// Alpha falls linearly from 1 to 0.4 across the list; with four waves, index 3
				// gives 1 - 3/3 * 0.6 = 0.4.
				alpha = 1 - ((float)index / (waveList.Length - 1)) * 0.6f;
			}
			else
			{
				alpha = 1;
			}
			iTween.ColorTo(wave, iTween.Hash("a", alpha, "easeType", "easeOutQuad", "time", 2));
			iTween.ColorTo(wave, iTween.Hash("a", 0, "easeType", "linear", "time", 2, "delay", 2));
			// Covers the 2-second fade-in plus the 2-second delayed fade-out, leaving the wave
			// invisible for 0.5 seconds.
			yield return new WaitForSeconds(4.5f);
		}
	}

	public virtual IEnumerator doGlitter()
	{
		if (glitterList.Length == 0)
			yield break;
		for (int i = 0; i < glitterList.Length; i++)
		{
			iTween.Init(glitterList[i]);
			Color color = glitterList[i].GetComponent<Renderer>().material.color;
			color.a = 0;
			glitterList[i].GetComponent<Renderer>().material.color = color;
		}
		while (true)
		{
			// The integer overload excludes the upper bound, so the index is always valid.
			int index = UnityEngine.Random.Range(0, glitterList.Length);
			var glitter = glitterList[index];
			iTween.ColorTo(glitter, iTween.Hash("a", 1.0f, "easeType", "linear", "time", 1, "loopType", "pingPong"));
			yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
