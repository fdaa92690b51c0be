/*
 * Story tests cover the timed intro, the tent wake-up, the one-time room intros, the shed memory
 * and IntroTmp. StoryKit gives short helpers: Level steps until a named level loads, A reads a
 * renderer's alpha, Shown its enabled flag, Hud whether the inventory button shows, Ch a clip's
 * channel from AudioManager.IsPlaying (negative when not playing), and Saved a bool tag.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Helpers for the story, chapter and effect tests.
public abstract class StoryKit : GameTest
{
	public static void Level(string name)
	{
		// Capped at 5000 steps, so a level that never loads fails the assert instead of hanging.
		for (int i = 0; i < 5000 && Application.loadedLevelName != name; i++) Engine.Step();
		Assert.Equal(name, Application.loadedLevelName);
	}
	public static float A(GameObject go) => go.GetComponent<Renderer>().material.color.a;
	public static bool Shown(GameObject go) => go.GetComponent<Renderer>().enabled;
	public static bool Hud => Shown(GameObject.Find("InventoryButton"));
	public static int Ch(AudioClip c) => AudioManager.IsPlaying(c);
	public static GameObject[] Sprites(int n) => Enumerable.Range(0, n).Select(i => Host.Sprite("S" + i)).ToArray();
	public static bool Saved(string tag) => ES2.Load<bool>("save.dat?tag=" + tag);
}

public class StoryTests : StoryKit
{
	static readonly AudioClip sea = new AudioClip("Sea", 60), wake = new AudioClip("Wake", 1);
	GameObject[] scenes;
	GameObject tent, flash;
	Transform T => tent.transform;
	Intro intro;

	void IntroScene()
	{
		scenes = Sprites(5);
		intro = Host.Node("Intro").With<Intro>(n =>
		{
			n.fadeOutTime = n.fadeInTime = 1;
			n.introLogo = Host.Sprite("Logo"); n.introSlogan = Host.Label("Slogan").gameObject;
			var s = new[] { n.intro01Rowing, n.intro02Boat, n.intro03Camping, n.intro04Sleeping, n.intro05End };
			// Scene 0 lasts 8 s and each later scene 3 s, with 1 s fades; the checks below follow
			// this timing.
			for (int i = 0; i < 5; i++) { s[i].gameObject = scenes[i]; s[i].length = i == 0 ? 8 : 3; }
			s[0].messageList = new[] { new Message("Row.") };
			// The sea ambience starts at 1 s and stops from 3 s with a 1 s fade. At 1.1 s it has a
			// channel, and by 4.1 s it has none.
			s[0].ambientAudioClip.audioClip = sea; s[0].startAmbient = 1; s[0].stopAmbient = 3; s[0].stopAmbientFadeTime = 1;
		});
		Game.Scenes["BeachTent"] = (null, Tent);
	}

	void Tent()
	{
		flash = Host.Sprite("Flash");
		tent = Host.Sprite("Tent");
		tent.With<BeachTent>(b => { b.wakeUpSound = wake; b.wakeUpMessageList = new[] { new Message("Where am I?") }; b.wakeUpScale = new Vector3(2, 2, 1); b.wakeUpPosition = new Vector3(50, 20); b.flash = flash; });
	}

	[Fact]
	public void IntroScenesPlayInOrderThenTheTentWakesUp()
	{
		Game.Start("Intro", null, IntroScene);
		Assert.True(scenes[0].activeSelf && !scenes[1].activeSelf);
		Engine.Run(1.1f);
		Assert.InRange(Ch(sea), 0, 3);
		Engine.Run(3);
		Assert.True(Game.Says("Row.") && Ch(sea) < 0);
		for (int k = 1; k < 5; k++)
		{
			// The loop first waits 5.4 s past the 4.1 s mark (9.5 s) for scene 1, then 3 s for
			// each later scene. Only scene k may be active at each check.
			Engine.Run(k == 1 ? 5.4f : 3);
			Assert.Equal(new[] { k }, Enumerable.Range(0, 5).Where(i => scenes[i].activeSelf));
		}

		Level("BeachTent");
		Engine.Step();
		// On the first step of BeachTent the wake-up begins: wokeUp is set, the flash is at alpha
		// 0.9, the tent is at wakeUpScale and the HUD is hidden.
		Assert.True(State.wokeUp && Shown(flash) && !Hud && Ch(wake) >= 0 && T.localScale == new Vector3(2, 2, 1) && A(flash) == 0.9f);
		Engine.Run(2);
		Assert.True(T.localScale == Vector3.one && T.position == Vector3.one && A(flash) == 0);
		// After 2 s the flash is clear, the tent is reset, the line has been said, the HUD is back
		// and exiting is allowed.
		Assert.True(Game.Says("Where am I?") && Hud && GameManager.IsOKToExit());
		Game.Load("BeachTent", null, Tent);
		// The return visit skips the wake-up because wokeUp was saved.
		Assert.True(Saved("wokeUp") && !Shown(flash) && T.localScale == Vector3.one && Hud);
	}

	[Fact]
	public void EndIntroSkipsAtOnce()
	{
		Game.Start("Intro", null, IntroScene);
		Engine.Run(1.5f);
		// EndIntro stops the sea at once and reaches BeachTent within 0.6 s. The line for scene 0
		// never comes.
		intro.EndIntro();
		Assert.Equal(-1, Ch(sea));
		Engine.Run(0.6f);
		Assert.Equal("BeachTent", Application.loadedLevelName);
		Engine.Run(3);
		Assert.False(Game.Says("Row."));
	}

	[Fact]
	public void RoomIntrosPlayOnceAndAreSaved()
	{
		var clip = new AudioClip("Music", 5);
		GameObject[] s = null;
		// Shared check for a room intro. At start nothing is shown and the HUD is hidden. At peak
		// the clip plays and only sprite shown is visible. By end all sprites are hidden and the
		// HUD is back. A reload 2.5 s later must not replay it, and flag must be saved.
		void Once(string scene, Action build, float peak, int shown, float end, string flag)
		{
			Game.Start(scene, null, build);
			Assert.True(!Hud && !s.Any(Shown));
			Engine.Run(peak);
			Assert.True(Ch(clip) >= 0 && s.Select(Shown).SequenceEqual(s.Select((_, i) => i == shown)));
			Engine.Run(end - peak);
			Assert.True(!s.Any(Shown) && Hud && GameManager.IsOKToExit());
			Game.Load(scene, null, build);
			Engine.Run(2.5f);
			Assert.True(Hud && Ch(clip) < 0 && Saved(flag));
		}
		// The bedroom intro shows its fifth sprite at 5.8 s and is done by 8.2 s. The boathouse
		// intro shows its fourth sprite at 6 s and is done by 8.6 s.
		Once("CottageBedroom", () => { s = Sprites(5); Host.Node("I").With<CottageBedroomIntro>(b => { b.sound.audioClip = clip; b.darkBg = Host.Sprite("D"); b.smallSpriteList = s; }); }, 5.8f, 4, 8.2f, "bedroomIntroShown");
		Once("FishingHarbourBouthouse", () => { s = Sprites(4); Host.Node("I").With<FishingHarbourBoathouseIntro>(b => { b.music.audioClip = clip; b.spriteList = s; }); }, 6, 3, 8.6f, "boathouseIntroShown");
	}

	[Fact]
	public void ShedMemoryShowsOnOpeningNotOnReturn()
	{
		GameObject closed = null, memory = null;
		Action shed = () =>
		{
			var opened = Host.Sprite("Opened");
			closed = Host.Sprite("Closed");
			Host.Node("Door").With<Door>(d => { d.opened = opened; d.closed = closed; d.stateName = "Shed"; d.defaultIsLocked = false; });
			memory = Host.Sprite("Memory").With<Memory>(m => { m.bgOpen = opened; m.fadeTo = 0.8f; m.showMessage = new Message("I remember."); }).gameObject;
		};
		Game.Start("CottageShed", null, shed);
		Engine.Click(closed);
		Engine.Run(1.5f);
		// Opening the door brings the memory to alpha 0.8 within 1.5 s. Two seconds later it is
		// hidden, and shedIntroShown is set.
		Assert.True(Shown(memory) && A(memory) == 0.8f);
		Engine.Run(2);
		Assert.True(Game.Says("I remember.") && !Shown(memory) && State.shedIntroShown);
		Game.Load("CottageShed", null, shed);
		Engine.Run(1.5f);
		Assert.False(Shown(memory));
		// Closing the door and opening it again after a reload still shows no memory, because
		// shedIntroShown stays set.
		Door.Close("Shed");
		Game.Load("CottageShed", null, shed);
		Engine.Click(closed);
		Engine.Run(1.5f);
		Assert.False(Shown(memory));
	}

	[Fact]
	public void IntroTmpQueuesLinesFadesAndPlaysAmbients()
	{
		var surf = new AudioClip("Surf", 1);
		GUITexture fade = null;
		IntroTmp tmp = null;
		Game.Start("IntroTmp", m => m.audioClipList = new[] { new AudioClip("Wind", 1), surf },
			() => { fade = Host.Node("Fade").AddComponent<GUITexture>(); tmp = Host.Node("Tmp").With<IntroTmp>(t => t.fade = fade.gameObject); });
		Engine.Run(2.1f);
		Assert.True(Game.Says("Suspendisse quis rhoncus turpis."));
		// FadeOut(1) leaves the fade texture at alpha 0.5 after 1.1 s.
		tmp.FadeOut(1);
		Engine.Run(1.1f);
		Assert.Equal(0.5f, fade.color.a);
		tmp.PlayAudio("Surf");
		// StopAudio right after PlayAudio does not cut the clip at once: surf is still on channel
		// 1 after 9.8 s and gone 0.4 s later.
		tmp.StopAudio("Surf");
		Engine.Run(9.8f);
		Assert.Equal(1, Ch(surf));
		Engine.Run(0.4f);
		Assert.Equal(-1, Ch(surf));
	}
}
