using UnityEngine;
using UnityEngine.UI;

namespace AssemblyCSharp
{
	/// <summary>
	/// The share button of the game over screen. It fades in and out with the other buttons there,
	/// and takes clicks only while enabled.
	/// </summary>
	[System.Serializable]
	public class FacebookShareButton : MonoBehaviour
	{
		public virtual void Enable (float alpha, float fadeTime, bool ignoreTimeScale)
		{
			Fade(alpha, fadeTime, ignoreTimeScale);
			GetComponent<Button>().interactable = true;
		}

		public virtual void Disable (float alpha, float fadeTime, bool ignoreTimeScale)
		{
			Fade(alpha, fadeTime, ignoreTimeScale);
			GetComponent<Button>().interactable = false;
		}

		void Fade (float alpha, float fadeTime, bool ignoreTimeScale)
		{
			GetComponent<Image>().CrossFadeAlpha(alpha, fadeTime, ignoreTimeScale);
			foreach (Text text in GetComponentsInChildren<Text>())
				text.CrossFadeAlpha(alpha, fadeTime, ignoreTimeScale);
		}
	}
}
