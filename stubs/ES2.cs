// Replacement for the save-file library the scripts use (ES2, ES2Writer), written from its callers:
// values of the stored types (bool, int, string, Vector2) under tags in a real file in
// Application.persistentDataPath. A path is "file?tag=name"; a path without a tag is the whole file.
// Delete always deletes the whole file. The file is plain text, one "tag<TAB>value" line per tag.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    public static bool Exists(string path)
    {
        string file = FilePath(path, out string tag);
        return tag == null ? File.Exists(file) : Read(file).ContainsKey(tag);
    }

    public static T Load<T>(string path)
    {
        string file = FilePath(path, out string tag);
        if (!Read(file).TryGetValue(tag ?? string.Empty, out string text)) throw new KeyNotFoundException("No tag " + tag + " in " + file);
        return (T)Parse(text, typeof(T));
    }

    public static void Save<T>(T value, string path)
    {
        string file = FilePath(path, out string tag);
        var tags = new Dictionary<string, object> { [tag ?? string.Empty] = value };
        Write(file, tags);
    }

    public static void Delete(string path)
    {
        string file = FilePath(path, out _);
        if (File.Exists(file)) File.Delete(file);
    }

    internal static string FilePath(string path, out string tag)
    {
        int q = path.IndexOf("?tag=", StringComparison.Ordinal);
        tag = q < 0 ? null : path.Substring(q + 5);
        return Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q));
    }

    static Dictionary<string, string> Read(string file)
    {
        var tags = new Dictionary<string, string>();
        if (!File.Exists(file)) return tags;
        foreach (string line in File.ReadAllLines(file))
        {
            int tab = line.IndexOf('\t');
            if (tab >= 0) tags[line.Substring(0, tab)] = line.Substring(tab + 1);
        }
        return tags;
    }

    /// <summary>Writes these tags into the file and keeps its other tags.</summary>
    internal static void Write(string file, Dictionary<string, object> values)
    {
        Dictionary<string, string> tags = Read(file);
        foreach (var pair in values) tags[pair.Key] = Format(pair.Value);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllLines(file, tags.Select(l => l.Key + "\t" + l.Value));
    }

    static string Format(object value)
    {
        switch (value)
        {
            case Vector2 v: return v.x.ToString("R", CultureInfo.InvariantCulture) + "," + v.y.ToString("R", CultureInfo.InvariantCulture);
            case string s: return s.Replace("\\", "\\\\").Replace("\n", "\\n");
            default: return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    static string Unescape(string text)
    {
        var result = new System.Text.StringBuilder();
        for (int i = 0; i < text.Length; i++)
            if (text[i] == '\\' && i + 1 < text.Length) result.Append(text[++i] == 'n' ? '\n' : text[i]);
            else result.Append(text[i]);
        return result.ToString();
    }

    static object Parse(string text, Type type)
    {
        if (type == typeof(Vector2))
        {
            string[] xy = text.Split(',');
            return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
        }
        if (type == typeof(string)) return Unescape(text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}

/// <summary>Collects tags and writes them into the file together on Save.</summary>
public class ES2Writer : IDisposable
{
    readonly string file;
    readonly Dictionary<string, object> values = new Dictionary<string, object>();

    ES2Writer(string file) { this.file = file; }

    public static ES2Writer Create(string path) { return new ES2Writer(ES2.FilePath(path, out _)); }

    public void Write<T>(T value, string tag) { values[tag] = value; }

    public void Save() { ES2.Write(file, values); }

    public void Dispose() { values.Clear(); }
}
