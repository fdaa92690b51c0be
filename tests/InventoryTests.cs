/*
 * Drives the inventory through the game's test host. Items are added with or without a pickup
 * flight, laid out in rows in the inventory window, and removed singly or all together. Each test
 * starts a scene, advances time in fixed slices with Engine.Run and checks state after each slice,
 * so the waits are tied to the animation timings being tested. Presence is checked both in memory
 * (Has) and in the ES2 save (Saved).
 */
using UnityEngine;
using Xunit;
using static ItemPlay;

public class InventoryTests : GameTest
{
    /// <summary>
    /// Reads the saved flag for one item from save.dat under the tag "inventory-" plus its name
    /// (for example "inventory-Knife"), so the asserts see what was persisted and not only what is
    /// held in memory.
    /// </summary>
    static bool Saved(string item) { return ES2.Load<bool>("save.dat?tag=inventory-" + item); }

    [Fact]
    public void PickingUpAnItemFliesItToTheButtonAndShowsTheTooltipOnce()
    {
        Game.Start("BeachOverview");
        var manager = Find("InventoryManager").GetComponent<InventoryManager>();
        var sound = manager.pickUpSound = new AudioClip("pickup", 1);
        GameObject button = Find("InventoryButton"), tooltip = Find("InventoryButtonTooltip");
        Engine.MouseDown(null);
        InventoryManager.Add("Knife", true, new Vector3(300, 200));
        // The pickup sound is set only around this one Add and cleared right after it, so the
        // IsPlaying check below can only come from this pickup.
        manager.pickUpSound = null;
        GameObject copy = Find("Knife(Clone)");
        Assert.Equal(new Vector3(300, 200), copy.transform.position);
        // IsPlaying gives -1 for a clip that is not playing, so this requires the pickup clip on
        // channel 4 or higher and exiting blocked just after the add.
        Assert.True(AudioManager.IsPlaying(sound) >= 4 && !GameManager.IsOKToExit());
        // Timeline of the flight: at 0.2 s the copy is at the origin at scale 1.5, at 1.15 s it
        // sits on the button, and at 1.25 s it is destroyed, the item is held and saved, and the
        // tooltip is still hidden. The tooltip appears a second later, and exiting is allowed
        // again.
        Engine.Run(0.2f);
        Assert.Equal((Vector3.zero, 1.5f), (copy.transform.position, copy.transform.localScale.x));
        Engine.Run(0.95f);
        Assert.Equal(button.transform.position, copy.transform.position);
        Engine.Run(0.1f);
        Assert.True(copy == null && Has("Knife") && Saved("Knife") && !Shown(tooltip));
        Engine.Run(1);
        Assert.True(Shown(tooltip) && GameManager.IsOKToExit());
        Engine.MouseDown(null);
        Engine.Step();
        Assert.False(Shown(tooltip) || tooltip.GetComponent<Collider2D>().enabled);

        // Without a start position the copy starts at the origin. The tooltip stays hidden through
        // this second flight, so it appears only after the first pickup.
        InventoryManager.Add("Belt", true);
        Assert.Equal(Vector3.zero, Find("Belt(Clone)").transform.position);
        Engine.Run(2.5f);
        Assert.False(Shown(tooltip));
    }

    [Fact]
    public void TheButtonOpensTheWindowWithItemsInRowsAndItsCloseButtonShutsIt()
    {
        Game.Start("BeachOverview");
        InventoryManager.Close(false);
        string[] items = { "Knife", "Binoculars", "Belt", "CarKey", "CodePaper", "CottageKey", "Crowbar", "GasCan", "Tube", "Lamp" };
        foreach (string item in items) InventoryManager.Add(item, false);
        GameObject window = Find("InventoryWindow"), button = Find("InventoryButton");
        Engine.Click(button);
        Assert.False(Shown(button));
        Engine.Run(0.4f);
        Assert.Equal(50, window.transform.position.y);
        // Row layout: the first nine items sit at x = -240 + 90 * i with y 60 (i = 8 gives 480),
        // and the tenth wraps to (-240, -30). Removing Knife moves Lamp up into index 8, at (480,
        // 60).
        for (int i = 0; i < items.Length; i++)
            Assert.Equal(i < 9 ? new Vector3(-240 + 90 * i, 60) : new Vector3(-240, -30), Item(items[i]).transform.localPosition);
        InventoryManager.Remove("Knife");
        Assert.Equal(new Vector3(480, 60), Item("Lamp").transform.localPosition);

        Engine.MouseDown(window.GetComponent<InventoryWindow>().inventoryWindowCloseButton);
        Engine.Run(0.4f);
        Assert.Equal(-1368, window.transform.position.y);
        Assert.True(Shown(button));
        Engine.Click(button);
        Engine.Run(0.4f);
        // Changing scene with the window open leaves it at its closed height straight away.
        GameManager.GotoScene("BeachSea");
        Assert.Equal(-1368, window.transform.position.y);
        Engine.Run(1.2f);
    }

    [Fact]
    public void RemovedItemsLeaveTheWindowAndTheSaveOneByOneOrAllTogether()
    {
        Game.Start("BeachOverview");
        foreach (string item in new[] { "Knife", "Belt", "NoSuchItem" }) InventoryManager.Add(item, false);
        GameObject knife = Item("Knife");
        Assert.True(Shown(knife) && knife.GetComponent<Collider2D>().enabled && Saved("Knife"));
        InventoryManager.Remove("Knife");
        // Removal clears the in-memory entry and the saved flag, hides the window item and
        // disables its collider, while other items stay held.
        Assert.False(Has("Knife") || Saved("Knife") || Shown(knife) || knife.GetComponent<Collider2D>().enabled);
        Assert.True(Has("Belt"));
        InventoryManager.RemoveAll();
        Assert.False(Has("Belt") || Saved("Belt") || Shown(Item("Belt")));
    }
}
