/*
 * Plays the item-use puzzles end to end. ItemPlay supplies short lookups and a Scene helper that
 * loads a scene with extra sprites built in. Its Use method opens the inventory window, waits 0.4
 * s for it to slide in, drags an item onto a target and steps one frame so the reaction can queue
 * its message. The tests then check the message, which items were consumed or produced, and the
 * State flags, door locks and scene loads that follow.
 */
using UnityEngine;
using Xunit;
using static ItemPlay;

static class ItemPlay
{
    public static GameObject Item(string name) { return InventoryManager.FindInventoryItem(name); }
    public static bool Shown(GameObject go) { return go.GetComponent<Renderer>().enabled; }
    public static bool Says(string message) { return MessageManager.Has(message); }
    public static bool Has(string item) { return InventoryManager.Has(item); }
    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static GameObject At(GameObject go, float x, float y) { go.transform.position = new Vector3(x, y); return go; }

    /// <summary>
    /// Each named sprite is placed at y 600, spaced 500 apart from x -500, so three names land at
    /// -500, 0 and 500. The returned array is filled only when Game.Load runs the build callback.
    /// </summary>
    public static GameObject[] Scene(string scene, params string[] names)
    {
        var built = new GameObject[names.Length];
        Game.Load(scene, null, () => { for (int i = 0; i < names.Length; i++) built[i] = At(Host.Sprite(names[i]), -500 + 500 * i, 600); });
        return built;
    }

    public static void Shut() { Engine.MouseDown(Find("InventoryWindowCloseButton")); Engine.Run(0.4f); }

    public static void Use(string item, GameObject target = null)
    {
        // Clearing first means Says afterwards sees only messages produced by this use.
        MessageManager.Clear();
        Engine.Click(Find("InventoryButton"));
        Engine.Run(0.4f);
        // With no target, the item is dropped on a new node at (-800, 0), away from everything
        // else in the scene.
        Game.DragOnto(Item(item), target ?? At(Host.Node("Nowhere"), -800, 0));
        Engine.Step();
    }

    /// <summary>
    /// Also asserts the expected message, using the item name as the failure text.
    /// </summary>
    public static void Use(string item, GameObject target, string says)
    {
        Use(item, target);
        Assert.True(Says(says), item);
    }
}

public class ItemUseTests : GameTest
{
    [Fact]
    public void CombinedItemsReplaceTheirPartsWhichStayGoneFromTheirScenes()
    {
        Game.Start("BeachOverview");
        Game.Hold("GasCan", "Tube", "Lamp", "Batteries", "Knife");
        // Tube onto GasCan produces GasCanTube and consumes both parts. Batteries onto Lamp
        // likewise produce LampOn.
        Use("Tube", Item("GasCan"), "combineMessage");
        Assert.True(Has("GasCanTube") && !Has("GasCan") && !Has("Tube"));
        Use("Batteries", Item("Lamp"), "combinedMessage");
        Assert.True(Has("LampOn") && !Has("Lamp") && !Has("Batteries"));
        // A failed combination leaves Knife where it was: x -240 is the first slot of the row.
        Use("Knife", Item("LampOn"), "Those don't go together.");
        Assert.Equal(-240, Item("Knife").transform.localPosition.x);
        // Dropping Knife on a bare node gives no message at all, not even the default one.
        Use("Knife", At(Host.Node("Spot"), -400, 300));
        Assert.Equal(0, MessageManager.QueueLength());
        Shut();

        // Each consumed part, built fresh in another scene and given a GameItem, deactivates
        // itself after one frame.
        foreach (GameObject part in Scene("CottageOverview", "GasCan", "Tube", "Lamp", "Batteries"))
        {
            part.AddComponent<GameItem>();
            Engine.Step();
            Assert.False(part.activeSelf);
        }
    }

    [Fact]
    public void KeysOpenOnlyTheirOwnDoors()
    {
        Game.Start("BeachOverview");
        Game.Hold("CarKey", "CottageKey");
        // here[0] is the cottage door, here[1] a shed door whose Door component opens onto itself,
        // and here[2] a tree.
        GameObject[] here = Scene("CottageDoor", "Closed", "ShedDoor", "Tree");
        here[1].AddComponent<Door>().opened = here[1];
        // Order: no keyhole on the tree, the wrong key for the shed, the default message on empty
        // ground, and the car key on the cottage door. The door stays locked until the cottage key
        // is used, which also consumes that key.
        Use("CottageKey", here[2], "noKeyHoleMessage");
        Use("CottageKey", here[1], "noMatchMessage");
        Use("CottageKey", null, "That doesn't work.");
        Use("CarKey", here[0], "noKeyHoleMessage");
        Assert.True(Door.IsLocked("CottageDoor"));
        Use("CottageKey", here[0], "unlockMessage");
        Assert.False(Door.IsLocked("CottageDoor") || Has("CottageKey"));
        // The car key on the Volvo front door unlocks both Volvo doors and is consumed.
        Use("CarKey", Scene("FishingHarbourVolvo", "FrontDoor")[0], "unlockMessage");
        Assert.False(Door.IsLocked("VolvoFrontDoor") || Door.IsLocked("VolvoBackDoor") || Has("CarKey"));
    }

    /// <summary>
    /// Shared between Cave and the test. Game.Load runs Cave again, so after a reload these fields
    /// point at the newest objects.
    /// </summary>
    static GameObject door, gas, fire;

    static void Cave()
    {
        door = At(Host.Sprite("Door"), 0, 600);
        (gas = Host.Node("DoorWithGas")).AddComponent<SpriteRenderer>();
        fire = Host.Node("Fire");
        door.With<CaveDoor>(c =>
        {
            c.doorWithGas = gas; c.fire = fire;
            c.fireInnerCore = Host.Sprite("Inner", fire); c.fireOuterCore = Host.Sprite("Outer", fire); c.fireSmoke = Host.Sprite("Smoke", fire);
            c.lockedMessage = new Message("locked"); c.lockedSound = new AudioClip("rattle", 0.5f);
            c.refuseToGoInMessage = new Message("refuse");
        });
    }

    [Fact]
    public void TheCaveDoorIsSoakedBurnedAndPassedWithTheLitLamp()
    {
        Game.Start("CaveDoor", null, Cave);
        // The locked message arrives after a delay: it is absent at once and present by 0.5 s.
        Engine.Click(door);
        Assert.False(Says("locked"));
        Engine.Run(0.5f);
        Assert.True(Says("locked"));
        Game.Hold("Lamp", "LampOn", "Matchbox", "GasCanTube");
        Use("Lamp", door, "noBatteriesMessage");
        Use("LampOn", door, "That doesn't work.");
        Use("Matchbox", door, "noBurnMessage");
        // The gas can with tube gives a different message while empty. After gasCanFilled is set
        // it soaks the door, is consumed, and swaps the plain door sprite for the soaked one.
        Use("GasCanTube", door, "onDoorEmptyMessage");

        State.gasCanFilled = true;
        Use("GasCanTube", door, "onDoorMessage");
        Assert.True(State.caveDoorWithGasoline && !Has("GasCanTube") && Shown(gas) && !Shown(door));
        Use("Matchbox", door, "burnMessage");
        Assert.True(State.caveDoorDestroyed && fire.activeSelf && !Has("Matchbox"));
        // At 3 s the soaked door's alpha is partway through a fade. By 5.5 s the fire is out and
        // the soaked door is hidden.
        Engine.Run(3);
        Assert.InRange(gas.GetComponent<Renderer>().material.color.a, 0.01f, 0.99f);
        Engine.Run(2.5f);
        Assert.False(fire.activeSelf || Shown(gas));
        Engine.Click(door);
        Assert.True(Says("refuse"));
        Use("LampOn", door);
        Engine.Run(1.2f);
        Assert.Equal("CaveStairs", Application.loadedLevelName);
        // Rebuilding the scene through Cave keeps both door sprites hidden once the door has
        // burned.
        Game.Load("CaveDoor", null, Cave);
        Assert.False(Shown(door) || Shown(gas));
    }

    [Fact]
    public void BeltCrowbarRopeAnchorAndGasCanWorkOnTheirTargets()
    {
        Game.Start("BeachOverview");
        Game.Hold("Belt", "Crowbar", "RopeAnchor", "GasCan");
        GameObject open = null, closed = null, grate = null;
        Game.Load("CottageBedroom", null, () =>
        {
            GameObject fireplace = Host.Node("Fireplace");
            open = Host.Sprite("Open", fireplace);
            closed = Host.Sprite("Closed", fireplace);
            // The grate is a child of a Frame inside the fireplace. Its Door component swaps the
            // open and closed sprites under the state name "Fireplace".
            grate = At(Host.Sprite("Grate", Host.Node("Frame", fireplace)), 300, 0);
            At(fireplace, 0, 600).With<Door>(d => { d.opened = open; d.closed = closed; d.stateName = "Fireplace"; });
        });
        Use("Belt", grate, "openFireplaceMessage");
        Assert.True(State.beltUsed && !Has("Belt") && open.activeSelf && !closed.activeSelf);
        Use("RopeAnchor", Scene("ObservationPostOverview", "ObservationPost")[0], "throwMessage");
        Assert.True(State.observationPostRopeThrown && !Has("RopeAnchor"));
        Use("GasCan", Scene("FishingHarbourVolvo", "GasCork")[0], "onCorkMessage");
        // The crowbar on the box unlocks FishingHarbourBox, and that scene loads after 1.2 s.
        Use("Crowbar", Scene("FishingHarbourDoor", "Box")[0], "onBoxMessage");
        Assert.False(Door.IsLocked("FishingHarbourBox"));
        Engine.Run(1.2f);
        Assert.Equal("FishingHarbourBox", Application.loadedLevelName);
    }

    [Fact]
    public void BinocularsShowTheViewFromUpstairsAndTalkAboutTheViewElsewhere()
    {
        Game.Start("BeachOverview");
        Game.Hold("Binoculars", "Knife");
        Use("Binoculars", Item("Knife"), "Those don't go together.");
        // Each scene gives its own binocular message for an arbitrary rock. Only the "Bg" sprite
        // upstairs in the observation post loads the view scene.
        foreach (var (scene, message) in new[] { ("ObservationPostOverview", "noClearViewObservationPostMessage"), ("BeachSea", "nothingInterestingWaterMessage"),
            ("CottageShed", "nothingInterestingTreesMessage"), ("ObservationPostUpstairs", "nothingInterestingMessage") })
            Use("Binoculars", Scene(scene, "Rock")[0], message);
        Use("Binoculars", Scene("ObservationPostUpstairs", "Bg")[0]);
        Assert.Equal("ObservationPostView", Application.loadedLevelName);
    }

    [Fact]
    public void ItemsAwayFromTheirTargetsGiveTheDefaultMessage()
    {
        Game.Start("BeachOverview");
        string[] items = { "Belt", "Crowbar", "Knife", "RopeAnchor", "Lamp", "LampOn", "GasCan", "GasCanTube", "Matchbox" };
        Game.Hold(items);
        GameObject rock = Scene("Forest", "Rock")[0];
        foreach (string item in items)
        {
            Use(item, rock, "That doesn't work.");
            Use(item);
            // Of these nine items, only GasCanTube and Matchbox do not give the default message
            // when dropped on nothing.
            Assert.Equal(item != "GasCanTube" && item != "Matchbox", Says("That doesn't work."));
        }
    }

    [Fact]
    public void TheCodePaperOpensLargeUntilTheNextClick()
    {
        Game.Start("BeachOverview");
        Game.Hold("CodePaper");
        Engine.Click(Item("CodePaper"));
        GameObject large = Find("CodePaperLarge(Clone)");
        Engine.Run(0.4f);
        // Clicking the paper also closes the inventory window, which ends at the closed height
        // checked in the inventory tests.
        Assert.Equal(-1368, Find("InventoryWindow").transform.position.y);
        // Loop trace: the large paper exists before the first and second presses and is gone
        // before the third, so it lasts through one press and is destroyed by the second.
        for (int i = 0; i < 3; i++) { Assert.Equal(i < 2, large != null); Engine.MouseDown(null); Engine.Run(0.2f); }
    }
}
