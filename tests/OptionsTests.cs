/*
 * Tests the Options screen built by MenuScene. Toggling sound or music mutes a range of
 * AudioManager channels. Reset wipes the saved scene and inventory but keeps the sound and music
 * settings and unlocked videos. Restore purchase appears only when GameManager.inAppPurchase is
 * set, and a failed restore is reported in the message box.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static MenuScene;

public class OptionsTests : GameTest
{
    static bool Shows(string type) => O(type + "On").GetComponent<Renderer>().enabled && !O(type + "Off").GetComponent<Renderer>().enabled;
    /// <summary>
    /// Checks channels from index from through to, inclusive: Muted(0, 2) covers channels 0, 1 and
    /// 2.
    /// </summary>
    static bool Muted(int from, int to) => Channels().Skip(from).Take(to - from + 1).All(s => s.mute);

    [Fact]
    public void SoundAndMusicToggleAndResetKeepsTheSettings()
    {
        Open(() => { State.currentScene = "BeachTent"; State.video1Unlocked = true; InventoryManager.Add("Knife", false); });
        Go("Options");
        Assert.False(O("restorePurchase").activeSelf);
        // Without in-app purchase, reset sits at x 0 on the centred background. With it, the side
        // background is used and reset moves off centre.
        Assert.True(!O("resetBg").activeSelf && O("resetBgCentre").activeSelf);
        Assert.Equal(0, X("reset"));

        Engine.Click(O("sound"));
        Assert.False(State.soundOn || Shows("sound"));
        Assert.True(Muted(AudioManager.channelSoundStart, AudioManager.voiceOverChannel));
        Engine.Click(O("music"));
        Assert.False(State.musicOn || Shows("music"));
        Assert.True(Muted(0, AudioManager.channelAmbientEnd));

        Engine.Click(O("reset"));
        Engine.Run(1.4f);
        Assert.False(State.currentScene != "" || InventoryManager.Has("Knife") || State.soundOn || State.musicOn);
        Assert.True(State.video1Unlocked);
        Assert.Equal("Home", Screen());
        Assert.True(O("Start").activeSelf && !O("Continue").activeSelf);
        Assert.Equal(0, X("Start"));
    }

    [Fact]
    public void RestorePurchaseOnlyWithInAppPurchaseAndTheRefusalIsShown()
    {
        Open(null, m => GameManager.inAppPurchase = true);
        Go("Options");
        GameObject restore = O("restorePurchase");
        Assert.True(O("resetBg").activeSelf && !O("resetBgCentre").activeSelf);
        Assert.NotEqual(0, X("reset"));

        Engine.Click(restore);
        Assert.Equal("Restoring... Please wait...", Box());
        Engine.Step();
        // While restoring, the button's red drops to 0.5. It returns to 1 when the restore fails
        // about 0.3 s later.
        Assert.Equal(0.5f, restore.GetComponent<SpriteRenderer>().color.r);
        Engine.Run(0.3f);
        Assert.Equal("Restoring purchase failed. [OK]", Box());
        Assert.Equal(1f, restore.GetComponent<SpriteRenderer>().color.r);
        Assert.False(State.purchased);
        // After OK clears the box, a second attempt fails the same way.
        GameObject.Find("MessageManager").GetComponent<MessageManager>().BoxOkButtonClick();
        Assert.Null(Box());
        Engine.Click(restore);
        Engine.Run(0.3f);
        Assert.Equal("Restoring purchase failed. [OK]", Box());
    }
}
