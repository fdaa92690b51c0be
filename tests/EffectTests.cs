/*
 * Samples visual effects frame by frame. Each test builds its sprites in a scene callback, steps
 * the engine, records alpha, position or scale, and compares chosen samples with expected values.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectTests : StoryKit
{
	/// <summary>
	/// Maps seconds to the index recorded after that many 0.02 s frames; for example, 0.5 s gives
	/// 25 frames and index 24.
	/// </summary>
	static int F(float t) => (int)Math.Round(t / 0.02f) - 1;

	[Fact]
	public void ColourEffectsFlickerPulseAndFade()
	{
		GameObject[] o = null;
		Game.Start("Effects", null, () =>
		{
			o = Sprites(10);
			Host.Node("Light").With<BrokenLight>(b => b.flashList = new[] { new Flash { sprite = o[0], colorNormal = new Color(1, 1, 1, 0.2f) } });
			Host.Node("Highlight").With<Highlight>(h => { h.time = 1; h.minAlpha = 0.2f; h.highlight1 = o[1]; h.highlight2 = o[2]; });
			o[3].GetComponent<Renderer>().enabled = false;
			o[3].With<Tween>(t => { t.fade = t.enableRendererOnStart = true; t.fadeTo = 0.2f; t.fadeTime = 1; });
			o[4].With<Intro01RowingWave>(w => { w.startTime = 0.5f; w.alphaDelta = -0.6f; w.fadeTime = 2; });
			Host.Node("Waves").With<WaveEffect>(w => { w.waveList = o.Skip(5).Take(3).ToArray(); w.glitterList = o.Skip(8).ToArray(); });
		});
		// The Tween sprite's renderer is switched on at start, and the three wave sprites begin
		// fully transparent.
		Assert.True(Shown(o[3]) && o.Skip(5).Take(3).Sum(A) == 0);
		var a = o.Select(_ => new float[500]).ToArray();
		// Records every sprite's alpha after each of 500 frames, which is 10 s.
		for (int f = 0; f < 500; f++) { Engine.Step(); for (int i = 0; i < o.Length; i++) a[i][f] = A(o[i]); }

		// The broken light only ever shows its normal 0.2 or full 1.
		Assert.All(a[0], x => Assert.Contains(x, new[] { 0.2f, 1f }));
		int[] changes = Enumerable.Range(1, 499).Where(f => a[0][f] != a[0][f - 1]).ToArray();
		// It switches more than once in 10 s, and any two switches are at least 14 frames apart.
		Assert.True(changes.Length > 1 && changes.Zip(changes.Skip(1), (x, y) => y - x).Min() >= 14);
		// highlight1 is 0.2 at 0.5 s and 1 at 1 s, and highlight2 is 0.2 at 0.84 s. The Tween
		// sprite is 0.2 at 1 s and 1 at 2 s. The wave, starting at 0.5 s with delta -0.6, is 0.4
		// at 1.5 s and 1 at 2.5 s.
		float[] want = { 0.2f, 1, 0.2f, 0.2f, 1, 0.4f, 1 }, got = { a[1][F(0.5f)], a[1][F(1)], a[2][F(0.84f)], a[3][F(1)], a[3][F(2)], a[4][F(1.5f)], a[4][F(2.5f)] };
		Assert.Equal(want, got.Select(x => (float)Math.Round(x, 2)));
		// Within the first 4.5 s the three waves peak at 1, 0.7 and 0.4, each 0.3 below the one
		// before.
		Assert.Equal(new[] { 1, 0.7f, 0.4f }, a.Skip(5).Take(3).Select(w => (float)Math.Round(w.Take(F(4.5f)).Max(), 2)));
		// Some glitter sprite reaches full alpha at some frame.
		Assert.True(a.Skip(8).Max(g => g.Max()) > 0.99f);
	}

	[Fact]
	public void MotionEffectsSwingSkewAndWander()
	{
		Transform swing = null, mover = null, boat = null, lamp = null;
		Game.Start("Effects", null, () =>
		{
			swing = Host.Sprite("Swing").With<Tween>(t => { t.swing = true; t.swingTime = 1; t.swingXDelta = 20; }).transform;
			mover = Host.Sprite("Mover").With<Tween>(t => { t.move = t.scale = true; t.moveBy = new Vector3(100, 0); t.scaleTo = new Vector3(2, 2, 1); }).transform;
			boat = Host.Sprite("Boat").transform;
			boat.localScale = new Vector3(1, 2, 1);
			boat.gameObject.With<Intro02BoatWave>(w => w.skewTime = 2);
			lamp = Host.Sprite("Lamp").With<CaveStairsLamp>(l => l.moveTime = 1).transform;
		});
		var spots = new Vector3[4];
		// Samples every 0.5 s for 4 s. Odd samples check only the boat; even samples also record
		// the lamp and check the skew and the swing.
		for (int s = 1; s <= 8; s++)
		{
			Engine.Run(0.5f);
			// Position and y scale move together, so that position.y minus 50 times the y scale
			// always stays -100.
			Assert.Equal(-100, boat.position.y - 50 * boat.localScale.y, 2);
			if (s % 2 == 1) continue;
			spots[s / 2 - 1] = lamp.position;
			// With skewTime 2, the y scale is 1.5 at 1 s and 3 s and 2 at 2 s and 4 s. The swing
			// is at x 10 and at 0 at those same times.
			Assert.Equal(s % 4 == 2 ? 1.5f : 2, boat.localScale.y, 2);
			Assert.Equal(s % 4 == 2 ? 10 : 0, swing.position.x, 0);
		}
		Assert.True(mover.position == new Vector3(100, 0) && mover.localScale == new Vector3(2, 2, 1));
		// The lamp stops at four different points, all inside the square from -300 to 300.
		Assert.Equal(4, spots.Distinct().Count());
		Assert.All(spots, p => Assert.True(p.x >= -300 && p.x < 300 && p.y >= -300 && p.y < 300));
	}

	[Fact]
	public void VideoStartFpsAndGuiDrawing()
	{
		VideoStartEffect e = null;
		GUIText text = null;
		FPS bare = null;
		Game.Start("Effects", m => GameManager.build = "development", () =>
		{
			e = Host.Sprite("White").With<VideoStartEffect>(v => v.fadeTo = 0.8f);
			text = Host.Node("FPS").AddComponent<GUIText>();
			text.gameObject.AddComponent<FPS>();
			bare = Host.Node("Bare").AddComponent<FPS>();
		});
		AudioSource[] ch = GameObject.Find("AudioManager").GetComponents<AudioSource>();
		Assert.False(Shown(e.gameObject));
		// Starting the fade shows the white sprite, hides the HUD, blocks exit and mutes channels
		// 0 and 4.
		e.StartCoroutine(e.Fade(1));
		Assert.True(Shown(e.gameObject) && !Hud && !GameManager.IsOKToExit() && ch[0].mute && ch[4].mute);
		var xs = new Vector3[50];
		for (int f = 0; f < 50; f++) { Engine.Step(); xs[f] = Camera.main.transform.position; }
		// During the first 50 frames the camera moves to both sides of x 0 and stays within 120
		// units on both axes.
		Assert.True(xs.Min(p => p.x) < 0 && xs.Max(p => p.x) > 0 && xs.All(p => Math.Abs(p.x) <= 120 && Math.Abs(p.y) <= 120));
		Engine.Run(0.2f);
		Assert.Equal(0.8f, A(e.gameObject), 3);
		// After the fade, exit is allowed again and both channels are unmuted.
		Assert.True(GameManager.IsOKToExit() && !ch[0].mute && !ch[4].mute);
		Assert.True(text.text == "50.00" && !bare.enabled && Engine.Drawn.Single().StartsWith("Copyright"));
		GameManager.build = "production";
		Engine.Step();
		// The production build draws nothing, yet a direct GUIDrawRect call still draws.
		Assert.Empty(Engine.Drawn);
		UIHelper.GUIDrawRect(new Rect(0, 0, 10, 10), Color.white);
		Assert.Single(Engine.Drawn);
	}
}
