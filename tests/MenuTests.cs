/*
 * Builds a menu scene by hand and drives GameMenu through it. Build records every object it makes
 * in a dictionary by name, so the tests reach them through O, Alpha and X. Open starts the menu
 * and, when given a progress action, runs it and loads the menu again so the screens reflect that
 * progress. The tests cover screen changes with their fades and slides, Start and Continue, Quit,
 * clicks made while a change is running, and returning from an unlocked video.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuScene;

public static class MenuScene
{
    /// <summary>
    /// Replaced on every Build, so after a reload it refers to the new menu.
    /// </summary>
    public static GameMenu Menu;
    /// <summary>
    /// Cleared at the start of each Build. Add stores by indexer, so a repeated name replaces the
    /// earlier entry.
    /// </summary>
    static readonly Dictionary<string, GameObject> all = new Dictionary<string, GameObject>();
    public static readonly AudioClip Press = new AudioClip("press", 0.3f);

    /// <summary>
    /// The manager action is passed to both loads; OptionsTests uses it to set inAppPurchase.
    /// </summary>
    public static void Open(Action progress = null, Action<GameManager> manager = null)
    {
        Game.Start("Menu", manager, Build);
        if (progress == null) return;
        progress();
        Game.Load("Menu", manager, Build);
    }

    static GameObject Add(string name, GameObject parent, bool button = true, float y = -600)
    {
        GameObject go = all[name] = button ? Host.Sprite(name, parent) : Host.Node(name, parent);
        if (!button) go.AddComponent<SpriteRenderer>();
        // Objects below y -500 (the default is -600) are spread along x by the count that already
        // includes them: BgBlurred, the first, lands at 150 - 2000 = -1850. Home items get y 300 -
        // 150 * i and x 0.
        go.transform.position = new Vector3(y < -500 ? 150 * all.Count - 2000 : 0, y, 0);
        return go;
    }

    public static void Build()
    {
        all.Clear();
        GameObject bg = Add("BgBlurred", null, false), home = Host.Node("Home"), options = Host.Node("Options"), videos = Host.Node("Videos");
        var items = new[] { "Start", "Continue", "Options", "Videos", "Quit" }.Select((n, i) => Add(n, home, true, 300 - i * 150)).ToArray();
        // Quit reveals from the right and the others from the left. On the Options screen, Start
        // is at -2024 and Quit at 2024.
        foreach (GameObject item in items) item.With<GameMenuItem>(m => { m.pressSound = Press; m.revealDirection = item.name == "Quit" ? "right" : "left"; });
        home.With<GameMenuScreenHome>(h => h.gameMenuItemList = items);
        foreach (string t in new[] { "sound", "music" })
        {
            GameObject on = Add(t + "On", options, false), off = Add(t + "Off", options, false);
            Add(t, options).With<OptionsButton>(b => { b.type = t; b.isOnButton = on; b.isOffButton = off; });
        }
        GameObject resetBg = Add("resetBg", options, false), centre = Add("resetBgCentre", options, false);
        Add("reset", options).With<OptionsButton>(b => { b.type = "reset"; b.background = resetBg; b.backgroundResetCenter = centre; });
        Add("restorePurchase", options).With<OptionsButton>(b => b.type = "restorePurchase");
        Add("Video1", videos).AddComponent<MenuVideoThumbnail>();
        Add("Video2", videos).AddComponent<MenuVideoThumbnail>();
        // Options and Videos each get a back button named "Back" plus the screen name, for example
        // "BackOptions".
        foreach (GameObject screen in new[] { options, videos })
        {
            Add("Back" + screen.name, screen).With<GameMenuGoBack>(b => b.pressSound = Press);
            screen.With<GameMenuScreen>();
        }
        Menu = new GameObject("GameMenu").With<GameMenu>(g => { g.bgBlurred = bg; g.gameMenuScreenList = new[] { home, options, videos }; });
    }

    public static GameObject O(string name) => all[name];
    public static float Alpha(string name) => O(name).GetComponent<Renderer>().material.color.a;
    public static float X(string name) => O(name).transform.position.x;
    /// <summary>
    /// 1.4 s is the time the tests allow for a full screen change.
    /// </summary>
    public static void Go(string item) { Engine.Click(O(item)); Engine.Run(1.4f); }
    public static string Screen() => Menu.GetCurrentScreenName();
    public static AudioSource[] Channels() => GameObject.Find("AudioManager").GetComponents<AudioSource>();

    public static string Box()
    {
        var mm = GameObject.Find("MessageManager").GetComponent<MessageManager>();
        // Null when no box is open. Otherwise the text, with " [OK]" appended while the OK button
        // is active.
        return mm.box.activeSelf ? mm.boxMessage.GetComponent<Text>().text + (mm.boxOkButton.activeSelf ? " [OK]" : "") : null;
    }
}

public class MenuTests : GameTest
{
    [Fact]
    public void HomeOpensAScreenComesBackAndStartsANewGame()
    {
        Open();
        Assert.Equal("Home", Screen());
        Assert.True(O("Start").activeSelf && !O("Continue").activeSelf);
        // On Home, the blurred background and the sound button both have alpha 0. On Options both
        // are 1, hence the sum of 2.
        Assert.Equal(0, Alpha("BgBlurred") + Alpha("sound"));
        Assert.False(O("sound").GetComponent<Collider2D>().enabled);

        Engine.Click(O("Options"));
        Assert.Contains(Channels(), s => s.isPlaying && s.clip == Press);
        Engine.Run(1.4f);
        Assert.Equal("Options", Screen());
        Assert.Equal(2, Alpha("BgBlurred") + Alpha("sound"));
        Assert.True(O("sound").GetComponent<Collider2D>().enabled);
        Assert.Equal((-2024, 2024), (X("Start"), X("Quit")));

        Go("BackOptions");
        Assert.Equal("Home", Screen());
        Assert.Equal(0, Alpha("BgBlurred") + Alpha("sound") + X("Start") + X("Quit"));

        Engine.Click(O("Start"));
        Engine.Run(0.6f);
        Assert.Equal("Intro", Application.loadedLevelName);
        Assert.Equal("Intro", State.currentScene);
    }

    [Fact]
    public void ContinueQuitAndClicksDuringAChange()
    {
        Open(() => State.currentScene = "BeachTent");
        Assert.True(!O("Start").activeSelf && O("Continue").activeSelf);

        // Clicks during the change to Options: Videos leaves the screen on Options, and Quit is
        // requested between 0.5 s and 1 s after the click.
        Engine.QuitRequested = false;
        Engine.Click(O("Options"));
        Engine.Run(0.5f);
        Engine.Click(O("Videos"));
        Engine.Click(O("Quit"));
        Engine.Run(0.5f);
        Assert.False(Engine.QuitRequested);
        Engine.Run(0.5f);
        Assert.True(Engine.QuitRequested);
        Assert.Equal("Options", Screen());
        Engine.QuitRequested = false;

        Go("BackOptions");
        Engine.Click(O("Continue"));
        Engine.Run(0.6f);
        Assert.Equal("BeachTent", Application.loadedLevelName);
    }

    [Fact]
    public void UnlockedVideoPlaysAndReturnsToTheVideosScreen()
    {
        Open(() => State.video1Unlocked = true);
        // Registers builders for the Video1 and VideoExit scenes, so loading them creates the
        // controller and the exit handler.
        Game.Scenes["Video1"] = (null, () => Host.Node("Video").AddComponent<VideoController>());
        Game.Scenes["VideoExit"] = (null, () => Host.Node("Exit").AddComponent<VideoExit>());
        Go("Videos");
        Assert.True(O("Video1").GetComponent<Renderer>().enabled && !O("Video2").GetComponent<Renderer>().enabled);
        // Video2 is locked and hidden, so clicking it leaves the menu loaded.
        Engine.Click(O("Video2"));
        Engine.Run(0.6f);
        Assert.Equal("Menu", Application.loadedLevelName);

        Engine.Click(O("Video1"));
        Engine.Run(0.6f);
        Assert.Equal("Video1", Application.loadedLevelName);
        // Exiting a video returns to the Videos screen with the background blurred. A plain Menu
        // load starts on Home again.
        GameObject.Find("Video").GetComponent<VideoController>().Exit();
        Engine.Run(1.3f);
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal("Videos", Screen());
        Assert.Equal(1, Alpha("BgBlurred"));
        Game.Load("Menu", null, Build);
        Assert.Equal("Home", Screen());
    }
}
