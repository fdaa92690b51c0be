using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the engine runs it once per play: the shared objects are booted by the first
/// scene's GameManager and kept. Each test starts from a fresh save folder and the game's own
/// reset, then loads the scene it needs.
/// </summary>
public static class Game
{
    /// <summary>What each scene holds beside its GameManager: the manager's settings and the scene's objects.</summary>
    public static readonly Dictionary<string, (Action<GameManager> manager, Action objects)> Scenes = new Dictionary<string, (Action<GameManager>, Action)>();

    static Game()
    {
        Item<InventoryKnife>("Knife");
        Item<InventoryBinoculars>("Binoculars");
        Item<InventoryBelt>("Belt");
        Item<InventoryCarKey>("CarKey");
        Item<InventoryCodePaper>("CodePaper").codePaperLargePrefab = Engine.Prefab("CodePaperLarge");
        ItemPrefab("CodePaper").GetComponent<InventoryCodePaper>().codePaperLargePrefab.AddComponent<InventoryCodePaperLarge>();
        Item<InventoryCottageKey>("CottageKey");
        Item<InventoryCrowbar>("Crowbar");
        Item<InventoryGasCanInventoryTube>("GasCan");
        Item<InventoryGasCanInventoryTube>("Tube");
        Item<InventoryGasCanTube>("GasCanTube");
        Item<InventoryLamp>("Lamp");
        Item<InventoryLampInventoryBatteries>("Batteries");
        Item<InventoryLampOn>("LampOn");
        Item<InventoryMatchbox>("Matchbox");
        Item<InventoryRopeAnchor>("RopeAnchor");
        Host.ItemPrefabs.Add(Host.Item("Anchor"));
        Engine.LoadScene = name =>
        {
            Scenes.TryGetValue(name, out var scene);
            Host.Manager(scene.manager);
            scene.objects?.Invoke();
        };
    }

    /// <summary>An item prefab with its script, each message field saying its own name.</summary>
    static T Item<T>(string name) where T : Component
    {
        GameObject prefab = Host.Item(name);
        T script = prefab.AddComponent<T>();
        foreach (var field in typeof(T).GetFields())
            if (field.FieldType == typeof(Message)) field.SetValue(script, new Message(field.Name));
        Host.ItemPrefabs.Add(prefab);
        return script;
    }

    public static GameObject ItemPrefab(string name) { return Host.ItemPrefabs.Find(p => p.name == name); }

    /// <summary>A new game: fresh save folder, the game's reset, then the scene loaded.</summary>
    public static GameManager Start(string scene, Action<GameManager> manager = null, Action objects = null)
    {
        for (int i = 0; i < 2000 && !GameManager.IsOKToExit(); i++) Engine.Step();
        Engine.Run(1.2f);
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        GameManager.inAppPurchase = false;
        GameManager.build = "production";
        GameManager.store = "steam";
        State.Reset(true);
        InventoryManager.RemoveAll();
        MessageManager.Clear();
        Engine.Errors.Clear();
        Engine.OpenedUrls.Clear();
        Engine.PointerOverUI = false;
        Scenes.Clear();
        return Load(scene, manager, objects);
    }

    /// <summary>Loads a scene as the engine does, and runs its first frame.</summary>
    public static GameManager Load(string scene, Action<GameManager> manager = null, Action objects = null)
    {
        Scenes[scene] = (manager, objects);
        Application.LoadLevel(scene);
        Engine.Step();
        return GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>Drags an inventory item out of the window onto a target and lets go.</summary>
    public static void DragOnto(GameObject item, GameObject target)
    {
        Engine.MouseDown(item);
        Engine.Drag(item, Camera.main.WorldToScreenPoint(target.transform.position));
        Engine.Run(0.1f);
        Engine.MouseUp(item);
    }

    /// <summary>Puts items into the inventory and opens its window.</summary>
    public static void Hold(params string[] items)
    {
        foreach (string item in items) InventoryManager.Add(item, false);
        Engine.Click(GameObject.Find("InventoryButton"));
        Engine.Run(0.4f);
    }

    /// <summary>The subtitle that is showing or next in the queue.</summary>
    public static bool Says(string message) { return MessageManager.Has(message); }
}

/// <summary>Fails a test in which a script logged an error or threw.</summary>
public abstract class GameTest : IDisposable
{
    public void Dispose() { Assert.Empty(Engine.Errors); }
}
