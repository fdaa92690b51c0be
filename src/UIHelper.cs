/*
 * Draws a solid-colored rectangle in immediate-mode GUI by recoloring one lazily created 1x1
 * texture and using it as the background of a shared style.
 */
#pragma warning disable 649
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIHelper : MonoBehaviour
{
	[System.NonSerialized]
	private static Texture2D _staticRectTexture;

	[System.NonSerialized]
	private static GUIStyle _staticRectStyle;

	public static void GUIDrawRect (Rect position, Color color)
	{
		if (_staticRectTexture == null)
		{
			_staticRectTexture = new Texture2D(1, 1);
		}

		if (_staticRectStyle == null)
		{
			_staticRectStyle = new GUIStyle();
		}

		// Recolored and applied on every call, so each rectangle shows the color passed for it.
		_staticRectTexture.SetPixel(0, 0, color);
		_staticRectTexture.Apply();
		_staticRectStyle.normal.background = _staticRectTexture;
		GUI.Box(position, GUIContent.none, _staticRectStyle);
	}
}
