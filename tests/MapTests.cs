/*
 * Covers the island map: winning it through the beach map puzzle, opening and closing the sheet
 * from the map button, travelling by clicking a location, and the cottage marker that appears once
 * spotted. Start extends the GameManager's map prefab, once, with three locations and one
 * Beach-to-Harbour path. The current location is read back from the ES2 tag "map-location".
 */
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    /// <summary>
    /// Set after the first Start, so the prefab is extended only once for all tests.
    /// </summary>
    static bool built;
    static GameObject Sheet => GameObject.Find("Map");
    static Map M => Sheet.GetComponent<Map>();
    static bool Shown(GameObject go) => go.GetComponent<Renderer>().enabled;
    static bool Shown(string name) => Shown(GameObject.Find(name));
    static string Location => ES2.Load<string>("save.dat?tag=map-location");

    // The game's map prefab holds the locations and paths; the shared map is made again from it.
    static void Start(string scene)
    {
        Game.Start(scene);
        if (built) return;
        built = true;
        GameObject prefab = GameObject.Find("GameManager").GetComponent<GameManager>().mapPrefab;
        foreach (var (name, to) in new[] { ("Beach", "BeachOverview"), ("Harbour", "FishingHarbour"), ("Cave", "CaveOverview") })
            Host.Sprite(name, prefab).With<MapLocation>(l => l.gotoScene = to);
        Host.Node("Path", prefab).With<iTweenPath>(p => { p.pathName = "Beach-Harbour"; p.nodes.AddRange(new[] { new Vector3(-300, 0, 0), new Vector3(300, 0, 0) }); });
        // Unity's Destroy takes effect at the end of the frame, so a step is needed before "Map"
        // is looked up again.
        Object.Destroy(Sheet);
        Engine.Step();
    }

    /// <summary>
    /// Clicks, then waits 0.4 s by default, the time the sheet is given to slide.
    /// </summary>
    static void Click(GameObject go, float wait = 0.4f) { Engine.Click(go); Engine.Run(wait); }
    static void Open() => Click(GameObject.Find("MapButton"));

    [Fact]
    public void TheBeachMapPuzzleWinsTheMapWhichTakesThePlayerAlongAPath()
    {
        Start("BeachOverview");
        GameObject map = null, puzzle = null, overlay = null;
        Game.Load("Beach", null, () =>
        {
            puzzle = Host.Sprite("BeachMapPuzzle");
            GameObject up = Host.Sprite("Up", puzzle), open = Host.Sprite("Open", puzzle);
            // up and down point at the same sprite. The four press-and-release cycles below solve
            // the puzzle.
            puzzle.With<BeachMapPuzzle>(p => { p.up = up; p.down = up; p.open = open; p.unlockMessage = new Message("unlocked"); });
            map = Host.Sprite("BeachMap").With<BeachMap>(b => { b.mapPuzzle = puzzle; b.mapPuzzlePickupMessage = new Message("pickup"); }).gameObject;
            overlay = Host.Sprite("Overlay", puzzle).With<BeachMapPuzzleOverlay>(o => { o.beachMap = map; o.beachMapPuzzle = puzzle; }).gameObject;
        });
        Assert.False(Shown("MapButton"));
        Engine.Click(map);
        Assert.True(puzzle.activeSelf && !map.activeSelf && Game.Says("pickup"));
        Engine.Click(overlay);
        Assert.True(map.activeSelf && !puzzle.activeSelf);
        Engine.Click(map);
        for (int i = 0; i < 4; i++)
        {
            Assert.False(State.hasMap);
            Engine.MouseDown(puzzle);
            Engine.Run(0.1f);
            Engine.MouseUp(puzzle);
            // hasMap stays false through every cycle. The fourth cycle waits 2.1 s, after which
            // the unlock message shows. The map, the button and its tooltip arrive 1.5 s later.
            Engine.Run(i < 3 ? 1 : 2.1f);
        }
        Assert.True(Game.Says("unlocked"));
        Engine.Run(1.5f);
        Assert.True(State.hasMap && Shown("MapButton") && Shown("MapButtonTooltip") && !puzzle.activeSelf);

        Open();
        // Opening brings the sheet to y 50 and shows the island message. The cottage marker stays
        // off until the cottage is spotted. Clicking the sheet sends it to -1668.
        Assert.Equal(50, Sheet.transform.position.y, 1);
        Assert.True(Game.Says("This is the map of the island.") && !Shown("MapButtonTooltip") && !M.cottage.activeSelf);
        Click(Sheet);
        Assert.Equal(-768 - 600 - 300, Sheet.transform.position.y, 1);

        Open();
        Click(GameObject.Find("Harbour"), 0.02f);
        Assert.True(Shown(M.player));
        // The player starts at the path's first node (-300, 0) with the sheet's y of 50 added.
        // After 1 s it is at x 0, and clicking the sheet while travelling leaves it open.
        Assert.Equal(new Vector3(-300, 50, 0), M.player.transform.position);
        Engine.Run(1);
        Assert.Equal(0, M.player.transform.position.x, 0);
        Click(Sheet);
        Assert.Equal(50, Sheet.transform.position.y, 1);
        Engine.Run(1.7f);
        Assert.True(Application.loadedLevelName == "FishingHarbour" && Location == "Harbour" && Sheet.transform.position.y < -1000);
    }

    [Fact]
    public void ASpottedCottageShowsOnTheMapAndPathsRunBothWaysOrNone()
    {
        Start("BeachOverview");
        GameObject cottage = null, map = null;
        Game.Load("ObservationPostUpstairs", null, () => cottage = Host.Sprite("Cottage").With<Cottage>(c => { c.message = new Message("spotted"); c.messageAlreadySpotted = new Message("again"); }).gameObject);
        Engine.Click(cottage);
        Assert.True(State.cottageSpotted && Game.Says("spotted"));
        Engine.Click(cottage);
        Assert.True(Game.Says("again"));

        State.hasMap = true;
        ES2.Save("Harbour", "save.dat?tag=map-location");
        Game.Load("Beach", null, () => map = Host.Sprite("BeachMap").With<BeachMap>(b => b.mapPuzzle = Host.Node("BeachMapPuzzle")).gameObject);
        // With the map already held, the map in the Beach scene is hidden.
        Assert.False(map.activeSelf);
        Open();
        Assert.True(M.cottage.activeSelf);
        Click(GameObject.Find("Beach"), 0.02f);
        // Travelling from Harbour to Beach starts at the other end, (300, 50), so the one path is
        // walked in either direction.
        Assert.Equal(new Vector3(300, 50, 0), M.player.transform.position);
        Engine.Run(2.7f);
        Assert.True(Application.loadedLevelName == "BeachOverview" && Location == "Beach");

        Open();
        // The island message is spoken only on the first opening.
        Assert.False(Game.Says("This is the map of the island."));
        Click(GameObject.Find("Cave"), 0.02f);
        // No path joins Beach and Cave, so the player stays hidden and CaveOverview loads after
        // 0.6 s without a walk.
        Assert.True(!Shown(M.player) && Location == "Cave");
        Engine.Run(0.6f);
        Assert.Equal("CaveOverview", Application.loadedLevelName);
    }
}
