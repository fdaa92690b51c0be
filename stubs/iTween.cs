// Replacement for the tweening library the scripts use (iTween, iTweenPath), written from its
// callers. Each tween is a component on the object that moves, scales, turns or fades it
// through the frame loop on simulated time, with the keys the scripts pass (any case): x, y, z,
// position, amount, scale, a, time, speed, delay, easetype, looptype, oncomplete, oncompletetarget.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    bool relative, running, done, pingPong;
    Hashtable args;
    float delay, time, elapsed;
    Vector3 from, to;
    Renderer[] renderers;
    Color[] fromColors, toColors;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Nothing needs preparing here: a tween's component is added when it starts.</summary>
    public static void Init(GameObject target) { }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", false, args); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "move", true, args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", false, args); }
    /// <summary>Multiplies the scale by x, y and z.</summary>
    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, "scale", true, args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", false, args); }
    /// <summary>Turns by x, y and z whole turns (each value times 360 degrees).</summary>
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", true, args); }
    /// <summary>Fades the renderers of the object and its children to alpha a; the other channels stay.</summary>
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", false, args); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) tween.Halt();
    }

    public static void PutOnPath(GameObject target, Vector3[] path, float percent)
    {
        float left = Math.Max(0, Math.Min(1, percent)) * PathLength(path);
        for (int i = 1; i < path.Length; i++)
        {
            float segment = Vector3.Distance(path[i - 1], path[i]);
            if (left <= segment || i == path.Length - 1)
            {
                target.transform.position = Vector3.Lerp(path[i - 1], path[i], segment > 0 ? Math.Min(1, left / segment) : 1);
                return;
            }
            left -= segment;
        }
        if (path.Length == 1) target.transform.position = path[0];
    }

    public static float PathLength(Vector3[] path)
    {
        float length = 0;
        for (int i = 1; i < path.Length; i++) length += Vector3.Distance(path[i - 1], path[i]);
        return length;
    }

    static void Launch(GameObject target, string kind, bool relative, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.relative = relative;
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        tween.delay = tween.Number("delay", 0);
        tween.time = tween.Number("time", 1);
        tween.pingPong = string.Equals(tween.args["looptype"] as string, "pingPong", StringComparison.OrdinalIgnoreCase);
        if (tween.delay <= 0) tween.Begin();
    }

    float Number(string key, float fallback) { return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback; }

    /// <summary>The vector under key, or x, y and z given one by one with the missing ones taken from missing.</summary>
    Vector3 Given(string key, Vector3 missing)
    {
        if (args[key] is Vector3 v) return v;
        return new Vector3(Number("x", missing.x), Number("y", missing.y), Number("z", missing.z));
    }

    void Begin()
    {
        running = true;
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.running && other.kind == kind) other.Halt();
        switch (kind)
        {
            case "move":
                from = transform.position;
                to = relative ? from + Given("amount", Vector3.zero) : Given("position", from);
                break;
            case "scale":
                from = transform.localScale;
                to = relative ? Vector3.Scale(from, Given("amount", Vector3.one)) : Given("scale", from);
                break;
            case "rotate":
                from = transform.rotation.eulerAngles;
                to = relative ? from + Given("amount", Vector3.zero) * 360 : new Vector3(Number("x", from.x), Number("y", from.y), Number("z", from.z));
                // RotateTo turns the short way: the target is taken within 180 degrees of the start.
                if (!relative) to.z = from.z + ((to.z - from.z) % 360 + 540) % 360 - 180;
                break;
            case "color":
                renderers = GetComponentsInChildren<Renderer>();
                fromColors = renderers.Select(r => r.material.color).ToArray();
                toColors = fromColors.Select(c => new Color(c.r, c.g, c.b, Number("a", c.a))).ToArray();
                break;
        }
        if (args.ContainsKey("speed") && !args.ContainsKey("time")) time = Vector3.Distance(from, to) / Number("speed", 1);
        if (time <= 0) Finish();
    }

    void Apply(float t)
    {
        switch (kind)
        {
            case "move": transform.position = Vector3.Lerp(from, to, t); break;
            case "scale": transform.localScale = Vector3.Lerp(from, to, t); break;
            case "rotate": transform.rotation = Quaternion.Euler(0, 0, from.z + (to.z - from.z) * t); break;
            case "color":
                for (int i = 0; i < renderers.Length; i++) renderers[i].material.color = Color.Lerp(fromColors[i], toColors[i], t);
                break;
        }
    }

    float Ease(float t)
    {
        switch ((args["easetype"] as string ?? "easeOutExpo").ToLowerInvariant())
        {
            case "linear": return t;
            case "easeinquad": return t * t;
            case "easeoutquad": return 1 - (1 - t) * (1 - t);
            case "easeinoutquad": return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
            default: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
        }
    }

    void Update()
    {
        if (done) return;
        if (!running)
        {
            delay -= Time.deltaTime;
            if (delay > 1e-5f) return;
            Begin();
            if (done) return;
        }
        elapsed += Time.deltaTime;
        float t = elapsed + 1e-5f >= time ? 1 : elapsed / time;
        Apply(Ease(t));
        if (t < 1) return;
        if (pingPong)
        {
            (from, to, fromColors, toColors) = (to, from, toColors, fromColors);
            elapsed = 0;
            return;
        }
        Finish();
    }

    void Finish()
    {
        Apply(1);
        Halt();
        if (args["oncomplete"] is string message) (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(message);
    }

    void Halt()
    {
        done = true;
        running = false;
        Destroy(this);
    }
}

/// <summary>A named path of nodes in the scene.</summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    public static Vector3[] GetPath(string requestedName)
    {
        iTweenPath path = Engine.SceneComponents<iTweenPath>().FirstOrDefault(p => p.pathName == requestedName);
        return path?.nodes.ToArray();
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] nodes = GetPath(requestedName);
        if (nodes != null) Array.Reverse(nodes);
        return nodes;
    }
}
