/*
 * Tests level changes from GotoScene hotspots, map locations, video scenes and the OBB download
 * scene. Timing is checked against the ScreenFader's alpha and Application.loadedLevelName. Path
 * builds a GotoScene hotspot at x 700 with an optional delay, and each test builds its own objects
 * in the builder passed to Game.Start or Game.Load.
 */
using UnityEngine;
using Xunit;

public class SceneChangeTests : GameTest
{
    /// <summary>
    /// Alpha of the ScreenFader material: 0 when the screen is clear, and above 0 while a fade is
    /// under way.
    /// </summary>
    static float Fade() { return GameObject.Find("ScreenFader").GetComponent<Renderer>().material.color.a; }

    static string Level => Application.loadedLevelName;

    static GameObject Path(string scene, float delay = 0)
    {
        GameObject path = Host.Sprite("Path");
        path.transform.position = new Vector3(700, 0, 0);
        return path.With<GotoScene>(g => { g.gotoScene = scene; g.goToSceneDelay = delay; }).gameObject;
    }

    [Fact]
    public void HotspotClosesTheInventoryFadesAndLoadsTheSavedScene()
    {
        GameObject path = null;
        Game.Start("BeachOverview", null, () => path = Path("BeachSea"));
        Game.Hold("Knife");
        GameObject window = GameObject.Find("InventoryWindow");
        // While an item is held, the inventory window sits on screen at y 50.
        Assert.Equal(50, window.transform.position.y, 1);

        Engine.Click(path);
        // The menu click right after the hotspot click does not win: the level becomes BeachSea
        // and is still BeachSea 1.1 s later.
        Engine.Click(GameObject.Find("MenuButton"));
        // At 0.26 s the window is off screen and the fade is about half way. By 0.52 s the new
        // level is loaded and currentScene is set.
        Engine.Run(0.26f);
        Assert.True(window.transform.position.y < -1000);
        Assert.InRange(Fade(), 0.4f, 0.6f);
        Engine.Run(0.26f);
        Assert.Equal("BeachSea", Level);
        Assert.Equal("BeachSea", State.currentScene);
        Engine.Run(1.1f);
        Assert.Equal("BeachSea", Level);
        // By now the fader is clear again and currentScene has been saved.
        Assert.Equal(0, Fade(), 2);
        Assert.Equal("BeachSea", ES2.Load<string>("save.dat?tag=currentScene"));
    }

    [Fact]
    public void ExitEventsFireAndAHeldExitIsWaitedFor()
    {
        GameObject path = null, paper = null;
        Game.Start("BeachOverview", null, () =>
        {
            paper = Host.Sprite("CodePaper");
            paper.transform.position = new Vector3(-700, 0, 0);
            paper.AddComponent<GameItem>();
            path = Path("BeachSea", 0.6f);
        });
        Engine.Click(paper);
        Engine.Click(GameObject.Find("InventoryButton"));
        Engine.Run(0.4f);
        Engine.Click(InventoryManager.FindInventoryItem("CodePaper"));
        Engine.Step();
        Assert.NotNull(GameObject.Find("CodePaperLarge(Clone)"));

        Engine.Click(path);
        // The exit waits for the large code paper. By 0.62 s the paper is gone, at 1.62 s the fade
        // has not begun, by 2.02 s it has, and the level switches between 2.02 and 2.52 s.
        Engine.Run(0.62f);
        Assert.Null(GameObject.Find("CodePaperLarge(Clone)"));
        Engine.Run(1f);
        Assert.Equal(0, Fade());
        Engine.Run(0.4f);
        Assert.True(Fade() > 0);
        Assert.Equal("BeachOverview", Level);
        Engine.Run(0.5f);
        Assert.Equal("BeachSea", Level);
    }

    [Fact]
    public void MapTripClosesTheMapMenuIsNotSavedAndAnExpiredBuildStops()
    {
        Game.Start("BeachOverview");
        State.hasMap = true;
        GameObject spot = null;
        Game.Load("BeachSea", null, () => spot = Host.Sprite("Lighthouse").With<MapLocation>(l => l.gotoScene = "BeachTent").gameObject);
        GameObject map = GameObject.Find("Map");
        Engine.Click(GameObject.Find("MapButton"));
        Engine.Run(0.4f);
        Assert.Equal(50, map.transform.position.y, 1);
        Engine.Click(spot);
        // One step after a location is chosen, the map has left the screen.
        Engine.Step();
        Assert.True(map.transform.position.y < -1000);
        Engine.Run(0.6f);
        Assert.Equal("BeachTent", State.currentScene);

        Engine.Click(GameObject.Find("MenuButton"));
        Engine.Run(0.6f);
        Assert.Equal("Menu", Level);
        // Going to the Menu leaves currentScene at BeachTent, so the menu is not recorded as a
        // scene to return to.
        Assert.Equal("BeachTent", State.currentScene);

        // With build set to development, the GotoScene trip lands on BuildExpired instead of its
        // target.
        GameManager.build = "development";
        GameObject path = null;
        Game.Load("BeachSea", null, () => path = Path("BeachTent"));
        Engine.Click(path);
        Engine.Run(0.6f);
        Assert.Equal("BuildExpired", Level);
    }

    [Fact]
    public void VideoScenesLeadOnToTheirExitScene()
    {
        var wind = new AudioClipEx { audioClip = new AudioClip("Wind", 60), loop = true };
        GameObject well = null, entry = null;
        // The looping wind ambience plays on the overview, and clicking the well must stop it as
        // Video2 loads.
        Game.Start("CottageOverview", m => m.ambientAudioClipList = new[] { wind }, () => well = Host.Sprite("Well").With<CottageOverviewWell>().gameObject);
        Game.Scenes["Video2"] = (null, () => Host.Node("Video").With<VideoMobile>(v => v.videoClip = "video2.mp4"));
        Game.Scenes["VideoExit"] = (null, () => Host.Node("Exit").With<VideoExit>());
        Engine.Run(1.2f);
        AudioSource ambient = GameObject.Find("AudioManager").GetComponents<AudioSource>()[0];
        Assert.True(ambient.isPlaying);

        Engine.Click(well);
        Engine.Run(0.54f);
        Assert.Equal("Video2", Level);
        Assert.False(ambient.isPlaying);
        // The only error logged is the unsupported full-screen movie. Clearing it lets the rest of
        // the test start clean while the chain moves on to VideoExit, where currentScene is blank,
        // and then to CottageWell.
        Assert.Equal(new[] { "PlayFullScreenMovie not supported." }, Engine.Errors);
        Engine.Errors.Clear();
        Engine.Run(0.52f);
        Assert.Equal("VideoExit", Level);
        Assert.Equal("", State.currentScene);
        Engine.Run(0.52f);
        Assert.Equal("CottageWell", Level);

        Game.Load("FishingHarbour", null, () => entry = Host.Sprite("Entry").With<DoorEntry>().gameObject);
        VideoController video = null;
        // Video4 is registered before the entry click. Calling Exit on its VideoController leads
        // to GameOver and unlocks video 4.
        Game.Scenes["Video4"] = (null, () => video = Host.Node("Video").With<VideoController>());
        Engine.Click(entry);
        Engine.Run(0.54f);
        video.Exit();
        Engine.Run(1.1f);
        Assert.Equal("GameOver", Level);
        Assert.True(State.video4Unlocked);

        AmtHookOnStopGotoScene hook = null;
        Game.Load("Intro", null, () => hook = Host.Node("Movie").With<AmtHookOnStopGotoScene>(h => h.sceneName = "BeachTent"));
        // The stop hook, sent as a message, moves the movie scene to sceneName within 0.52 s.
        hook.gameObject.SendMessage("DoStopMovieHook");
        Engine.Run(0.52f);
        Assert.Equal("BeachTent", Level);
    }

    [Fact]
    public void DownloadObbLoadsTheNextSceneUnlessTheObbIsThere()
    {
        GameObject[] texts = null;
        System.Action scene = () =>
        {
            texts = new[] { Host.Node("Download"), Host.Node("Button"), Host.Node("Error"), Host.Node("Loading") };
            Host.Node("OBB").With<DownloadOBB>(d => { d.downloadText = texts[0]; d.downloadButton = texts[1]; d.errorText = texts[2]; d.loadingText = texts[3]; });
        };
        Game.Start("DownloadOBB", null, scene);
        // Without the OBB flag, the download scene hands over to Menu at once.
        Assert.Equal("Menu", Level);

        GameManager.obb = true;
        try
        {
            Game.Load("DownloadOBB", null, scene);
            Assert.Equal("DownloadOBB", Level);
            // With the flag set, the level stays DownloadOBB and all four texts stay inactive.
            Assert.All(texts, t => Assert.False(t.activeSelf));
        }
        finally { GameManager.obb = false; }
    }
}
