/*
 * Checks doors and hotspots across scene changes. NewDoor builds a Door with opened and closed
 * sprites under one node. Toggle clicks whichever sprite is showing and steps a frame. Game.Scenes
 * entries added in a test decide what the next scene builds. Door state is read both from the
 * sprites and from the save key door-opened-<state>, so a test can see an opening saved and going
 * back unsaving it. Notify fills the GameManager list of objects that are told about going back.
 */
using System;
using UnityEngine;
using Xunit;

public class DoorTests : GameTest
{
    static GameObject NewDoor(string state, GameObject parent = null, Action<Door> set = null)
    {
        GameObject d = Host.Node("Door", parent), o = Host.Sprite("Opened", d), c = Host.Sprite("Closed", d);
        // Doors start unlocked; set runs last, so it can lock the door or override any other
        // field.
        d.With<Door>(s => { s.opened = o; s.closed = c; s.stateName = state; s.defaultIsLocked = false; set?.Invoke(s); });
        return d;
    }
    /// <summary>
    /// Adds T to a new sprite, applies set when given and hands back the sprite.
    /// </summary>
    static GameObject Spot<T>(string name, Action<T> set = null) where T : Component => Host.Sprite(name).With(set).gameObject;
    static Door D(GameObject door) => door.GetComponent<Door>();
    /// <summary>
    /// A door counts as open only when its opened sprite is active and its closed sprite is not.
    /// </summary>
    static bool IsOpen(GameObject door) => D(door).opened.activeSelf && !D(door).closed.activeSelf;
    static bool Saved(string door) => ES2.Load<bool>("save.dat?tag=door-opened-" + door);
    static bool Shown(GameObject go) => go.GetComponent<Renderer>().enabled;
    static bool Hit(GameObject go) => go.GetComponent<Collider2D>().enabled;
    /// <summary>
    /// Searches every AudioSource on AudioManager, so the check does not depend on which channel
    /// played the clip.
    /// </summary>
    static bool Playing(AudioClip c) => Array.Exists(GameObject.Find("AudioManager").GetComponents<AudioSource>(), s => s.clip == c && s.isPlaying);
    static void Notify(params GameObject[] list) => GameObject.Find("GameManager").GetComponent<GameManager>().goBackNotifyObjectList = list;
    static string Level => Application.loadedLevelName;
    static void GoBack() => Engine.Click(GameObject.Find("GoBackButton"));
    /// <summary>
    /// Clicks the sprite of the current state, then steps one frame so the click has taken effect
    /// before the caller asserts.
    /// </summary>
    static void Toggle(GameObject door) { Engine.Click(IsOpen(door) ? D(door).opened : D(door).closed); Engine.Step(); }

    [Fact]
    public void ADoorOpensIntoItsSceneAndGoingBackClosesIt()
    {
        GameObject door = null;
        // With openDelay 0.3, the door opens and is saved 0.3 s after the click; the scene change
        // follows by 1.2 s.
        Game.Start("CottageOverview", null, () => door = NewDoor("Cottage", null, d => { d.gotoScene = "CottageLivingRoom"; d.openDelay = 0.3f; }));
        // The living room holds its own Cottage door under a CottageDoor, and that parent is the
        // object notified on going back.
        Game.Scenes["CottageLivingRoom"] = (m => m.goBackScene = "CottageOverview",
            () => Notify(NewDoor("Cottage", Host.Node("CottageDoor").With<CottageDoor>().gameObject).transform.parent.gameObject));
        Toggle(door);
        Engine.Run(0.3f);
        Assert.True(IsOpen(door) && Saved("Cottage"));
        Engine.Run(0.9f);
        // The door in the new scene shows open because it reads the same saved state.
        Assert.True(Level == "CottageLivingRoom" && IsOpen(GameObject.Find("Door")));
        GoBack();
        // Going back clears the saved state at once, before the scene change 1.6 s later, which
        // leaves the overview door closed.
        Assert.False(Saved("Cottage"));
        Engine.Run(1.6f);
        Assert.Equal("CottageOverview", Level);
        Assert.False(IsOpen(door));
    }

    [Fact]
    public void LockedDoorsTellSoUntilUnlockedAndOpenDoorsStayOpenAfterARestart()
    {
        var locked = new AudioClip("locked", 1);
        GameObject shed = null, cellar = null, box = null, boxClosed = null, lid = null;
        // harbour is reused for Game.Load after the reset, so the same objects are rebuilt under
        // the same names.
        Action harbour = () =>
        {
            shed = NewDoor("Shed");
            cellar = NewDoor("Cellar", null, d => { d.defaultIsLocked = true; d.lockedSound = locked; });
            box = Spot<FishingHarbourDoorBox>("DoorBox", b => b.lockedMessage = new Message("box locked"));
            boxClosed = Spot<BoxClosed>("BoxClosed");
        };
        Game.Start("FishingHarbour", null, harbour);
        Toggle(cellar);
        // The locked sound plays at once, and the locked message appears only by 0.5 s.
        Assert.True(Playing(locked) && !Game.Says("It's locked"));
        Engine.Run(0.5f);
        Assert.True(Game.Says("It's locked") && !IsOpen(cellar));
        Engine.Click(box);
        // While the box door is locked, the door box gives its locked message and BoxClosed stays
        // hidden.
        Assert.True(Game.Says("box locked") && !Shown(boxClosed));
        Toggle(shed);

        // The unlock shows on the next frame: BoxClosed appears and the box click leads into the
        // box scene.
        Door.Unlock("FishingHarbourBox");
        // The lid is locked by default but opens because of the unlock above. It carries Box and
        // is notified on going back.
        Game.Scenes["FishingHarbourBox"] = (m => m.goBackScene = "FishingHarbour",
            () => Notify(lid = NewDoor("FishingHarbourBox", null, d => d.defaultIsLocked = true).With<Box>().gameObject));
        Engine.Step();
        Assert.True(Shown(boxClosed));
        Engine.Click(box);
        Engine.Run(1.7f);
        Assert.True(IsOpen(lid));
        GoBack();
        // Going back closes the lid and removes its saved open state.
        Assert.False(IsOpen(lid) || Saved("FishingHarbourBox"));
        Engine.Run(0.6f);

        // ResetState followed by Game.Load, with the save folder kept, acts as a restart. The shed
        // opened earlier comes back open, while the locked cellar stays shut.
        Door.ResetState();
        Game.Load("FishingHarbour", null, harbour);
        Assert.True(IsOpen(shed) && Shown(boxClosed) && !IsOpen(cellar));
    }

    [Fact]
    public void GoingBackTellsEachListedObjectToCloseItsDoorsAndHideThePassport()
    {
        GameObject shed = null, volvo = null, front = null, back = null, item = null, passport = null, large = null;
        Game.Start("Volvo", m => m.goBackScene = "Road", () =>
        {
            shed = NewDoor("Shed", Host.Node("ShedDoor").With<ShedDoor>().gameObject);
            volvo = Host.Sprite("Volvo");
            front = NewDoor("VolvoFront", volvo);
            back = NewDoor("VolvoBack", volvo);
            // Both car doors are made under the Volvo sprite, then their opened and closed sprites
            // are moved to the scene root.
            foreach (GameObject d in new[] { front, back }) D(d).opened.transform.parent = D(d).closed.transform.parent = null;
            volvo.With<VolvoBothDoors>(v => { v.doorOpen1 = D(front).opened; v.doorOpen2 = D(back).opened; });
            item = Spot<VolvoGameItem>("Jack", v => v.doorOpen = D(back).opened);
            large = Spot<LargePassport>("LargePassport");
            passport = Spot<Passport>("Passport", p => p.largePassword = large);
            // Only three objects are notified, yet the asserts after going back expect every door
            // closed and all four sprites hidden.
            Notify(shed.transform.parent.gameObject, volvo, large);
        });
        // At the start the car, the jack and the large passport are hidden, and the jack cannot be
        // clicked.
        Assert.False(Shown(volvo) || Shown(item) || Hit(item) || Shown(large));
        Engine.Click(passport);
        Assert.True(Shown(large));
        Engine.Click(large);
        // Clicking the large passport hides it and makes it unclickable again.
        Assert.False(Shown(large) || Hit(large));
        Engine.Click(passport);
        Toggle(back);
        // Opening the back door shows the jack and makes it clickable, but the Volvo sprite stays
        // hidden.
        Assert.True(Shown(item) && Hit(item) && !Shown(volvo));
        Toggle(front);
        Toggle(shed);
        // The Volvo sprite shows once the front door and the shed are open as well.
        Assert.True(Shown(volvo));

        GoBack();
        // One frame after going back, still before the scene change at 0.6 s, every door is closed
        // and every shown sprite is hidden.
        Engine.Step();
        Assert.False(IsOpen(shed) || IsOpen(front) || IsOpen(back) || Shown(volvo) || Shown(item) || Shown(large));
        Engine.Run(0.6f);
        Assert.Equal("Road", Level);
    }

    /// <summary>
    /// Reloads Here with one hotspot carrying T, clicks it, waits 1.1 s and returns the loaded
    /// level. Game.Load does not reset, so progress flags set between calls carry over.
    /// </summary>
    static string Leads<T>(Action<T> set = null) where T : Component
    {
        GameObject spot = null;
        Game.Load("Here", null, () => spot = Spot("Spot", set));
        Engine.Click(spot);
        Engine.Run(1.1f);
        return Level;
    }

    [Fact]
    public void HotspotsLeadToTheScenesTheProgressAllows()
    {
        Game.Start("Here");
        // The cottage door leads to the chapter-2 screen until that chapter is completed, and into
        // the living room after that.
        Assert.Equal("Chapter2Completed", Leads<CottageDoorInside>());
        State.chapter2Completed = true;
        Assert.Equal("CottageLivingRoom", Leads<CottageDoorInside>());

        // The harbour door plays Video1 first and sets where the video returns to. Once the video
        // has been shown it leads to Chapter1Completed, and once the chapter is done it leads to
        // the boathouse.
        Assert.True(Leads<FishingHarbourDootInside>() == "Video1" && VideoExit.exitScene == "Chapter1Completed");
        State.video1Shown = true;
        Assert.Equal("Chapter1Completed", Leads<FishingHarbourDootInside>());
        State.chapter1Completed = true;
        Assert.Equal("FishingHarbourBouthouseOverview", Leads<FishingHarbourDootInside>());

        // DoorEntry plays Video4 with GameOver as its exit and marks that video shown and
        // unlocked.
        Assert.True(Leads<DoorEntry>() == "Video4" && VideoExit.exitScene == "GameOver" && State.video4Shown && State.video4Unlocked);

        // The well plays Video2 first. Loading CottageWell then shows its message and marks the
        // video shown and unlocked, so the next click goes straight to the well.
        Assert.True(Leads<CottageOverviewWell>() == "Video2" && VideoExit.exitScene == "CottageWell");
        Game.Load("CottageWell", null, () => Spot<CottageWell>("Well", w => w.video2Message = new Message("well")));
        Assert.True(Game.Says("well") && State.video2Shown && State.video2Unlocked);
        Assert.Equal("CottageWell", Leads<CottageOverviewWell>());

        Action<Television> tv = t => t.videoMessage = new Message("tv");
        // The television plays Video3 and returns to CaveLobbyDoor, where its message is shown.
        Assert.True(Leads(tv) == "Video3" && VideoExit.exitScene == "CaveLobbyDoor" && State.video3Shown && State.video3Unlocked);
        Game.Load("CaveLobbyDoor", null, () => Spot("Tv", tv));
        Assert.True(Game.Says("tv"));

        GameObject rope = null;
        Action<ObservationPost> post = p => { p.thrownRope = rope = Host.Node("Rope"); p.touchMessage = new Message("too high"); };
        // Before the rope is thrown, the post keeps the player in Here, shows its touch message
        // and keeps the rope hidden.
        Assert.Equal("Here", Leads(post));
        Assert.True(Game.Says("too high") && !rope.activeSelf);
        State.observationPostRopeThrown = true;
        Assert.Equal("ObservationPostUpstairs", Leads(post));

        // GotoScene waits its 0.5 s delay. Opening the menu afterwards keeps Shed as the current
        // scene.
        Assert.Equal("Shed", Leads<GotoScene>(g => { g.gotoScene = "Shed"; g.goToSceneDelay = 0.5f; }));
        Engine.Click(GameObject.Find("MenuButton"));
        Engine.Run(0.6f);
        Assert.True(Level == "Menu" && State.currentScene == "Shed");
    }

    [Fact]
    public void HotspotsShowWhatTheyHold()
    {
        AudioClip shut = new AudioClip("shut", 1), scroll = new AudioClip("scroll", 1);
        GameObject fire = null, belt = null, stairs = null, handle = null, bg = null, tube = null, view = null, glasses = null;
        Game.Start("Cottage", null, () =>
        {
            belt = Host.Sprite("Belt");
            fire = NewDoor("Fireplace").With<CottageFireplace>(f => { f.belt = belt; f.closeSound = shut; }).gameObject;
            stairs = NewDoor("CaveStairs", null, d => d.defaultIsLocked = true);
            bg = Host.Sprite("StairsBg");
            bg.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            handle = Spot<CaveStairsDoorHandle>("Handle", h => h.closed = D(stairs).closed);
            D(stairs).closed.With<CaveStairsDoorClosed>(c => { c.doorHandle = handle; c.bg = bg; });
            tube = Spot<SinkTube>("SinkTube", t => t.stuckedMessage = "stuck");
            view = Host.Sprite("View", null, 8000, 1536);
            glasses = Spot<Binoculars>("Binoculars", b => { b.bg = view; b.scrollSoundList = new[] { scroll }; });
        });
        Assert.False(Shown(belt) || Hit(belt));
        Toggle(fire);
        Engine.Run(1.1f);
        // Without beltUsed, the fireplace shuts again within 1.1 s and plays its close sound.
        Assert.True(!IsOpen(fire) && Playing(shut));
        State.beltUsed = true;
        Toggle(fire);
        Engine.Run(1.5f);
        // With beltUsed set, it stays open and shows the belt.
        Assert.True(IsOpen(fire) && Shown(belt));

        // The closed stairs door and its handle give the same sequence, so both are run through
        // one loop.
        foreach (GameObject spot in new[] { D(stairs).closed, handle })
        {
            // Clearing first lets Says detect this round's message instead of the one left over
            // from the previous round.
            MessageManager.Clear();
            Engine.Click(spot);
            Assert.True(Game.Says("It's locked") && !Shown(handle));
            Engine.Run(0.8f);
            // By 0.8 s the handle is shown and the background has grown from 0.5 to full scale.
            Assert.True(Shown(handle) && bg.transform.localScale == Vector3.one);
            Engine.Run(0.7f);
            // By 1.5 s the handle is hidden again and the stairs are still shut.
            Assert.False(Shown(handle) || IsOpen(stairs));
        }

        Engine.Click(tube);
        Assert.True(Game.Says("stuck"));

        Engine.MouseDown(glasses);
        Engine.Drag(glasses, Camera.main.WorldToScreenPoint(new Vector3(5000, 500, 0)));
        Engine.Step();
        // Dragging toward x 5000 leaves the view at (3200, 180).
        Assert.Equal(new Vector3(3200, 180, 0), view.transform.position);
        // While the view scrolls, the scroll sound plays and the game refuses to exit.
        Assert.True(Playing(scroll) && !GameManager.IsOKToExit());
        Engine.Run(1.1f);
        Engine.MouseUp(glasses);
        // Releasing after 1.1 s lets the game exit again.
        Assert.True(GameManager.IsOKToExit());

        GameObject a = null, b = null;
        // Both alarm sprites read caveAlarmOpen when the scene loads, so setting the flag shows
        // them only after a reload.
        Action alarms = () => { a = Spot<CaveLobbyDoorAlarm>("DoorAlarm"); b = Spot<CaveLobbyOverviewAlarm>("OverviewAlarm"); };
        Game.Load("CaveLobbyDoor", null, alarms);
        Assert.False(Shown(a) || Shown(b));
        State.caveAlarmOpen = true;
        Game.Load("CaveLobbyDoor", null, alarms);
        Assert.True(Shown(a) && Shown(b));
    }
}
