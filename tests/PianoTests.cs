/*
 * Checks the piano: a key shows its sprite only while held and plays the shared note. Pressing all
 * three keys within a short time says inTune once, and a later press after a long pause does not
 * repeat it.
 */
using UnityEngine;
using Xunit;
using static PuzzleKit;

public class PianoTests : GameTest
{
    static readonly AudioClip note = new AudioClip("note", 1);
    GameObject[] keys = new GameObject[3];

    void Scene()
    {
        for (int i = 0; i < 3; i++) keys[i] = Sprite<PianoButton>(b => b.sound = note);
        Host.Node("Piano").With<Piano>(p => { p.pianoButtonList = keys; p.inTuneMessage = new Message("inTune"); });
    }

    [Fact]
    public void PressingEveryKeySaysThePianoIsInTuneOnce()
    {
        Game.Start("CottagePiano", null, Scene);
        Assert.False(On(keys[0]));
        Engine.MouseDown(keys[2]);
        Assert.True(On(keys[2]) && Playing(note));
        Engine.MouseUp(keys[2]);
        Assert.False(On(keys[2]));
        // Key 2 was pressed already. Two presses of key 0 with 0.5 s gaps, then key 1 after 0.02
        // s, complete the set. Pressing key 1 again after a 4 s wait must not say it again.
        Clicks(keys[0], 2, 0.5f);
        Assert.False(Game.Says("inTune"));
        Clicks(keys[1], 1, 0.02f);
        Assert.True(Game.Says("inTune"));
        Clicks(keys[1], 1, 4);
        Assert.False(Game.Says("inTune"));
    }
}
