/*
 * Exercises the credits canvas, the hint toggle, the newsletter form and the rate window inside
 * the Menu scene. Build and RateScene act as scene-object callbacks that keep the created
 * components in static fields for the asserts. Link clicks are checked through Engine.OpenedUrls
 * and Engine.Logs, and timed behaviour through Engine.Run. The newsletter test points HttpClient's
 * default proxy at a loopback listener on a background thread; the listener records each request
 * the game sends and answers with a chosen status, and the old proxy is restored in finally.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static MenuScene;

public class CreditsTests : GameTest
{
    static CanvasCredits credits;
    static Hint hint;
    static Text scroll;
    static RateWindow rate;

    /// <summary>
    /// Builds the credits canvas with the e-mail input and rate button as children, plus an 800 by
    /// 50 credits text that scrolls. It also builds a hints canvas whose Hint has question and
    /// answer labels.
    /// </summary>
    static void Build()
    {
        GameObject canvas = Host.Node("CanvasCredits"), email = Host.Node("Email Input", canvas), rateUs = Host.Node("RateUs", canvas);
        email.AddComponent<InputField>();
        credits = canvas.With<CanvasCredits>(c => { c.emailInput = email; c.rateUsButton = rateUs; c.buttonSound.audioClip = Press; });
        scroll = Host.Label("CreditsText", canvas);
        scroll.rectTransform.sizeDelta = new Vector2(800, 50);
        scroll.gameObject.AddComponent<CanvasCreditsText>();
        GameObject hints = Host.Node("CanvasHints");
        hints.AddComponent<CanvasHints>();
        hint = hints.With<Hint>(h => { h.question = Host.Label("Question", hints).gameObject; h.answer = Host.Label("Answer", hints).gameObject; });
    }

    [Fact]
    public void LinksWithAnalyticsRateUsHintAndScrollingCredits()
    {
        // The store is set to google in the manager callback; the last test shows the rate
        // button's visibility depends on it.
        Game.Start("Menu", m => GameManager.store = "google", Build);
        Assert.True(credits.rateUsButton.activeSelf);
        credits.FacebookClick();
        credits.TwitterClick();
        credits.RateUsClick();
        // Each social click logs a hit that names the opened link. The rate click opens the
        // store's rate link as the third entry.
        Assert.Equal(new[] { "https://www.facebook.com/examplestudio", "https://twitter.com/examplestudio", GameManager.googleRateUrl }, Engine.OpenedUrls);
        Assert.Contains("Social hit: Facebook open " + Engine.OpenedUrls[0], Engine.Logs);
        Assert.Contains("Social hit: Twitter open " + Engine.OpenedUrls[1], Engine.Logs);

        bool before = hint.answer.activeSelf;
        hint.OnQuestionClick();
        bool shown = hint.answer.activeSelf;
        hint.OnQuestionClick();
        // The answer starts hidden, and each question click flips it.
        Assert.Equal((false, true, false), (before, shown, hint.answer.activeSelf));

        float y = scroll.transform.position.y;
        Engine.Run(1);
        // The credits rise about 32 units per second.
        Assert.Equal(y + 32, scroll.transform.position.y, 1);
        Engine.Run(20.5f);
        // By 21.5 s the text is more than 680 above its start.
        Assert.True(scroll.transform.position.y > y + 680);
        Engine.Run(1);
        // One second later it is back within 40 of the start, so the scroll starts over rather
        // than running on.
        Assert.True(scroll.transform.position.y < y + 40);
    }

    [Fact]
    public void NewsletterChecksTheAddressAndReportsTheAnswer()
    {
        Game.Start("Menu", null, Build);
        var input = credits.emailInput.GetComponent<InputField>();
        var asked = new List<string>();
        // Setting status to 0 makes the listener read the request and never answer, which drives
        // the timeout path. The upper bound of Next is exclusive, so the port lies between 20000
        // and 59999.
        int status = 200, port = new System.Random().Next(20000, 60000);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        // Accepts connections in an endless loop. listener.Stop in finally makes AcceptTcpClient
        // throw, which returns from the thread.
        new Thread(() =>
        {
            // A proxy's request line names the whole address: "GET http://host/path HTTP/1.1".
            for (TcpClient c; ;)
                try
                {
                    NetworkStream stream = (c = listener.AcceptTcpClient()).GetStream();
                    // Only the second word of the request line is kept, so asked holds the full
                    // address with its query string.
                    asked.Add(new StreamReader(stream).ReadLine().Split(' ')[1]);
                    // When status is 0, no reply is written and the connection stays open.
                    if (status > 0) { stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " X\r\nContent-Length: 0\r\n\r\n")); c.Close(); }
                }
                catch (System.Exception) { return; }
        }) { IsBackground = true }.Start();
        IWebProxy proxy = HttpClient.DefaultProxy;
        // HttpClient instances that rely on the default proxy now send their requests to the local
        // listener.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        // Types the address, hides any box, clicks subscribe, then steps up to 400 frames with 10
        // ms sleeps until Box returns a value. The failure preface is shortened to "Failed: " for
        // comparison.
        string Send(string address)
        {
            input.text = address;
            MessageManager.HideBox();
            credits.SubscribeToNewsletterClick();
            for (int i = 0; i < 400 && Box() == null; i++) { Thread.Sleep(10); Engine.Step(); }
            return Box().Replace("We're sorry, subscribing to our newsletter failed:(\n", "Failed: ");
        }
        try
        {
            // Blank and malformed addresses are rejected before any request is made, which is why
            // asked holds a single entry after the valid address.
            Assert.Equal("Please enter your e-mail address. [OK]", Send("  "));
            Assert.Equal("Your e-mail address is invalid. [OK]", Send("player.example"));
            // The address is trimmed and URL-encoded, so + becomes %2B and @ becomes %40. On
            // success the input field is cleared.
            Assert.Equal("Thank you for subscribing to our newsletter! [OK]", Send(" a+b@mail.example "));
            Assert.Equal("http://cloud.studio.example/newsletterSubscribe.php?newsletter=blackisland&email=a%2Bb%40mail.example", Assert.Single(asked));
            Assert.Equal("", input.text);
            status = 500;
            // A 500 answer produces the connection hint.
            Assert.Equal("Failed: Are you connected to the Internet? [OK]", Send("a@mail.example"));
            status = 0;
            // With no answer, the failure arrives after about 7 s of game time, counted across the
            // frames Send steps through.
            float start = Time.time;
            Assert.Equal("Failed: Please try again later. [OK]", Send("a@mail.example"));
            Assert.InRange(Time.time - start, 6.95f, 7.1f);
            MessageManager.HideBox();
        }
        finally
        {
            HttpClient.DefaultProxy = proxy;
            listener.Stop();
        }
    }

    static void RateScene()
    {
        // The rate window needs the UIEventBlocker prefab; Showing looks for the clone of that
        // prefab.
        GameObject go = Host.Node("RateWindow"), container = Host.Node("Container", go);
        go.AddComponent<Canvas>();
        container.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 400);
        rate = go.With<RateWindow>(r => { r.container = container; r.uiEventBlockerPrefab = Engine.Prefab("UIEventBlocker"); });
    }

    static float X() => rate.container.GetComponent<RectTransform>().anchoredPosition.x;
    /// <summary>
    /// Counts as showing only when the canvas is enabled and the blocker clone exists.
    /// </summary>
    static bool Showing() => rate.GetComponent<Canvas>().enabled && GameObject.Find("UIEventBlocker(Clone)") != null;

    [Fact]
    public void RateWindowAsksOnceAndYesOpensTheRateLink()
    {
        Game.Start("Menu", m => GameManager.store = "google", RateScene);
        // With the google store, the window is up within 1 s and its container starts at x -310.
        Engine.Run(1);
        Assert.True(Showing());
        Assert.Equal(-310, X());
        // By 1.5 s the container has slid to x 300.
        Engine.Run(0.5f);
        Assert.Equal(300, X());
        // Yes hides the window, opens the google rate link once and logs it as an App Store social
        // hit.
        rate.OnYesButtonClick();
        Assert.False(Showing());
        Assert.Equal(GameManager.googleRateUrl, Assert.Single(Engine.OpenedUrls));
        Assert.Contains("Social hit: App Store - google open " + GameManager.googleRateUrl, Engine.Logs);
    }

    [Fact]
    public void RateNoSlidesAwayAndRatingIsOfferedOnceOnlyWithALinkAndAPurchase()
    {
        Game.Start("Menu", m => GameManager.store = "google", RateScene);
        Engine.Run(1.5f);
        // No slides the container back: part way after 0.2 s, at -310 after 0.5 s, and then the
        // window is gone without opening any link.
        rate.OnNoButtonClick();
        Engine.Run(0.2f);
        Assert.InRange(X(), -300, 200);
        Engine.Run(0.3f);
        Assert.Equal(-310, X());
        Assert.False(Showing());
        Assert.Empty(Engine.OpenedUrls);
        Engine.Run(1);
        // The question is recorded in the save as askedToRate 1.
        Assert.Equal(1, ES2.Load<int>("save.dat?tag=askedToRate"));

        // Game.Load keeps that save, so the window does not come back on re-entry.
        Game.Load("Menu", null, RateScene);
        Engine.Run(1.5f);
        Assert.False(Showing());
        // A new game on the default steam store offers neither the window nor the rate button, and
        // it never records the question.
        Game.Start("Menu", null, () => { Build(); RateScene(); });
        Engine.Run(1.5f);
        Assert.False(Showing() || State.askedToRate > 0 || credits.rateUsButton.activeSelf);
        // google combined with in-app purchase hides the rate button as well.
        Game.Start("Menu", m => { GameManager.store = "google"; GameManager.inAppPurchase = true; }, Build);
        Assert.False(credits.rateUsButton.activeSelf);
    }
}
