// The host's part, for the example and the tests: builds what the engine would load for a scene
// (objects, components, field values, prefabs) on the engine stand-in in stubs/.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>Inventory item prefabs that the InventoryManager prefab lists; set before the first boot.</summary>
    public static readonly List<GameObject> ItemPrefabs = new List<GameObject>();

    /// <summary>
    /// Built on the first Manager call and then kept for every later scene, so all GameManagers
    /// share the same ten prefabs; the order of this array is the order Manager reads by index.
    /// </summary>
    static GameObject[] prefabs;

    /// <summary>A sprite of that size with a box collider.</summary>
    public static GameObject Sprite(string name, GameObject parent = null, float width = 100, float height = 100)
    {
        // The sprite size is set on the renderer, and the collider takes its box size from that
        // renderer when hit-tested, so a click lands only inside width × height (scaled).
        GameObject go = Node(name, parent);
        go.AddComponent<SpriteRenderer>().spriteSize = new Vector2(width, height);
        go.AddComponent<BoxCollider2D>();
        return go;
    }

    /// <summary>An empty object.</summary>
    public static GameObject Node(string name, GameObject parent = null)
    {
        var go = new GameObject(name);
        // Without a parent the object stays at the scene root.
        if (parent != null) go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>A UI text element.</summary>
    public static Text Label(string name, GameObject parent = null)
    {
        // The RectTransform is added before the Text so the label is laid out as a UI element.
        GameObject go = Node(name, parent);
        go.AddComponent<RectTransform>();
        return go.AddComponent<Text>();
    }

    /// <summary>Adds a script whose fields are set before its Awake, as the engine loads one.</summary>
    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        // The current active state is remembered so it can be restored; an object that starts
        // inactive stays inactive and its script wakes only when it is activated later.
        bool active = go.activeSelf;
        // While the object is inactive, AddComponent does not run Awake, so the fields set below
        // are in place when Awake finally runs on reactivation.
        go.SetActive(false);
        T script = go.AddComponent<T>();
        set?.Invoke(script);
        go.SetActive(active);
        return script;
    }

    /// <summary>An inventory item prefab named like the item.</summary>
    public static GameObject Item(string name)
    {
        GameObject item = Engine.Prefab(name);
        item.AddComponent<SpriteRenderer>().spriteSize = new Vector2(80, 80);
        item.AddComponent<BoxCollider2D>();
        // The item name equals the prefab name, which is also the name GameItem uses for pickups
        // in a scene.
        item.AddComponent<InventoryItem>().itemName = name;
        return item;
    }

    /// <summary>The scene's camera and its GameManager with the shared prefabs.</summary>
    public static GameManager Manager(Action<GameManager> set = null)
    {
        // The camera comes first, so scripts that look up the main camera while waking find it.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        // At the default 1536-pixel screen height this gives 768, and 2 × 768 / 1536 = 1 world
        // unit per screen pixel, so sprite sizes and screen pixels match.
        camera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
        if (prefabs == null) prefabs = BuildPrefabs();
        // With sets every prefab field before GameManager wakes, just as a loaded scene would.
        return new GameObject("GameManager").With<GameManager>(gm =>
        {
            // Indices 0 to 9 must match the order of the array returned by BuildPrefabs.
            gm.eventManagerPrefab = prefabs[0];
            gm.audioManagerPrefab = prefabs[1];
            gm.messageManagerPrefab = prefabs[2];
            gm.inventoryManagerPrefab = prefabs[3];
            gm.inventoryButtonPrefab = prefabs[4];
            gm.mapPrefab = prefabs[5];
            gm.mapButtonPrefab = prefabs[6];
            gm.goBackButtonPrefab = prefabs[7];
            gm.menuButtonPrefab = prefabs[8];
            gm.screenFaderPrefab = prefabs[9];
            // The caller's setter runs last, so it can override any shared prefab set above.
            set?.Invoke(gm);
        });
    }

    /// <summary>
    /// Builds the ten shared prefabs once; the order of the returned array is the contract with
    /// Manager.
    /// </summary>
    static GameObject[] BuildPrefabs()
    {
        GameObject eventManager = Engine.Prefab("EventManager");
        eventManager.AddComponent<EventManager>();

        GameObject audioManager = Engine.Prefab("AudioManager");
        audioManager.AddComponent<AudioManager>();

        GameObject messageManager = Engine.Prefab("MessageManager");
        messageManager.AddComponent<MessageManager>();
        var messages = messageManager.GetComponent<MessageManager>();
        messages.overlay = Node("Overlay", messageManager);
        messages.subtitle = Label("Subtitle", messageManager).gameObject;
        // The text sits under the subtitle object, so hiding that object also hides its text.
        messages.subtitleMessage = Label("SubtitleMessage", messages.subtitle).gameObject;
        messages.box = Node("MessageBox", messageManager);
        // The message text is a child of the box for the same reason: hiding the box hides its
        // text and OK button.
        messages.boxMessage = Label("BoxMessage", messages.box).gameObject;
        messages.boxOkButton = Sprite("BoxOkButton", messages.box);

        GameObject window = Engine.Prefab("InventoryWindow");
        window.AddComponent<InventoryWindow>().inventoryWindowBg = Sprite("InventoryWindowBg", window, 1000, 600);
        window.GetComponent<InventoryWindow>().inventoryWindowCloseButton = Sprite("InventoryWindowCloseButton", window);
        window.GetComponent<InventoryWindow>().inventoryWindowCloseButton.AddComponent<InventoryWindowCloseButton>();

        GameObject inventoryManager = Engine.Prefab("InventoryManager");
        inventoryManager.AddComponent<InventoryManager>();
        var inventory = inventoryManager.GetComponent<InventoryManager>();
        inventory.inventoryWindowPrefab = window;
        // A copy taken when the prefabs are first built; items added to ItemPrefabs after that
        // never reach the InventoryManager prefab.
        inventory.inventoryItemPrefabList = ItemPrefabs.ToArray();
        inventory.defaultMessageList = new[] { new Message("That doesn't work.") };
        inventory.defaultInventoryMessageList = new[] { new Message("Those don't go together.") };

        GameObject inventoryButton = Button<InventoryButton>("InventoryButton");
        Sprite("InventoryButtonTooltip", inventoryButton).AddComponent<InventoryButtonTooltip>();

        GameObject map = Engine.Prefab("Map");
        // 2048 × 1536 is the default screen size, so at one unit per pixel the map's sprite covers
        // the whole screen.
        map.AddComponent<SpriteRenderer>().spriteSize = new Vector2(2048, 1536);
        map.AddComponent<BoxCollider2D>();
        // The background is only a child, not assigned to any Map field.
        Sprite("MapBg", map, 1800, 1200);
        map.AddComponent<Map>();
        map.GetComponent<Map>().player = Sprite("Player", map, 40, 40);
        map.GetComponent<Map>().cottage = Sprite("Cottage", map);
        map.GetComponent<Map>().openedMapForFirstTimeMessage = new Message("This is the map of the island.");

        GameObject mapButton = Button<MapButton>("MapButton");
        Sprite("MapButtonTooltip", mapButton).AddComponent<MapButtonTooltip>();

        GameObject screenFader = Engine.Prefab("ScreenFader");
        screenFader.AddComponent<SpriteRenderer>().spriteSize = new Vector2(2048, 1536);

        // The last two buttons are built inline here, so their positions 7 and 8 also count for
        // the index order.
        return new[] { eventManager, audioManager, messageManager, inventoryManager, inventoryButton, map, mapButton,
            Button<GoBackButton>("GoBackButton"), Button<MenuButton>("MenuButton"), screenFader };
    }

    /// <summary>
    /// Each HUD button is a 120 × 120 sprite with a collider and its script T, so it can be clicked
    /// and has a Renderer to show or hide.
    /// </summary>
    static GameObject Button<T>(string name) where T : Component
    {
        GameObject button = Engine.Prefab(name);
        button.AddComponent<SpriteRenderer>().spriteSize = new Vector2(120, 120);
        button.AddComponent<BoxCollider2D>();
        button.AddComponent<T>();
        return button;
    }
}
