using UnityEngine;

public class FPS : MonoBehaviour {
    public float updateInterval;
    private float accum; // FPS accumulated over the interval
    private int frames; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    public FPS() {
        updateInterval = 0.5f;
    }

    public virtual void Start() {
        // Without a GUIText there is nowhere to draw, so the script disables itself.
        if (!GetComponent<GUIText>()) {
            print("FramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    public virtual void Update() {
        timeleft -= Time.deltaTime;
        // Sums per-frame rates; with timeScale 0.5 and deltaTime 0.02, adds 25.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0) {
            // display two fractional digits (f2 format)
            GetComponent<GUIText>().text = string.Empty + (accum / frames).ToString("f2");
            // The interval restarts from full rather than carrying overshoot.
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }

    public virtual void Main() {
    }
}
