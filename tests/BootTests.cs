/*
 * Checks what loading a scene builds and shows: the shared managers and HUD objects are made once
 * and survive later loads, the HUD buttons sit at fixed offsets from the screen corners, and each
 * button's renderer and collider follow the scene's GameManager flags and the saved map state. The
 * third test covers the frame counter made only in development builds, the cloud config kept
 * across loads, and channel mutes that follow the sound and music settings. Shown reads whether an
 * object's renderer is enabled.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    static bool Shown(string name) { return GameObject.Find(name).GetComponent<Renderer>().enabled; }

    [Fact]
    public void BootMakesTheSharedObjectsOnceAndPlacesTheHud()
    {
        Game.Start("BeachOverview", m => m.goBackScene = "previous");
        GameObject inventoryButton = GameObject.Find("InventoryButton");
        Game.Load("BeachSea", m => m.goBackScene = "previous");

        foreach (string name in new[] { "EventManager", "AudioManager", "MessageManager", "InventoryManager", "InventoryButton", "Map", "MapButton", "GoBackButton", "MenuButton", "ScreenFader" })
            Assert.NotNull(GameObject.Find(name));
        Assert.Same(inventoryButton, GameObject.Find("InventoryButton"));
        // The corners are at x ±1024 and y ±768; the inventory button is 280 right and 140 up from
        // the bottom-left corner, and every button sits at z 1.
        Assert.Equal(new Vector3(-1024 + 280, -768 + 140, 1), inventoryButton.transform.position);
        Assert.Equal(new Vector3(1024 - 300, -768 + 140, 1), GameObject.Find("MapButton").transform.position);
        Assert.Equal(new Vector3(-1024 + 120, 768 - 120, 1), GameObject.Find("GoBackButton").transform.position);
        Assert.Equal(new Vector3(1024 - 120, 768 - 120, 1), GameObject.Find("MenuButton").transform.position);
        Assert.True(inventoryButton.GetComponent<Renderer>().enabled);
        // Hidden here; the next test shows it after setting State.hasMap.
        Assert.False(GameObject.Find("MapButton").GetComponent<Renderer>().enabled);
        // "previous" resolves to the scene loaded before, so the button leads back to
        // BeachOverview.
        Assert.Equal("BeachOverview", GameObject.Find("GoBackButton").GetComponent<GoBackButton>().goBackScene);
        Assert.True(GameObject.Find("GoBackButton").GetComponent<Collider2D>().enabled);
    }

    [Fact]
    public void HudFollowsTheSceneFlagsAndTheMap()
    {
        Game.Start("BeachOverview", m => { m.showHUD = false; m.goBackScene = "BeachTent"; });
        foreach (string name in new[] { "InventoryButton", "MapButton", "GoBackButton", "MenuButton" })
            Assert.False(Shown(name));

        State.hasMap = true;
        Game.Load("BeachSea", m => { m.goBackScene = "BeachOverview"; m.showInventoryButton = false; });
        Assert.False(Shown("InventoryButton"));
        // A hidden inventory button cannot be clicked either, because its collider is off.
        Assert.False(GameObject.Find("InventoryButton").GetComponent<Collider2D>().enabled);
        Assert.True(Shown("MapButton") && Shown("GoBackButton") && Shown("MenuButton"));

        Game.Load("BeachTent", m => { m.showMapButton = false; m.showMenuButton = false; });
        Assert.True(Shown("InventoryButton"));
        Assert.False(Shown("MapButton") || Shown("GoBackButton") || Shown("MenuButton"));
        Assert.False(GameObject.Find("GoBackButton").GetComponent<Collider2D>().enabled);
        // Without a goBackScene, the go-back button is hidden, cannot be clicked and holds an
        // empty scene name.
        Assert.Equal("", GameObject.Find("GoBackButton").GetComponent<GoBackButton>().goBackScene);
    }

    [Fact]
    public void FpsCounterOnlyInDevelopmentBuildsAndMutesFollowTheSettings()
    {
        GameObject fps = Engine.Prefab("FPS"), cloud = Engine.Prefab("Cloud");
        System.Action<GameManager> prefabs = m => { m.fpsPrefab = fps; m.cloudConfigPrefab = cloud; };
        Game.Start("BeachOverview", prefabs);
        // A normal build makes no counter, while the cloud config exists from the first load.
        Assert.Null(GameObject.Find("FPS(Clone)"));
        GameObject config = GameObject.Find("CloudConfig");
        Assert.NotNull(config);

        // Both settings carry into the next load, where they take effect.
        GameManager.build = "development";
        State.soundOn = false;
        Game.Load("BeachSea", prefabs);
        GameObject counter = GameObject.Find("FPS(Clone)");
        Assert.NotNull(counter);
        // The cloud config made at start is still the same object after the second load.
        Assert.Same(config, GameObject.Find("CloudConfig"));
        AudioSource[] channels = GameObject.Find("AudioManager").GetComponents<AudioSource>();
        Assert.True(channels[AudioManager.channelSoundStart].mute && channels[AudioManager.voiceOverChannel].mute);
        Assert.False(channels[AudioManager.channelAmbientEnd].mute);

        State.soundOn = true;
        State.musicOn = false;
        Game.Load("BeachTent", prefabs);
        // The counter is made once and kept across loads.
        Assert.Same(counter, GameObject.Find("FPS(Clone)"));
        Assert.False(channels[AudioManager.channelSoundStart].mute || channels[AudioManager.hudChannel].mute);
        // Music off mutes only the ambient channels; the sound channels stay audible.
        Assert.True(channels[AudioManager.channelAmbientStart].mute && channels[AudioManager.channelAmbientEnd].mute);
    }
}
