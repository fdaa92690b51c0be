/*
 * Covers picking items up in scenes. Each test builds its scene with a static builder (Beach,
 * Volvo or Sink), acts on it, then reloads the same level with the same builder to prove the
 * change persisted. Unqualified helpers such as At, Has, Use and Shown come from the static
 * ItemPlay import or the GameTest base.
 */
using UnityEngine;
using Xunit;
using static ItemPlay;

public class PickupTests : GameTest
{
    /// <summary>
    /// These fields are static because the builders are static and rerun on every Game.Load, so
    /// they always hold the objects from the latest build.
    /// </summary>
    static GameObject anchor, highlight, can, bubble, cork, tube, spot;

    static void Beach()
    {
        // The anchor is placed at (400, 300), and the test checks that its Anchor(Clone) copy
        // appears at that same position.
        At(anchor = Host.Sprite("Anchor"), 400, 300).AddComponent<GameItem>();
        (highlight = Host.Node("AnchorHighlight")).AddComponent<AnchorHighlight>();
    }

    [Fact]
    public void ClickingASceneItemTakesItAndItStaysGoneOnTheNextVisit()
    {
        Game.Start("BeachSea", null, Beach);
        Engine.Click(anchor);
        Assert.True(!anchor.activeSelf && highlight.activeSelf && Has("Anchor"));
        Assert.True(ES2.Load<bool>("save.dat?tag=pickup-Anchor"));
        Assert.Equal(new Vector3(400, 300), Find("Anchor(Clone)").transform.position);
        // After 2.5 s the test leaves for BeachOverview and comes back. The anchor and its
        // highlight must both stay inactive.
        Engine.Run(2.5f);
        Game.Load("BeachOverview");
        Game.Load("BeachSea", null, Beach);
        Assert.False(anchor.activeSelf || highlight.activeSelf);
    }

    static void Volvo()
    {
        bubble = Host.Sprite("Bubble");
        At(can = Host.Sprite("VolvoGasCan"), -600, 500).With<VolvoGasCan>(c => { c.bubble = bubble; c.fillingSound = new AudioClip("filling", 1); });
        var path = Host.Node("Path").AddComponent<iTweenPath>();
        path.pathName = "BubblePath";
        // The bubble path runs from y 0 to y 100, so 0.3 s into filling the bubble must be
        // strictly between them (1 to 99).
        path.nodes.AddRange(new[] { new Vector3(0, 0), new Vector3(0, 100) });
        cork = At(Host.Sprite("GasCork"), 300, 600);
    }

    [Fact]
    public void TheGasCanFillsAtTheVolvoAndIsPickedUpFull()
    {
        Game.Start("FishingHarbourVolvo", null, Volvo);
        AudioSource channel = Find("AudioManager").GetComponents<AudioSource>()[AudioManager.channelSound3];
        Assert.False(Shown(can));
        Game.Hold("GasCanTube");
        // Using the held tube on the cork sets both the filled and filling flags at once, shows
        // the can and bubble, takes the tube out of the inventory and loops the filling clip on
        // channel 3.
        Use("GasCanTube", cork, "fillMessage");
        Assert.True(State.gasCanFilled && State.gasCanFilling && !Has("GasCanTube"));
        Assert.True(Shown(can) && Shown(bubble) && channel.isPlaying && channel.loop && channel.clip.name == "filling");
        Engine.Run(0.3f);
        Assert.InRange(bubble.transform.position.y, 1, 99);
        // Seven more seconds end the fill: the filling flag clears, the looped sound stops and the
        // bubble hides. The full can stays shown so it can be picked up.
        Engine.Run(7);
        Assert.False(State.gasCanFilling || channel.isPlaying || Shown(bubble));
        Assert.True(Shown(can));

        Engine.Click(can);
        // A single Step after the click is enough for the tube to return and for the can to hide
        // and lose its collider.
        Engine.Step();
        Assert.True(Has("GasCanTube") && !Shown(can) && !can.GetComponent<Collider2D>().enabled);
        Engine.Run(2.5f);
        Game.Load("FishingHarbourVolvo", null, Volvo);
        Engine.Step();
        Assert.False(Shown(can));
        // With the can already full, using the tube on the cork again leaves the tube in the
        // inventory.
        Use("GasCanTube", cork, "alreadyFullMessage");
        Assert.True(Has("GasCanTube"));
    }

    static void Sink()
    {
        At(tube = Host.Sprite("Tube"), 0, 600).AddComponent<GameItem>();
        // The tube and the stuck-tube spot share the position (0, 600). A click on the spot
        // without the knife only says the stuck text.
        At(spot = Host.Sprite("SinkTube"), 0, 600).AddComponent<SinkTube>().stuckedMessage = "stuck";
    }

    [Fact]
    public void TheStuckTubeInTheSinkIsTakenOnlyWithTheKnife()
    {
        Game.Start("FishingHarbourBouthouseSink", null, Sink);
        Engine.Click(spot);
        Assert.True(Says("stuck") && tube.activeSelf && !Has("Tube"));
        Game.Hold("Knife");
        // Using the knife on the spot takes the tube and keeps the knife. After the reload the
        // tube stays gone.
        Use("Knife", spot);
        Assert.True(!tube.activeSelf && Has("Tube") && Has("Knife"));
        Engine.Run(2.5f);
        Game.Load("FishingHarbourBouthouseSink", null, Sink);
        Assert.False(tube.activeSelf);
    }
}
