/*
 * Checks MessageManager's subtitle queue and its message box. Shown reads the subtitle text only
 * while the subtitle object is active, so null means nothing is on screen. Game.Says stays true
 * while a message is queued or showing. The tests cover how long each subtitle shows, delay and
 * voice-over, Show and Clear, and OK handling for the manager's box and for a scene's own
 * MessageBox.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MessageTests : GameTest
{
    static MessageManager Mm => GameObject.Find("MessageManager").GetComponent<MessageManager>();
    static string Shown => Mm.subtitle.activeSelf ? Mm.subtitleMessage.GetComponent<Text>().text : null;

    [Fact]
    public void SubtitlesShowInTurnEachForItsLength()
    {
        Game.Start("Beach");
        const string tide = "The tide comes in and I have nowhere to go...";
        MessageManager.Add("Where is everybody?");
        MessageManager.Add(tide);
        Engine.Step();
        Assert.Equal("Where is everybody?", Shown);
        Assert.True(Game.Says(tide));
        // The first subtitle shows for between 1.9 and 2.1 s and then leaves the queue. The longer
        // one follows for between 3.8 and 4.1 s.
        Engine.Run(1.9f);
        Assert.Equal("Where is everybody?", Shown);
        Engine.Run(0.2f);
        Assert.Equal(tide, Shown);
        Assert.False(Game.Says("Where is everybody?"));
        Engine.Run(3.8f);
        Assert.Equal(tide, Shown);
        Engine.Run(0.3f);
        Assert.Null(Shown);
        Assert.False(Game.Says(tide));
    }

    [Fact]
    public void DelayVoiceOverAndDurationSetWhenAndHowLongASubtitleShows()
    {
        Game.Start("Beach");
        AudioManager.StopAll();
        var voice = new AudioClip("Voice", 3);
        MessageManager.Add(new Message("Hello?", voice), 1);
        MessageManager.Add("");
        MessageManager.Add(new Message(null));
        // The empty string and the message with null text are not queued; only "Hello?" remains.
        Assert.Equal(1, MessageManager.QueueLength());
        Engine.Step();
        Assert.True(Game.Says("Hello?"));
        // During the 1 s delay the message is queued but not shown, and the voice is not playing
        // (-1). After 1.02 s both are on, with the voice on voiceOverChannel.
        Assert.Null(Shown);
        Assert.Equal(-1, AudioManager.IsPlaying(voice));
        Engine.Run(1.02f);
        Assert.Equal("Hello?", Shown);
        Assert.Equal(AudioManager.voiceOverChannel, AudioManager.IsPlaying(voice));
        // With a 3 s voice clip, the subtitle lasts about as long as the clip: it is still there
        // 2.9 s after it starts and gone at 3.1 s.
        Engine.Run(2.9f);
        Assert.Equal("Hello?", Shown);
        Engine.Run(0.2f);
        Assert.Null(Shown);

        // The third argument sets a 1 s duration. The subtitle goes after 1 s while the voice
        // keeps playing.
        MessageManager.Add(new Message("Hmm.", voice, 1));
        Engine.Run(0.9f);
        Assert.Equal("Hmm.", Shown);
        Engine.Run(0.2f);
        Assert.Null(Shown);
        Assert.Equal(AudioManager.voiceOverChannel, AudioManager.IsPlaying(voice));
        AudioManager.StopAll();
    }

    [Fact]
    public void ShowReplacesTheQueueAndClearEmptiesIt()
    {
        Game.Start("Beach");
        MessageManager.Add("One.");
        MessageManager.Add("Two.");
        Engine.Step();
        // Show drops the queued and the showing messages and puts its own in their place.
        MessageManager.Show("Three.");
        Assert.False(Game.Says("One.") || Game.Says("Two."));
        Engine.Step();
        Assert.Equal("Three.", Shown);
        MessageManager.Add("Four.");
        // Clear removes the showing and queued messages; the next frame hides the subtitle.
        MessageManager.Clear();
        Assert.False(Game.Says("Three.") || Game.Says("Four."));
        Engine.Step();
        Assert.Null(Shown);
    }

    [Fact]
    public void MessageBoxesShowWithOrWithoutOkAndOkButtonsCloseThem()
    {
        var click = new AudioClip("Click", 1);
        MessageBox scenesBox = null;
        Game.Start("Menu", null, () => scenesBox = Host.Node("MessageBox").With<MessageBox>(b =>
        {
            b.message = Host.Label("MessageBoxText", b.gameObject).gameObject;
            b.buttonSound = new AudioClipEx { audioClip = click };
        }));
        AudioManager.StopAll();
        MessageManager mm = Mm;

        MessageManager.ShowBox("Thank you!");
        Assert.True(mm.overlay.activeSelf && mm.box.activeSelf && mm.boxMessage.activeSelf && mm.boxOkButton.activeSelf && MessageManager.boxVisible);
        Assert.Equal("Thank you!", mm.boxMessage.GetComponent<Text>().text);
        // The click sound is set only for this OK click, which closes the overlay, the box and its
        // text and plays that sound.
        mm.buttonSound.audioClip = click;
        mm.BoxOkButtonClick();
        mm.buttonSound.audioClip = null;
        Assert.False(mm.overlay.activeSelf || mm.box.activeSelf || mm.boxMessage.activeSelf || MessageManager.boxVisible);
        Assert.NotEqual(-1, AudioManager.IsPlaying(click));

        // Passing false shows the box without an OK button; HideBox closes it.
        MessageManager.ShowBox("Connecting...", false);
        Assert.True(mm.box.activeSelf && !mm.boxOkButton.activeSelf);
        MessageManager.HideBox();
        Assert.False(mm.overlay.activeSelf || mm.box.activeSelf || MessageManager.boxVisible);

        AudioManager.StopAll();
        // A scene's own MessageBox writes into its label, and its OK click deactivates it and
        // plays its own sound.
        scenesBox.SetMessage("Too dark.");
        Assert.Equal("Too dark.", scenesBox.message.GetComponent<Text>().text);
        scenesBox.OkButtonClick();
        Assert.False(scenesBox.gameObject.activeSelf);
        Assert.NotEqual(-1, AudioManager.IsPlaying(click));
    }
}
