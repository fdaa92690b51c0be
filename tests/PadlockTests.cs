/*
 * Drives the shed padlock scene through the GameTest harness. Scene builds two switches that feed
 * Lock1, two number wheels that feed Lock2, and a PadLock that holds both locks plus its closed
 * and open sprites. Each test starts or reloads the level with that builder, clicks through Clicks
 * so each turn can settle, then reads State, saved tags and renderer flags. PuzzleKit holds the
 * click, visibility, save-lookup and audio helpers that the piano and safebox tests also import
 * statically.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static PuzzleKit;

public class PadlockTests : GameTest
{
    /// <summary>
    /// Slot i holds the control whose index is i, and Scene refills both arrays on every build, so
    /// after Game.Load they point at the reloaded objects.
    /// </summary>
    GameObject[] sw = new GameObject[2], num = new GameObject[2];
    GameObject lock1, lock2, close, open;

    void Scene()
    {
        GameObject pad = Host.Node("PadLock");
        (lock1, lock2, close, open) = (Host.Sprite("Lock1"), Host.Sprite("Lock2"), Host.Sprite("Close", pad), Host.Sprite("Open", pad));
        // The tests rely on each control's target being its index plus one: switch 0 needs turn
        // position 1 and switch 1 needs position 2, and the same holds for the number wheels.
        for (int i = 0; i < 2; i++)
            (sw[i], num[i]) = (Sprite<Switch>(s => { s.index = i; s.correctTurnPos = i + 1; s.unlockedMessage = new Message("lock1Open"); }), Sprite<Numbers>(n => { n.index = i; n.correctNumber = i + 1; }));
        lock1.With<Lock1>(l => { l.switchList = sw; l.padLock = pad; });
        lock2.With<Lock2>(l => { l.numbersList = num; l.padLock = pad; });
        // The padlockOpen message set here is what the first test waits for once both locks are
        // open.
        pad.With<PadLock>(p => { p.lock1 = lock1; p.lock2 = lock2; p.close = close; p.open = open; p.unlockMessage = new Message("padlockOpen"); });
    }

    [Fact]
    public void OpeningBothLocksUnlocksTheShedDoorAndGoesIn()
    {
        Game.Start("ShedPadLock", null, Scene);
        // One click on switch 0 and two on switch 1 reach positions 1 and 2. Lock 1 then counts as
        // open, but the padlock still shows closed.
        Clicks(sw[0], 1); Clicks(sw[1], 2);
        Assert.True(State.shedPadLock1Unlocked && On(close));
        Clicks(num[0], 1); Clicks(num[1], 2);
        // The 2.2 s run lets the opening finish. Lock 2 has then dropped to y = -194 and the open
        // sprite has replaced the closed one.
        Engine.Run(2.2f);
        Assert.True(Game.Says("padlockOpen") && On(open) && !On(close) && lock2.transform.position.y == -194);
        // A further 2.5 s lets the level change to CottageShed. The saved tags show the shed door
        // unlocked and entry 1 of each list at 2.
        Engine.Run(2.5f);
        Assert.Equal("CottageShed", Application.loadedLevelName);
        Assert.True(!Saved<bool>("door-locked-CottageShedDoor") && Saved<int>("shedPadLock1TurnPosList-1") == 2 && Saved<int>("shedPadLock2NumberList-1") == 2);
    }

    [Fact]
    public void SwitchesAndNumbersWrapAndComeBackWhereTheyWereLeft()
    {
        Game.Start("ShedPadLock", null, Scene);
        // Four clicks bring switch 0 back to position 0 and ten clicks bring wheel 0 back to y 0,
        // so a switch has four positions and a wheel has ten.
        Clicks(sw[0], 4);
        Clicks(num[0], 10);
        Assert.True(State.shedPadLock1TurnPosList[0] == 0 && num[0].transform.position.y == 0);
        Clicks(sw[1], 1); Engine.Click(sw[1]);
        // Each of the ten frames during the second turn must keep the z angle between 269.9 and
        // 333.1 degrees. After the reload the switch rests at exactly 270.
        for (int i = 0; i < 10; i++) { Engine.Step(); Assert.InRange(sw[1].transform.rotation.eulerAngles.z, 269.9f, 333.1f); }
        // Three clicks leave wheel 1 at y 300, which is 100 per number, and the reload must
        // restore that value from saved state.
        Engine.Run(0.45f); Clicks(num[1], 3);
        Game.Load("ShedPadLock", null, Scene);
        Assert.Equal(270, sw[1].transform.rotation.eulerAngles.z, 2);
        Assert.Equal(300, num[1].transform.position.y, 2);
    }

    [Fact]
    public void AnOpenLockStopsTurningAndAnOpenPadlockLoadsOpen()
    {
        Game.Start("ShedPadLock", null, Scene);
        // The third call clicks the already-open lock 1, which must keep turn position 1.
        Clicks(sw[0], 1); Clicks(sw[1], 2); Clicks(sw[0], 1);
        Assert.True(State.shedPadLock1TurnPosList[0] == 1 && Game.Says("lock1Open"));
        // The 6 s waits after each click on wheel 1 let the padlock finish opening before the
        // reload.
        Clicks(num[0], 1); Clicks(num[1], 2, 6);
        Game.Load("ShedPadLock", null, Scene);
        Assert.True(On(open) && !On(close) && lock1.transform.position.y == -194);
        // Clicks on the open locks change nothing: wheel 0 keeps number 1 and switch 0 does not
        // say lock1Open again.
        Clicks(num[0], 1); Clicks(sw[0], 1, 5);
        Assert.True(State.shedPadLock2NumberList[0] == 1 && !Game.Says("lock1Open"));
        Assert.Equal("ShedPadLock", Application.loadedLevelName);
    }
}

static class PuzzleKit
{
    /// <summary>
    /// Creates a sprite named after T, hands set to With to configure the component, and returns
    /// the sprite's GameObject. For example, Sprite&lt;Switch&gt; yields an object named Switch.
    /// </summary>
    public static GameObject Sprite<T>(Action<T> set, GameObject parent = null) where T : Component => Host.Sprite(typeof(T).Name, parent).With(set).gameObject;

    public static void Clicks(GameObject go, int times, float wait = 0.45f)
    {
        // Each click is followed by Engine.Run(wait). Callers shorten the wait for quick toggles
        // or lengthen it so animations and scene changes finish.
        for (int i = 0; i < times; i++) { Engine.Click(go); Engine.Run(wait); }
    }

    /// <summary>
    /// Visibility here is the Renderer's enabled flag, not activeSelf.
    /// </summary>
    public static bool On(GameObject go) => go.GetComponent<Renderer>().enabled;

    /// <summary>
    /// Reads one tag from save.dat through ES2. For example,
    /// Saved&lt;int&gt;("shedPadLock2NumberList-1") reads entry 1 of that list.
    /// </summary>
    public static T Saved<T>(string tag) => ES2.Load<T>("save.dat?tag=" + tag);

    /// <summary>
    /// True when any AudioSource on the AudioManager object is playing this exact clip.
    /// </summary>
    public static bool Playing(AudioClip clip) => GameObject.Find("AudioManager").GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip == clip);

    public static float Alpha(GameObject go) => go.GetComponent<Renderer>().material.color.a;

    public static int Lit(GameObject root) => root.GetComponentsInChildren<Renderer>().Count(r => r.enabled);
}
