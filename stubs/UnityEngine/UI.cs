// Stand-in for the game engine's UI system (Canvas, RectTransform, UnityEngine.UI and
// UnityEngine.EventSystems) with the members the scripts use. Nothing is drawn: a graphic records
// its text and alpha. The engine is not on these machines.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMax { get; set; }
        public Vector2 anchoredPosition { get; set; }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        internal override void CopySettings(Transform other)
        {
            base.CopySettings(other);
            if (other is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
                offsetMax = r.offsetMax;
                anchoredPosition = r.anchoredPosition;
            }
        }
    }

    public class CanvasRenderer
    {
        internal float alpha = 1;

        public float GetAlpha() { return alpha; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A UI graphic; CrossFadeAlpha moves its alpha over the given time through the frame loop.</summary>
    public class Graphic : MonoBehaviour
    {
        CanvasRenderer alphaRecord = new CanvasRenderer();
        float fadeFrom, fadeTo, fadeTime, fadeElapsed;
        bool fadeUnscaled, fading;

        public CanvasRenderer canvasRenderer { get { return alphaRecord; } }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); }
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fading = duration > 0;
            fadeFrom = alphaRecord.alpha;
            fadeTo = alpha;
            fadeTime = duration;
            fadeElapsed = 0;
            fadeUnscaled = ignoreTimeScale;
            if (!fading) alphaRecord.alpha = alpha;
        }

        void Update()
        {
            if (!fading) return;
            fadeElapsed += fadeUnscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = Math.Min(1, fadeElapsed / fadeTime);
            alphaRecord.alpha = fadeFrom + (fadeTo - fadeFrom) * t;
            fading = t < 1;
        }

        internal override Component CloneFor(GameObject owner)
        {
            var g = (Graphic)base.CloneFor(owner);
            g.alphaRecord = new CanvasRenderer { alpha = alphaRecord.alpha };
            return g;
        }
    }

    public class Image : Graphic { }

    /// <summary>Text measured as if each character were half the font size wide and lines 1.2 font sizes high.</summary>
    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
        int fontSize { get; set; } = 40;

        float charWidth { get { return fontSize * 0.5f; } }

        public float preferredWidth
        {
            get { return (text ?? string.Empty).Split('\n').Max(line => line.Length) * charWidth; }
        }

        public float preferredHeight
        {
            get
            {
                float width = transform is RectTransform r ? r.sizeDelta.x : 0;
                int perLine = width > 0 ? Math.Max(1, (int)(width / charWidth)) : 0;
                int lines = (text ?? string.Empty).Split('\n').Sum(line => perLine == 0 ? 1 : Math.Max(1, (line.Length + perLine - 1) / perLine));
                return lines * fontSize * 1.2f;
            }
        }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class InputField : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>Whether the host's pointer is over a UI element (Engine.PointerOverUI).</summary>
        public bool IsPointerOverGameObject() { return Engine.PointerOverUI; }
    }
}
