// Plays the host for one scene: builds what the engine would load (a camera and the scene's
// GameManager with its prefabs), runs the frame loop, clicks the inventory button and prints what
// the game's scripts did.
using System;
using System.IO;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // The items must be registered before the first scene loads, because the shared prefabs
        // copy ItemPrefabs only once, when they are first built.
        Host.ItemPrefabs.Add(Host.Item("Knife"));
        Host.ItemPrefabs.Add(Host.Item("Binoculars"));
        // Each scene built through this callback gets its own camera and GameManager; the enter
        // message is set through With, so it is in place before the GameManager wakes.
        Engine.LoadScene = scene => Host.Manager(gm => gm.enterMessageList = new[] { new Message("The sea is calm today.") });
        Application.LoadLevel("BeachOverview");
        Engine.Run(2);

        Console.WriteLine();
        Console.WriteLine("Scene: " + Application.loadedLevelName);
        foreach (string name in new[] { "EventManager", "AudioManager", "MessageManager", "InventoryManager", "InventoryButton", "Map", "MapButton", "GoBackButton", "MenuButton", "ScreenFader" })
            Console.WriteLine("Shared object " + name + ": " + (GameObject.Find(name) != null ? "exists" : "missing"));
        foreach (string name in new[] { "InventoryButton", "MapButton", "GoBackButton", "MenuButton" })
            Console.WriteLine("HUD button " + name + ": " + (GameObject.Find(name).GetComponent<Renderer>().enabled ? "shown" : "hidden"));
        GameObject subtitle = GameObject.Find("SubtitleMessage");
        // A null subtitle means no enter message was shown.
        Console.WriteLine("Subtitle: " + (subtitle != null ? subtitle.GetComponent<UnityEngine.UI.Text>().text : "none (enter messages show on the first visit only)"));

        // The window object is looked up once, so its position can be read again after the click.
        GameObject window = GameObject.Find("InventoryWindow");
        Console.WriteLine("Inventory window at y = " + window.transform.position.y);
        Engine.Click(GameObject.Find("InventoryButton"));
        Engine.Run(1);
        Console.WriteLine("After clicking the inventory button the window is at y = " + window.transform.position.y + " (open at 50)");

        string save = Path.Combine(Application.persistentDataPath, "save.dat");
        Console.WriteLine("Progress saved in " + save + (File.Exists(save) ? " (" + File.ReadAllLines(save).Length + " tags)" : " (not yet written)"));
        Console.WriteLine("Errors logged: " + Engine.Errors.Count);
    }
}
