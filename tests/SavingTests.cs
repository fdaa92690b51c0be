/*
 * Checks the save cycle: how often changed State is written to save.dat, that Load restores
 * exactly what Save wrote, what each Reset mode keeps, and which tags scene actions leave behind.
 * Saves counts the "Saved state." log lines, and Saved reads one tag back.
 */
using UnityEngine;
using Xunit;

public class SavingTests : GameTest
{
    /// <summary>
    /// Same lookup as PuzzleKit.Saved. This file does not import PuzzleKit.
    /// </summary>
    static T Saved<T>(string tag) { return ES2.Load<T>("save.dat?tag=" + tag); }

    static int Saves() { return Engine.Logs.FindAll(l => l == "Saved state.").Count; }

    [Fact]
    public void ProgressIsSavedAtMostOncePerSecondWhenItChanged()
    {
        Game.Start("BeachOverview");
        Engine.Run(1.2f);
        // Logs are cleared after the first 1.2 s, so only later saves count. With nothing changed,
        // the next 2.1 s must log none.
        Engine.Logs.Clear();
        Engine.Run(2.1f);
        Assert.Equal(0, Saves());

        State.wokeUp = true;
        int frames = 0;
        while (!Saved<bool>("wokeUp") && frames++ < 100) Engine.Step();
        Assert.InRange(frames, 1, 50);

        Engine.Logs.Clear();
        Engine.Step();
        // Two changes one frame apart are followed by no save for 0.9 s and then exactly one by
        // 1.0 s. Writes are held to once a second and carry the latest value, 4 rather than 3.
        State.caveAlarmNumberLockButtonStateList[5] = 3;
        Engine.Step();
        State.caveAlarmNumberLockButtonStateList[5] = 4;
        Engine.Run(0.9f);
        Assert.Equal(0, Saves());
        Engine.Run(0.1f);
        Assert.Equal(1, Saves());
        Assert.Equal(4, Saved<int>("caveAlarmNumberLockButtonStateList-5"));
    }

    [Fact]
    public void LoadRestoresWhatSaveWroteAndResetKeepsSettingsAndVideos()
    {
        Game.Start("BeachOverview");
        State.soundOn = State.musicOn = false;
        State.askedToRate = 2;
        State.video3Unlocked = State.video3Shown = State.hasMap = State.caveAlarmOpen = true;
        State.currentScene = "BeachSea";
        State.shedPadLock2NumberList[1] = 4;
        // Cell [1, 11] is not one of the button cells the safebox tests use, so the round trip
        // covers more than the board.
        State.cottageSafeboxButtonStateList[3, 4] = State.cottageSafeboxButtonStateList[1, 11] = SafeboxButton.STATE_DOWN;
        State.cottageSafeboxSelectedButtonPos = new Vector2(3, 4);
        // Serialize turns the whole state into one string, so a single comparison proves Load
        // undid every edit made after Save.
        string saved = State.Serialize();
        State.Save();
        State.hasMap = State.soundOn = false;
        State.currentScene = "";
        State.shedPadLock2NumberList[1] = 0;
        State.cottageSafeboxButtonStateList[3, 4] = 0;
        State.cottageSafeboxSelectedButtonPos = Vector2.zero;
        State.Load();
        Assert.Equal(saved, State.Serialize());

        BlackIslandStore.init();
        // Reset(false) keeps sound, music, askedToRate, purchase and video unlock. It clears
        // progress, sets the safebox centre to STATE_DOWN, sets the other cells to
        // STATE_UNSELECTED and the selection to (-1, -1). It also saves, since soundOn reads back
        // false.
        State.Reset(false);
        Assert.False(State.soundOn || State.musicOn);
        Assert.True(State.purchased && State.video3Unlocked);
        Assert.Equal(2, State.askedToRate);
        Assert.False(State.hasMap || State.video3Shown || State.caveAlarmOpen);
        Assert.Equal("", State.currentScene);
        Assert.Equal(0, State.shedPadLock2NumberList[1]);
        Assert.Equal(SafeboxButton.STATE_DOWN, State.cottageSafeboxButtonStateList[2, 2]);
        Assert.Equal(SafeboxButton.STATE_UNSELECTED, State.cottageSafeboxButtonStateList[3, 4]);
        Assert.Equal(new Vector2(-1, -1), State.cottageSafeboxSelectedButtonPos);
        Assert.False(Saved<bool>("soundOn"));
        Assert.True(Saved<bool>("video3Unlocked"));
        // After init and Reset(false) the store reports 1; after Reset(true) it reports -1.
        Assert.Equal(1, BlackIslandStore.isReady());

        // Reset(true) also restores the defaults: sound and music on, askedToRate 0, and purchase
        // and video unlock cleared.
        State.Reset(true);
        Assert.True(State.soundOn && State.musicOn);
        Assert.False(State.purchased || State.video3Unlocked);
        Assert.Equal(0, State.askedToRate);
        Assert.Equal(-1, BlackIslandStore.isReady());
        Assert.True(Saved<bool>("soundOn"));
    }

    [Fact]
    public void DoorInventoryPickupMapAndEnterMessageTagsSurviveStateSave()
    {
        GameObject opened = null, closed = null, knife = null, spot = null;
        // The enter message must show on the first visit and not after the reload.
        System.Action<GameManager> manager = m => m.enterMessageList = new[] { new Message("Gulls.") };
        System.Action scene = () =>
        {
            opened = Host.Sprite("HutOpened");
            closed = Host.Sprite("HutClosed");
            Host.Node("Hut").With<Door>(d => { d.opened = opened; d.closed = closed; d.stateName = "Hut"; d.defaultIsLocked = false; });
            knife = Host.Sprite("Knife");
            knife.transform.position = new Vector3(-700, 0, 0);
            knife.AddComponent<GameItem>();
            spot = Host.Sprite("Lighthouse").With<MapLocation>(l => l.gotoScene = "Lighthouse").gameObject;
        };
        Game.Start("BeachOverview", manager, scene);
        Engine.Run(1.1f);
        Assert.True(Game.Says("Gulls."));
        Engine.Click(closed);
        Engine.Click(knife);
        Engine.Run(2.3f);
        Engine.Click(spot);
        Engine.Run(1.6f);
        Assert.Equal("Lighthouse", Application.loadedLevelName);

        // Tags combine a kind with a name, such as door-opened-Hut from the door's stateName,
        // pickup-Knife from the sprite name, and enter-message-BeachOverview from the level.
        Assert.Equal("Lighthouse", Saved<string>("currentScene"));
        Assert.True(Saved<bool>("door-opened-Hut"));
        Assert.True(Saved<bool>("pickup-Knife"));
        Assert.True(Saved<bool>("inventory-Knife"));
        Assert.True(Saved<bool>("enter-message-BeachOverview"));
        Assert.Equal("Lighthouse", Saved<string>("map-location"));

        Game.Load("BeachOverview", manager, scene);
        Engine.Run(1.1f);
        Assert.False(Game.Says("Gulls."));
        Assert.False(knife.activeSelf || closed.activeSelf);
        Assert.True(opened.activeSelf && InventoryManager.Has("Knife"));
    }
}
