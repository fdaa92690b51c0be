/*
 * Tests a peg-jumping safebox: nine buttons on a cross-shaped grid, a numbers object, a reset
 * button and a Door that opens the box. A jump is a click on a peg, then a click on the target.
 * Assertions read which child sprites are enabled (Down for a hole, Selected for the picked peg),
 * the numbers' height and the saved button states.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PuzzleKit;

public class SafeboxTests : GameTest
{
    /// <summary>
    /// Paired by index into grid cells: a row (0,2) to (4,2) and a column (2,0), (2,1), (2,3),
    /// (2,4). Button 2 is therefore the centre (2,2), and buttons 5 to 8 form the column.
    /// </summary>
    static readonly int[] xs = { 0, 1, 2, 3, 4, 2, 2, 2, 2 }, ys = { 2, 2, 2, 2, 2, 0, 1, 3, 4 };
    GameObject[] buttons;
    GameObject opened, numbers, reset;

    void Scene()
    {
        GameObject safebox = Host.Node("Safebox"), closed = Host.Sprite("Closed", safebox);
        (opened, numbers) = (Host.Sprite("Opened", safebox), Host.Node("Numbers", safebox));
        safebox.With<Door>(d => { d.opened = opened; d.closed = closed; d.stateName = "CottageSafebox"; });
        buttons = xs.Select(x => Host.Sprite("Button")).ToArray();
        safebox.With<Safebox>(s => { s.buttonList = buttons; s.numbers = numbers; s.unlockMessage = new Message("safeOpen"); });
        for (int i = 0; i < 9; i++)
        {
            GameObject b = buttons[i], down = Host.Sprite("Down", b), selected = Host.Sprite("Selected", b);
            var pos = new Vector2(xs[i], ys[i]);
            b.With<SafeboxButton>(s => { s.pos = pos; s.downButton = down; s.selectedButton = selected; });
        }
        reset = Host.Sprite("Reset");
        GameObject up = Host.Sprite("Up", reset), pressed = Host.Sprite("Pressed", reset);
        reset.With<SafeboxResetButton>(r => { r.upButton = up; r.downButton = pressed; });
    }

    /// <summary>
    /// Clicks the source and then the target, then runs 0.2 s so the jump settles before the next
    /// step.
    /// </summary>
    void Jump(int from, int to) { Engine.Click(buttons[from]); Engine.Click(buttons[to]); Engine.Run(0.2f); }

    /// <summary>
    /// Takes the first renderer under root, root included, whose object has the given name and
    /// reports whether it is enabled.
    /// </summary>
    static bool Shown(GameObject root, string sprite) => root.GetComponentsInChildren<Renderer>().First(r => r.gameObject.name == sprite).enabled;

    bool Empty(int i) => Shown(buttons[i], "Down");

    bool Picked(int i) => Shown(buttons[i], "Selected");

    [Fact]
    public void JumpingDownToFivePegsOpensTheSafebox()
    {
        Game.Start("CottageSafebox", null, Scene);
        // The numbers start at y 600 and drop 200 per jump: 400, 200, then 0 on the third jump,
        // which opens the box.
        Assert.Equal(600, numbers.transform.position.y);
        // The centre starts empty. Jump(0, 2) crosses button 1 into the centre, emptying 0 and 1.
        // Jump(3, 1) crosses the centre back into 1, emptying 3 and the centre.
        Jump(0, 2); Jump(3, 1);
        Assert.True(numbers.transform.position.y == 200 && Empty(3) && !Empty(1) && !opened.activeSelf);
        // Jump(5, 2) runs down the column over (2,1) into the empty centre. That leaves five of
        // the eight starting pegs.
        Jump(5, 2);
        Engine.Run(1.2f);
        Assert.True(Game.Says("safeOpen"));
        Engine.Run(1.5f);
        Assert.True(opened.activeSelf && !Saved<bool>("door-locked-CottageSafebox"));
        // Once the box is open, the centre's saved state is STATE_UNLOCKED.
        Assert.Equal(SafeboxButton.STATE_UNLOCKED, Saved<int>("cottageSafeboxButtonStateList-2-2"));

        Game.Load("CottageSafebox", null, Scene);
        Engine.Run(1.1f);
        // Reloading an opened box shows every button as a hole and the door open.
        Assert.True(Enumerable.Range(0, 9).All(Empty) && opened.activeSelf);
    }

    [Fact]
    public void PegsJumpOnlyInALineOverAPegAndResetRestoresTheBoard()
    {
        Game.Start("CottageSafebox", null, Scene);
        // A quick click selects a peg, and a second click deselects it.
        Clicks(buttons[1], 1, 0.02f);
        Assert.True(Picked(1));
        Clicks(buttons[1], 1, 0.02f);
        Assert.False(Picked(1));

        // Only the first jump is legal. Jump(2, 0) would cross the empty button 1, Jump(6, 1) is
        // not in a line and Jump(2, 1) targets a neighbour, so exactly two holes remain.
        Jump(0, 2); Jump(2, 0); Jump(6, 1); Jump(2, 1);
        Assert.Equal(2, Enumerable.Range(0, 9).Count(Empty));
        Engine.Click(buttons[7]);
        Game.Load("CottageSafebox", null, Scene);
        // The holes and the selection on button 7 survive the reload. Picking button 8 then moves
        // the single selection.
        Assert.True(Empty(0) && Empty(1) && Picked(7) && !Picked(2));
        Clicks(buttons[8], 1, 0.02f);
        Assert.True(Picked(8) && !Picked(7));

        Engine.MouseDown(reset);
        Assert.True(Shown(reset, "Pressed") && !Shown(reset, "Up"));
        // The full click plus 1.1 s restores the start board: the centre is a hole, 0 and 1 hold
        // pegs, nothing is selected and the selected x reads -1.
        Clicks(reset, 1, 1.1f);
        Assert.True(Shown(reset, "Up") && Empty(2) && !Empty(0) && !Empty(1) && !Picked(8) && State.cottageSafeboxSelectedButtonPos.x == -1);
        Assert.Equal(SafeboxButton.STATE_UNSELECTED, Saved<int>("cottageSafeboxButtonStateList-0-2"));
    }
}
