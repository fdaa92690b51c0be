/*
 * Drives the cave lobby alarm through its two locks: a two-digit number lock whose right code
 * turns on a reaction lock, where the player must press the button that matches each light as it
 * blinks. Scene wires the bar, lights, buttons and digits, and Answer plays the reaction game by
 * watching the light alphas frame by frame. The tests check the progress bar, the wrong-press
 * sound, the saved digit values and that an alarm already opened stays dark.
 */
using UnityEngine;
using Xunit;
using static PuzzleKit;

public class AlarmTests : GameTest
{
    static readonly AudioClip wrong = new AudioClip("wrong", 1);
    GameObject[] digits = new GameObject[2], lights = new GameObject[3], buttons = new GameObject[3];
    GameObject reaction, bar;
    /// <summary>
    /// Kept between Answer calls, so a light still lit from the previous round is not taken for a
    /// new blink.
    /// </summary>
    readonly bool[] was = new bool[3];

    void Scene()
    {
        bar = Host.Node("Progressbar", reaction = Host.Node("AlarmReactionLock"));
        var middle = Host.Node("LightMiddle", bar).AddComponent<SpriteRenderer>();
        bar.With<AlarmReactionProgressbar>(p => p.lightMiddle = middle.gameObject);
        for (int i = 0; i < 3; i++)
            (lights[i], buttons[i]) = (Sprite<AlarmReactionLight>(l => l.index = i, reaction), Sprite<AlarmReactionButton>(b => { b.index = i; b.reaction = reaction; }, reaction));
        reaction.With<AlarmReactionLock>(r => { r.progressbar = bar; r.lightList = lights; r.buttonList = buttons; r.gameLength = 2; r.wrongSound = wrong; r.unlockMessage = new Message("alarmOff"); });
        // Digit i must show i + 1, so the right code is one click on the first digit and two on
        // the second.
        for (int i = 0; i < 2; i++) digits[i] = Sprite<AlarmNumber>(n => { n.index = i; n.correctNumber = i + 1; });
        Host.Node("AlarmNumberLock").With<AlarmNumberLock>(l => { l.numbersList = digits; l.alarmReactionLock = reaction; l.unlockMessage = new Message("codeRight"); });
    }

    /// <summary>
    /// A light counts as a blink on the frame its alpha first reaches exactly 1; wrongBy shifts the
    /// pressed button, so with wrongBy 1 light 2 is answered with button 0. The 1000-frame cap ends
    /// the loop if the lights stop blinking.
    /// </summary>
    void Answer(int blinks, int wrongBy = 0)
    {
        for (int f = 0; blinks > 0 && f < 1000; f++)
        {
            Engine.Step();
            for (int i = 0; i < 3; i++)
            {
                bool on = Alpha(lights[i]) == 1;
                if (on && !was[i]) { Engine.Click(buttons[(i + wrongBy) % 3]); blinks--; }
                was[i] = on;
            }
        }
        Engine.Run(0.2f);
    }

    [Fact]
    public void TheCodeAndAFullReactionRunOpenTheLobbyDoor()
    {
        Game.Start("CaveLobbyAlarm", null, Scene);
        Assert.False(reaction.activeSelf);
        Clicks(digits[0], 1, 0.35f); Clicks(digits[1], 2, 1.9f);
        // The bar reads 63 when the reaction lock starts and 57 after one right answer.
        Assert.True(Game.Says("codeRight") && reaction.activeSelf && Lit(bar) == 63);
        Answer(1);
        Assert.Equal(57, Lit(bar));
        Answer(2);
        Engine.Run(4.2f);
        Assert.True(Game.Says("alarmOff"));
        Engine.Run(2.5f);
        Assert.Equal("CaveLobbyDoor", Application.loadedLevelName);
        Assert.True(!Saved<bool>("door-locked-LobbyDoor") && Saved<bool>("caveAlarmOpen"));
    }

    [Fact]
    public void AWrongPressOnlyBuzzesBeforeARunAndStopsARun()
    {
        Game.Start("CaveLobbyAlarm", null, Scene);
        Clicks(digits[0], 1, 0.35f); Clicks(digits[1], 2, 1.9f);
        Answer(1, 1);
        Assert.True(Playing(wrong) && Lit(bar) == 63);
        Answer(1);
        Assert.True(!Playing(wrong) && Lit(bar) == 57);
        Answer(1, 2);
        // A wrong press after a right one buzzes and puts the bar back to 63.
        Assert.True(Playing(wrong) && Lit(bar) == 63);
        Answer(1);
        Assert.Equal(57, Lit(bar));
    }

    [Fact]
    public void DigitsWrapAndAnOpenedAlarmStaysQuiet()
    {
        Game.Start("CaveLobbyAlarm", null, Scene);
        Clicks(digits[1], 1, 0.35f);
        // The collider offset moves opposite to the sprite, so its hit area stays in place.
        Assert.True(digits[1].transform.position.y == 243 && digits[1].GetComponent<BoxCollider2D>().offset.y == -243);
        Clicks(digits[1], 12, 0.35f);
        Engine.Run(1);
        // Thirteen clicks in all save 3, so the value has wrapped around rather than reaching 13.
        Assert.Equal(3, Saved<int>("caveAlarmNumberLockButtonStateList-1"));

        State.caveAlarmOpen = true;
        Door.Unlock("LobbyDoor");
        Game.Load("CaveLobbyAlarm", null, Scene);
        // 729 is three times the 243 of one step, matching the saved value 3, and the collider is
        // off once the alarm is open.
        Assert.True(digits[1].transform.position.y == 729 && !digits[1].GetComponent<Collider2D>().enabled);
        for (int f = 0; f < 200; f++, Engine.Step()) Assert.DoesNotContain(lights, l => Alpha(l) > 0);
        Assert.Equal(0, Lit(bar));
    }
}
