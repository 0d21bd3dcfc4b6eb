/*
 * Tests social sharing against test fakes: FB, an Android bridge that records calls, recorded
 * OnGUI controls, and a local Twitter API server. FreshSession clears the menu's private static
 * links and resets the FB fake, both before and after each test, so no login or post leaks between
 * tests. OpenScreen loads a scene, adds the two data-manager holders with the avatar total, then
 * adds one button and waits for it to become active. Press clicks OnGUI buttons and steps until
 * background work shows a result. The tests compare the exact texts posted, tweeted and mailed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Threading;
using Twitter;
using TwitterApi;
using UnityEngine;
using Xunit;

public class SharingTests : EngineTest
{
	const string Link = "game.example/download";

	public SharingTests() { FreshSession(); }

	public override void Dispose() { FreshSession(); base.Dispose(); }

	/// <summary>A new game process: the menu's static Facebook/Twitter links and the SDK's account are gone.</summary>
	static void FreshSession()
	{
		foreach (string field in new[] { "fbInteract", "fbPlayerName", "TwitterSDK" })
			typeof(scr_MenuManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		FB.Logout();
		FB.PlayerName = FB.PlayerId = null;
		FB.FeedPosts.Clear();
		FB.AppRequests.Clear();
	}

	/// <summary>A new scene holding the save's data manager (as "Panel" and "ScoreObject") and one button.</summary>
	static GameObject OpenScreen(scr_Enums.LIST_LEVEL level, string button, int totalHighscore = 0, float unlock = 0.1f)
	{
		Application.LoadLevel(level.ToString());
		Engine.Step();
		foreach (string name in new[] { "Panel", "ScoreObject" })
		{
			GameObject holder = Make(name, typeof(scr_DataManager));
			holder.SetActive(true);
			scr_DataManager data = holder.GetComponent<scr_DataManager>();
			// A save is created only when none exists, so one made earlier in the same test is
			// kept.
			if (!data.SaveFileExist()) data.CreateSaveGame();
			// Both holders store totalHighscore as the avatar total, which is the score the menu
			// posts (for example 1234).
			data.WriteData(scr_Enums.SAVE_ELEMENT.avatar, scr_Enums.SAVE_ATTRIBUT.highScore, totalHighscore.ToString());
		}
		GameObject go = Make(button, typeof(scr_MenuManager));
		go.GetComponent<scr_MenuManager>().currentLevel = level;
		go.GetComponent<scr_MenuManager>().timerButtonActive = unlock;
		go.SetActive(true);
		// The button delay is 0.1 s by default; the test waits up to 60 frames for activation,
		// then 10 more frames before returning.
		Assert.True(Engine.StepUntil(() => go.activeSelf, 60));
		Frames(10);
		return go;
	}

	static void Click(GameObject button) { button.SendMessage("OnClick"); Engine.Step(); }

	static void Finished(string currentScene, int score)
	{
		// These are the prefs the score screen's share buttons read.
		PlayerPrefs.SetString("CurrentScene", currentScene);
		PlayerPrefs.SetInt("TemporaireScore", score);
	}

	/// <summary>Clicks an OnGUI button by its text, then steps until the condition holds.</summary>
	static void Press(string text, Func<bool> until = null, string type = null)
	{
		GuiRecord button = GUI.Shown.Single(s => s.kind == "Button" && s.text == text);
		// When type is given, the single text field is filled before the button is clicked.
		if (type != null) GUI.Type(GUI.Shown.Single(s => s.kind == "TextField").rect.center, type);
		GUI.Click(button.rect.center);
		Engine.Step();
		// Each step sleeps 5 ms to give network work on other threads time to finish, up to 1000
		// steps; with no condition one pass is enough.
		Assert.True(Engine.StepUntil(() => { Thread.Sleep(5); return until == null || until(); }, 1000));
		Engine.Step();
	}

	static bool Showing(string text) { return GUI.Shown.Any(s => s.text == text); }

	[Fact]
	public void MenuAndScoreButtonsPostTheirStatus_GuiInterfaceLogsInPublishesInvitesLogsOut()
	{
		FB.PlayerName = "Ann";
		GameObject facebook = OpenScreen(scr_Enums.LIST_LEVEL.scn_MenuScreen, "ButtonConnectFacebook", 1234);
		// The two menu clicks produce the first two posts checked below: "started playing" and
		// then the 1234 total.
		Click(facebook);
		Click(facebook);
		Finished("pacScanRookie", 150);
		Click(OpenScreen(scr_Enums.LIST_LEVEL.scn_ScoreScreen, "ButtonShareFB"));
		Assert.Equal(new[] {
			"Ann just started playing telveTra Man!Try it too!|Want to join in? Ann just downloaded telveTra Man and is now working up the ranks to become an in-building superhero.",
			"Ann scored 1234 on Super telveTra Man! Download the app! |Can you beat that?",
			"Ann now has a score of 150 on Super telveTra Man.|Can you beat that?" },
			FB.FeedPosts.Select(p => p.LinkName + "|" + p.LinkDescription));
		Assert.All(FB.FeedPosts, p => Assert.Equal(Link, p.Link));

		FreshSession();
		FB.PlayerName = "Ann";
		// The level-up screen's button posts the becoming-the-hero message.
		Click(OpenScreen(scr_Enums.LIST_LEVEL.scn_LevelUpSIBWM, "ButtonConnectFacebook"));
		Assert.Equal("Ann has just become Super telveTra Man!", FB.FeedPosts.Single().LinkName);

		// The score screen's share button makes the shared link anew; the menu's login still posts.
		FreshSession();
		FB.PlayerName = "Ann";
		// Opening the score screen without clicking is enough to rebuild the shared link.
		OpenScreen(scr_Enums.LIST_LEVEL.scn_ScoreScreen, "ButtonShareFB");
		Click(OpenScreen(scr_Enums.LIST_LEVEL.scn_MenuScreen, "ButtonConnectFacebook", 1234));
		Assert.Equal("Ann scored 1234 on Super telveTra Man! Download the app! ", FB.FeedPosts.Single().LinkName);

		FB.Logout();
		FB.FeedPosts.Clear();
		// The OnGUI interface starts logged out and walks through login, status, friend challenge
		// and logout.
		Make("Social", typeof(scr_GUIinterface)).SetActive(true);
		Engine.Step();
		Assert.True(Showing("Pas connecter"));
		Press("Se connecter", () => FB.IsLoggedIn);
		Press("Publier Status");
		Press("Defier un Ami");
		Assert.Equal("Hey i'm on stack overflow", FB.FeedPosts.Single().LinkName);
		Assert.Equal("I will make you have a bad time|Come challenge me", FB.AppRequests.Select(r => r.Message + "|" + r.Title).Single());
		Press("Se deconnecter", () => !FB.IsLoggedIn);
		Assert.True(Showing("Se connecter"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ScoreShareFB_NothingBeforeUnlockOrOnACancelledLogin_ThenLogsInAndPostsTheFinish()
	{
		Finished("smartCellRookie", 80);
		FB.PlayerName = "Bob";
		// The button unlocks only after 5 s, so the first click logs nothing in; after 300 frames
		// a login with no player name posts nothing, and the next click posts the finish.
		GameObject share = OpenScreen(scr_Enums.LIST_LEVEL.scn_ScoreScreen, "ButtonShareFB", 0, 5f);
		Click(share);
		Assert.False(FB.IsLoggedIn);
		Frames(300);
		FB.PlayerName = null;
		Click(share);
		Assert.Empty(FB.FeedPosts);
		FB.PlayerName = "Bob";
		Click(share);
		Assert.Equal("Bob now has a score of 80 on Super telveTra Man.", FB.FeedPosts.Single().LinkName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MetroRushFinishSharesTheSavedTotalOnBothNetworks()
	{
		FB.PlayerName = "Ann";
		Finished("metroRushSIBWM", 70);
		// For the last level, both networks share the saved total (4321) rather than the round's
		// 70.
		Click(OpenScreen(scr_Enums.LIST_LEVEL.scn_ScoreScreen, "ButtonShareFB", 4321));
		Click(OpenScreen(scr_Enums.LIST_LEVEL.scn_ScoreScreen, "ButtonShareTW", 4321));
		Assert.Equal("Ann is an in-building superhero with a score of 4321 on Super telveTra Man.", FB.FeedPosts.Single().LinkName);
		Assert.Equal("I just conquered all levels of Super telveTra Man and reached a high score of 4321! Download the app! bit.ly/1fzdRTO #telveTraMan",
			AndroidJavaClass.Calls.Single().args.Single());
	}

	[Fact]
	public void MenuScoreAndLevelUpTweetsReachTheAndroidBridge()
	{
		// The two menu clicks produce the first two tweets; every tweet goes through the bridge's
		// SendTweet.
		GameObject twitter = OpenScreen(scr_Enums.LIST_LEVEL.scn_MenuScreen, "ButtonConnectTwitter", 1234);
		Click(twitter);
		Click(twitter);
		Finished("pacScanRookie", 150);
		Click(OpenScreen(scr_Enums.LIST_LEVEL.scn_ScoreScreen, "ButtonShareTW"));
		Click(OpenScreen(scr_Enums.LIST_LEVEL.scn_LevelUpCYVEFEN, "ButtonConnectTwitter"));
		Assert.All(AndroidJavaClass.Calls, c => Assert.EndsWith(".TwitterSDK", c.className));
		Assert.All(AndroidJavaClass.Calls, c => Assert.Equal("SendTweet", c.method));
		Assert.Equal(new[] {
			"I just started playing telveTra Man!Try it too! " + Link + " #telveTraMan",
			"I scored 1234 on Super telveTra Man! Download the app! " + Link + " #telveTraMan",
			"I scored 150 on  the Wicked Walk Test! Can you beat that? Download the app! " + Link + " #telveTraMan",
			"I just became telveTra Man! Download the app! " + Link + " #telveTraMan" },
			AndroidJavaClass.Calls.Select(c => (string)c.args.Single()));
	}

	static scr_TwitterDemo TwitterModule()
	{
		GameObject go = Make("Twitter", typeof(scr_TwitterDemo));
		scr_TwitterDemo demo = go.GetComponent<scr_TwitterDemo>();
		// The consumer key and secret match those given to the local server.
		demo.CONSUMER_KEY = "ck";
		demo.CONSUMER_SECRET = "cs";
		// Layout values are screen fractions, chosen so the controls are distinct for GUI.Click.
		demo.USER_LOGIN_X = demo.USERNAME_X = 0.5f; demo.USER_LOGIN_Y = 0.05f;
		demo.USER_LOGIN_WIDTH = demo.PIN_INPUT_WIDTH = demo.TWEET_INPUT_WIDTH = demo.USERNAME_WIDTH = demo.DISCONNECT_WIDTH = 0.3f;
		demo.USER_LOGIN_HEIGHT = demo.PIN_INPUT_HEIGHT = demo.TWEET_INPUT_HEIGHT = demo.USERNAME_HEIGHT = demo.DISCONNECT_HEIGHT = demo.TWEET_ENTER_HEIGHT = 0.1f;
		demo.PIN_INPUT_X = demo.PIN_ENTER_X = demo.TWEET_INPUT_X = 0.3f;
		demo.PIN_INPUT_Y = demo.PIN_ENTER_Y = demo.TWEET_INPUT_Y = demo.TWEET_ENTER_Y = 0.3f;
		demo.PIN_ENTER_WIDTH = demo.TWEET_ENTER_WIDTH = 0.15f;
		demo.TWEET_ENTER_X = 0.02f;
		go.SetActive(true);
		Engine.Step();
		return demo;
	}

	[Fact]
	public void PinLoginWelcomesTweetsAndLogsOut_AWrongPinStaysOnThePinStep()
	{
		TwitterApiServer server = new TwitterApiServer("ck", "cs", "TelveFan");
		server.Start();
		string api = TwitterInteract.API_URL;
		// API calls go to the local server; the original URL is restored in finally even if an
		// assert fails.
		TwitterInteract.API_URL = server.BaseUrl;
		try
		{
			scr_TwitterDemo first = TwitterModule();
			const string welcome = "Welcome TelveFan to TelveTra twitter module.";
			Press("Login with Twitter", () => Engine.OpenedUrls.Count == 1);
			string authorize = Engine.OpenedUrls.Single();
			Assert.StartsWith(server.BaseUrl + "/oauth/authorize?oauth_token=", authorize);
			int frame = Time.frameCount;
			// A wrong PIN is given 100 frames, and the module still shows the PIN step.
			Press("Enter PIN", () => Time.frameCount > frame + 100, "wrong");
			Assert.True(Showing("Enter PIN"));
			Assert.False(Showing(welcome));
			// The real PIN comes from the server for the request token, which is the text after
			// '=' in the authorize URL.
			Press("Enter PIN", () => Showing(welcome), server.PinFor(authorize.Split('=')[1]));
			Press("Envoyer", () => server.Tweets.Count == 1, "Hello from the test");
			Assert.Equal("Hello from the test", server.Tweets.Single());

			UnityEngine.Object.Destroy(first.gameObject);
			// A new module logs in straight to the welcome without opening another URL, so across
			// the test only the first login opened one.
			TwitterModule();
			Press("Login with Twitter", () => Showing(welcome));
			Press("Se deconnecter de twitter");
			Assert.True(Showing("Login with Twitter"));
			Assert.Single(Engine.OpenedUrls);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			TwitterInteract.API_URL = api;
			server.Stop();
		}
	}

	static scr_MailSender PickupSender(string dir)
	{
		Directory.CreateDirectory(dir);
		// With a pickup directory, SmtpClient writes each message as a file in dir instead of
		// sending it over the network.
		return new scr_MailSender { SmtpServer = new SmtpClient { DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory, PickupDirectoryLocation = dir } };
	}

	[Fact]
	public void SendMailOpensTheMailtoAndChangesTheState_MailSenderDelivers()
	{
		GameObject go = Make("Mail", typeof(scr_MainMenu));
		scr_MainMenu menu = go.GetComponent<scr_MainMenu>();
		menu.MAIL_ENTER_X = menu.MAIL_ENTER_Y = 0.5f;
		menu.MAIL_ENTER_WIDTH = menu.MAIL_ENTER_HEIGHT = menu.MAIL_INPUT_WIDTH = menu.MAIL_INPUT_HEIGHT = menu.MAIL_STATE_HEIGHT = 0.1f;
		menu.MAIL_STATE_Y = 0.8f;
		menu.MAIL_STATE_WIDTH = 1f;
		go.SetActive(true);
		Engine.Step();
		Func<string> state = () => GUI.Shown.Single(s => s.kind == "Label").text;
		Assert.Equal("Bienvenue dans le module de mail", state());
		Press("Send Mail");
		Assert.Equal("mailto:recipient@mail.example?subject=Dummy Subject&body=Dummy Body.", Engine.OpenedUrls.Single());
		Assert.Equal("Mail envoyé", state());

		string dir = Path.Combine(Application.persistentDataPath, "mail");
		// SendMail returns true, and the written file carries the sender, both recipients, the
		// subject and the body.
		Assert.True(PickupSender(dir).SendMail(new List<string> { "a@mail.example", "b@mail.example" }, "Scores", "I scored 150", "game@mail.example"));
		string eml = File.ReadAllText(Directory.GetFiles(dir).Single());
		Assert.Contains("From: game@mail.example", eml);
		Assert.Contains("To: a@mail.example, b@mail.example", eml);
		Assert.Contains("Subject: Scores", eml);
		Assert.Contains("I scored 150", eml);
	}

	[Fact]
	public void MailToNoRecipientIsNotSent()
	{
		string dir = Path.Combine(Application.persistentDataPath, "mail");
		// With no recipients, SendMail returns false and writes no file.
		Assert.False(PickupSender(dir).SendMail(new List<string>(), "Scores", "I scored 150", "game@mail.example"));
		Assert.Empty(Directory.GetFiles(dir));
	}
}
