/*
 * Plays the fishing harbour box puzzle: two slots that must end with 2 and 1 pieces, where
 * clicking a slot drops a piece in and clicking a piece takes it out. Scene wires both slots to a
 * shared piece prefab and to the top and bottom holes. The tests check the counts kept in State
 * and saved, the rolling sound, the unlock message and the move to the harbour door scene.
 */
using UnityEngine;
using Xunit;
using static PuzzleKit;

public class BoxSlotTests : GameTest
{
    static readonly GameObject piece = Engine.Prefab("Piece");
    static readonly AudioClip rolling = new AudioClip("rolling", 1);
    GameObject[] slots = new GameObject[2];
    GameObject topPiece;

    /// <summary>
    /// Both tests share the prefab, so its collider and piece component are added once for the
    /// class.
    /// </summary>
    static BoxSlotTests() { piece.AddComponent<BoxCollider2D>(); piece.AddComponent<BoxSlotPiece>(); }

    void Scene()
    {
        GameObject box = Host.Node("Box"), opened = Host.Sprite("Opened", box), closed = Host.Sprite("Closed", box);
        box.With<Door>(d => { d.opened = opened; d.closed = closed; d.stateName = "FishingHarbourBox"; });
        GameObject top = Host.Node("Top"), bottom = Host.Node("Bottom"), bottomPiece = Host.Sprite("BottomPiece", bottom), parent = Host.Node("Slots");
        topPiece = Host.Sprite("TopPiece", top);
        top.With<BoxTopHole>(h => h.piece = topPiece);
        bottom.With<BoxBottomHole>(h => h.piece = bottomPiece);
        for (int i = 0; i < 2; i++)
            slots[i] = Sprite<BoxSlot>(s =>
            {
                // Slot 0 needs 2 pieces and slot 1 needs 1.
                s.index = i; s.correctValue = 2 - i; s.slotPiecePrefab = piece; s.boxTopHole = top; s.boxBottomHole = bottom;
                s.rollingSound = rolling; s.unlockMessage = new Message("boxOpen"); s.unlockedMessage = new Message("alreadyOpen");
            }, parent);
    }

    static BoxSlotPiece[] Pieces(GameObject slot) => slot.GetComponentsInChildren<BoxSlotPiece>();

    /// <summary>
    /// One frame is stepped after the click, before the caller counts the pieces.
    /// </summary>
    static void TakeOne(GameObject slot) { Engine.Click(Pieces(slot)[0].gameObject); Engine.Step(); }

    [Fact]
    public void RightCountsInEverySlotUnlockTheHarbourDoor()
    {
        Game.Start("FishingHarbourBox", null, Scene);
        Clicks(slots[0], 3, 0.9f);
        TakeOne(slots[0]);
        Assert.True(Pieces(slots[0]).Length == 2 && On(topPiece));
        Clicks(slots[1], 1, 0.4f);
        // The lock does not open until half a second later.
        Assert.False(Game.Says("boxOpen"));
        Engine.Run(0.5f);
        Assert.True(Game.Says("boxOpen") && !Saved<bool>("door-locked-FishingHarbourDoor"));
        Engine.Run(2.6f);
        Assert.Equal("FishingHarbourDoor", Application.loadedLevelName);
        // The slot counts 2 and 1 are saved with the solved puzzle.
        Assert.True(!Saved<bool>("door-opened-FishingHarbourBox") && Saved<int>("fishingHarbourBoxSlotPieceList-0") == 2 && Saved<int>("fishingHarbourBoxSlotPieceList-1") == 1);

        Game.Load("FishingHarbourBox", null, Scene);
        Engine.Click(slots[1]);
        TakeOne(slots[0]);
        // Once the box is open, clicks only show alreadyOpen and leave both counts as they were.
        Assert.True(Game.Says("alreadyOpen") && Pieces(slots[0]).Length == 2 && Pieces(slots[1]).Length == 1);
    }

    [Fact]
    public void APieceCountsOnceItLandsAndASlotTakesEightAtMost()
    {
        Game.Start("FishingHarbourBox", null, Scene);
        Clicks(slots[0], 2, 0.2f);
        TakeOne(slots[0]);
        Assert.True(Playing(rolling));
        Engine.Run(0.5f);
        // After half a second the taken piece is gone, the rolling sound has stopped, and State
        // holds the count of 1.
        Assert.True(Pieces(slots[0]).Length == 1 && !Playing(rolling) && State.fishingHarbourBoxSlotPieceList[0] == 1);
        Clicks(slots[1], 9, 0.9f);
        // Nine clicks leave eight pieces, so the ninth is refused.
        Assert.True(Pieces(slots[1]).Length == 8 && State.fishingHarbourBoxSlotPieceList[1] == 8 && !Playing(rolling));
    }
}
