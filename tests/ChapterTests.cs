/*
 * Drives the chapter-end screens and the game-over screen through whole scenes started with
 * Game.Start. A callback builds each scene's objects and keeps them in this class's fields so the
 * test body can check them afterwards. Fades are measured with A, and Engine.Run moves time
 * between steps, so each asserted value depends on the durations passed in. Store, purchase and
 * build flags are set on GameManager, either in the manager callback or mid-test, before the call
 * that reads them.
 */
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChapterTests : StoryKit
{
	/// <summary>
	/// One clip instance is handed to the GameOver voice and later looked up with Ch, so the same
	/// object must be used in both places.
	/// </summary>
	static readonly AudioClip voice = new AudioClip("Voice", 1);
	Canvas utopia, purchase, continued;
	Text label, over, thanks, later;
	Button button, cont, rate, share;
	GameObject blur;
	Chapter1Completed c1;
	GameOver end;

	/// <summary>
	/// Adds an optional Image and a child label named after the node, then adds T. A button made
	/// with image false has only its label as a Graphic, which changes what A averages over.
	/// </summary>
	static T Ui<T>(string name, bool image = true, GameObject parent = null) where T : Component
	{
		var b = Host.Node(name, parent);
		if (image) b.AddComponent<Image>();
		Host.Label(name + "Text", b);
		return b.AddComponent<T>();
	}

	/// <summary>
	/// Mean canvas-renderer alpha over every Graphic on the component and its children: 0 when all
	/// are hidden, 1 when all are fully shown, and something in between during a fade.
	/// </summary>
	static float A(Component c) => c.GetComponentsInChildren<Graphic>().Average(g => g.canvasRenderer.GetAlpha());

	/// <summary>
	/// Builds the Chapter1Completed scene. The purchase button sits under the purchase canvas, and
	/// its first Text child is kept as label because the purchase flow rewrites that text.
	/// </summary>
	void Chapter1()
	{
		utopia = Ui<Canvas>("Utopia"); purchase = Ui<Canvas>("Purchase"); continued = Ui<Canvas>("Continue");
		button = Ui<Button>("PurchaseButton", false, purchase.gameObject);
		label = button.GetComponentsInChildren<Text>()[0];
		c1 = Host.Node("C1").With<Chapter1Completed>(c => { c.utopiaCanvas = utopia; c.purchaseCanvas = purchase; c.alreadyPurchasedCanvas = continued; c.priceText = Host.Label("Price", purchase.gameObject).gameObject; c.purchaseButton = button.gameObject; });
	}

	[Fact]
	public void Chapter1UnlocksVideoShowsUtopiaAndContinues()
	{
		Game.Start("Chapter1Completed", null, Chapter1);
		// Entering the scene sets both progress flags at once and enables the utopia canvas at
		// alpha 0, before any fade frame has run.
		Assert.True(State.chapter1Completed && State.video1Unlocked && utopia.enabled && !continued.enabled && A(utopia) == 0);
		// An ExitUtopia call made straight after entering leaves the utopia canvas up; after 5.1 s
		// it is fully faded in and is still the only canvas enabled.
		c1.ExitUtopia();
		Engine.Run(5.1f);
		Assert.True(A(utopia) == 1 && utopia.enabled && !continued.enabled);
		// Once the canvas is faded in, ExitUtopia switches to the continue canvas within about 2
		// s. With inAppPurchase off, the purchase canvas stays disabled.
		c1.ExitUtopia();
		Engine.Run(2.1f);
		Assert.True(!utopia.enabled && continued.enabled && !purchase.enabled);
		c1.ContinueToGame();
		Level("FishingHarbourBouthouseOverview");
		Assert.Equal("FishingHarbourBouthouseOverview", State.currentScene);
		// Game.Load re-enters the scene without a reset, so ExitToMenu is checked on a newly built
		// copy of the screen.
		Game.Load("Chapter1Completed", null, Chapter1);
		c1.ExitToMenu();
		Level("Menu");
	}

	[Fact]
	public void StoreRefusesPurchaseDevelopmentBuildUnlocks()
	{
		// inAppPurchase is set in the manager callback so that it is already in place when the
		// scene's objects start.
		Game.Start("Chapter1Completed", m => GameManager.inAppPurchase = true, Chapter1);
		Engine.Run(1.1f);
		c1.ExitUtopia();
		Engine.Run(2.1f);
		Assert.True(purchase.enabled && !State.purchased);
		// Purchase disables the button and shows a waiting label. After 0.2 s the refusal puts up
		// a message box and restores the button, and nothing is recorded as purchased.
		c1.Purchase();
		Assert.True(!button.enabled && label.text == "Please wait...");
		Engine.Run(0.2f);
		Assert.True(MessageManager.boxVisible && button.enabled && label.text == "Purchase" && !State.purchased);
		GameObject.Find("MessageManager").GetComponent<MessageManager>().BoxOkButtonClick();
		// With the development build, the same Purchase call records the purchase and leads to the
		// BuildExpired level with no box showing.
		GameManager.build = "development";
		c1.Purchase();
		Level("BuildExpired");
		Assert.True(State.purchased && !MessageManager.boxVisible);
	}

	[Fact]
	public void Chapter2FadesInAndContinues()
	{
		Canvas canvas = null;
		Chapter2Completed c2 = null;
		// c2 and canvas are assigned inside the objects callback, so they hold values only after
		// Game.Start returns.
		Game.Start("Chapter2Completed", null, () => c2 = Host.Node("C2").With<Chapter2Completed>(c => c.canvas = canvas = Ui<Canvas>("Canvas")));
		Assert.True(State.chapter2Completed && A(canvas) == 0);
		Engine.Run(5.1f);
		// Checked to three decimal places instead of exactly, because the end of the fade can stop
		// marginally short of 1.
		Assert.Equal(1, A(canvas), 3);
		c2.Continue();
		Level("CottageLivingRoom");
	}

	[Theory, InlineData("steam"), InlineData("google")]
	public void GameOverTextsResetButtonsAndCredits(string store)
	{
		// Only the google store offers rating: the rate button becomes interactable, and
		// OnRateClick opens a link, only in that case.
		bool rating = store == "google";
		Game.Start("GameOver", null, () =>
		{
			over = Host.Label("Over"); thanks = Host.Label("Thanks"); later = Host.Label("Later");
			cont = Ui<Button>("Continue"); rate = Ui<Button>("Rate", false); share = Ui<Button>("Share");
			share.gameObject.AddComponent<FacebookShareButton>();
			end = Host.Node("End").With<GameOver>(g =>
			{
				g.gameOver = over.gameObject; g.thankYou = thanks.gameObject; g.toBeContinued = later.gameObject;
				g.continueButton = cont.gameObject; g.rateButton = rate.gameObject; g.facebookShareButton = share.gameObject; g.voice.audioClip = voice;
				// These short timings set the schedule the asserts follow. Game over is shown by
				// 2.2 s and replaced by to-be-continued by 5.2 s. The buttons become interactable
				// between 7.8 s and 8.2 s.
				g.gameOverShowTime = g.toBeContinuedTime = g.buttonsTime = 1; g.thankYouShowTime = 2;
			});
		});
		GameManager.store = store;
		// The knife shows the inventory being emptied at the same moment the buttons turn on.
		InventoryManager.Add("Knife", false);
		Assert.True(Ch(voice) >= 0 && !cont.interactable && !share.interactable && !rate.interactable);
		Assert.Equal(0, A(over) + A(later) + A(thanks) + A(cont) + A(share) + A(rate));
		Engine.Run(2.2f);
		Assert.True(A(over) == 1 && A(later) == 0);
		Engine.Run(3);
		Assert.True(A(over) == 0 && A(later) == 1);
		Engine.Run(2.6f);
		Assert.True(InventoryManager.Has("Knife") && !cont.interactable);
		Engine.Run(0.4f);
		Assert.True(!InventoryManager.Has("Knife") && cont.interactable && share.interactable && rate.interactable == rating);
		Engine.Run(1.2f);
		// With every piece fully shown, the alpha sum counts the visible pieces: thank-you,
		// continue and share always, plus rate for google, giving 4 or 3.
		Assert.Equal(rating ? 4 : 3, A(thanks) + A(cont) + A(share) + A(rate));
		end.OnRateClick();
		Assert.Equal(rating ? new[] { GameManager.googleRateUrl } : new string[0], Engine.OpenedUrls);

		// Menu is registered only now because Game.Start cleared Game.Scenes; the GameMenu built
		// on load is given the blur sprite.
		Game.Scenes["Menu"] = (null, () => { blur = Host.Sprite("Blur"); Host.Node("Menu").With<GameMenu>(m => m.bgBlurred = blur); });
		end.OnContinueClick();
		Level("Menu");
		// One more frame lets the menu start. By then the blurred background is fully shown and no
		// start screen is requested.
		Engine.Step();
		Assert.True(A(blur) == 1 && GameMenu.showScreenOnStart == "");
	}
}
