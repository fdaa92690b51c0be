// Stand-in for the game engine's built-in components and services that the scripts use:
// rendering (only a record of what would be shown; nothing is drawn), 2D colliders, the
// orthographic camera, screen, time, input, cursor, immediate-mode GUI records, sound (nothing is
// heard), application and logging. The engine is not on these machines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Material
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.white; }

        public void SetColor(string name, Color value) { colors[name] = value; }

        internal Material Copy()
        {
            var m = new Material();
            foreach (var pair in colors) m.colors[pair.Key] = pair.Value;
            return m;
        }
    }

    public class Renderer : Component
    {
        Material ownMaterial = new Material();

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = string.Empty;
        /// <summary>The host's part: the size of the sprite before scaling.</summary>
        public Vector2 spriteSize { get; set; }
        public Material material { get { return ownMaterial; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, spriteSize)); } }

        internal override Component CloneFor(GameObject owner)
        {
            var r = (Renderer)base.CloneFor(owner);
            r.ownMaterial = ownMaterial.Copy();
            return r;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        internal virtual Bounds box
        {
            get
            {
                Renderer r = GetComponent<Renderer>();
                Vector3 s = transform.lossyScale;
                // The box takes its size from the Renderer's scaled sprite size, and is zero-sized
                // without a Renderer; Unity's BoxCollider2D has its own size property.
                return new Bounds(transform.position + Vector3.Scale(s, offset), r != null ? r.bounds.size : Vector3.zero);
            }
        }

        public bool OverlapPoint(Vector2 point) { return box.Contains(point); }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>An orthographic camera: Screen.width × Screen.height pixels over 2 × orthographicSize world units of height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// Fixed at 0.3 here; Unity's nearClipPlane defaults to 0.3 but can be set.
        /// </summary>
        public float nearClipPlane { get { return 0.3f; } }
        public int pixelWidth { get { return Screen.width; } }

        public static Camera main
        {
            get { return Engine.SceneComponents<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera"); }
        }

        float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / unitsPerPixel + Screen.width / 2f, (p.y - c.y) / unitsPerPixel + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            return ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here so the host can choose a screen size; in Unity, Screen.width and height
        /// are read-only.
        /// </summary>
        public static int width { get; set; } = 2048;
        public static int height { get; set; } = 1536;
        public static float dpi { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        internal static float unscaledDeltaTime;
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        /// <summary>
        /// Only button 0 is ever reported as pressed; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        internal static bool buttonDown;

        /// <summary>Where the host's pointer is, in screen pixels.</summary>
        public static Vector3 mousePosition { get; set; }

        /// <summary>True during the frame after the host pressed a mouse button.</summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && buttonDown; }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        /// <summary>
        /// Does nothing here; Unity changes the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D cursorTexture, Vector2 hotspot, CursorMode mode) { }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }

        /// <summary>
        /// Stores no pixels, and Apply uploads nothing, unlike Unity's Texture2D.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }

        public void Apply() { }
    }

    public class GUIStyleState
    {
        public Texture2D background;
    }

    [Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIContent
    {
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public static class GUI
    {
        /// <summary>
        /// Records only the text in Engine.Drawn and ignores position and style; Unity draws a box.
        /// </summary>
        public static void Box(Rect position, string text, GUIStyle style) { Engine.Drawn.Add(text); }

        public static void Box(Rect position, GUIContent content, GUIStyle style) { Engine.Drawn.Add(string.Empty); }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class GUITexture : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class AudioClip : Object
    {
        /// <summary>The host's part: a clip of that name lasting that many seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    /// <summary>Nothing is heard: the source records what it plays, and a clip that does not loop stops after its length.</summary>
    public class AudioSource : Behaviour
    {
        float playedTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            playedTime = 0;
            isPlaying = true;
            if (!Engine.playing.Contains(this)) Engine.playing.Add(this);
        }

        public void Stop()
        {
            isPlaying = false;
            Engine.playing.Remove(this);
        }

        internal void Advance(float deltaTime)
        {
            playedTime += deltaTime;
            if (destroyed || clip == null || !loop && playedTime >= clip.length) Stop();
        }

        internal override Component CloneFor(GameObject owner)
        {
            var source = (AudioSource)base.CloneFor(owner);
            source.isPlaying = false;
            return source;
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = string.Empty;

        /// <summary>Where save files go; the host may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } =
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "adventure-game");

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        public static void OpenURL(string url)
        {
            // Only records the URL and logs it; Unity opens it.
            Engine.OpenedUrls.Add(url);
            Debug.Log("Opening URL: " + url);
        }

        public static void Quit()
        {
            // Only sets a flag and logs; Unity quits the player.
            Engine.QuitRequested = true;
            Debug.Log("Quitting the application.");
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Logs.Add(message?.ToString());
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Engine.Errors.Add(message?.ToString());
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>A real HTTP GET, through System.Net.Http.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<HttpResponseMessage> request;

        public WWW(string url) { request = client.GetAsync(url, cancel.Token); }

        public bool isDone { get { return request.IsCompleted; } }

        public string error
        {
            get
            {
                if (!request.IsCompleted) return null;
                if (!request.IsCompletedSuccessfully) return request.Exception?.GetBaseException().Message ?? "cancelled";
                return request.Result.IsSuccessStatusCode ? null : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
            }
        }

        public void Dispose() { cancel.Cancel(); }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadLevel(sceneName); }
    }
}
