// Purchases, ads, in-game ad panels, online scores, social and push, analytics; and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StoreAdsOnlineTests
{
	// What the game, its stand-ins and the servers stand-in print while a test runs.
	sealed class Printed : IDisposable
	{
		readonly TextWriter old = Console.Out;
		readonly StringWriter lines = new StringWriter();

		public Printed()
		{
			Console.SetOut(lines);
		}

		public string Text
		{
			get { lock (Console.Out) return lines.ToString(); }
		}

		public int Count(string pattern)
		{
			return Regex.Matches(Text, pattern).Count;
		}

		public void Dispose()
		{
			Console.SetOut(old);
		}
	}

	static string Md5(string s)
	{
		return Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.ASCII.GetBytes(s)));
	}

	static bool Shown(string name)
	{
		GameObject go = GameObject.Find(name);
		return go != null && go.activeInHierarchy;
	}

	// A miss with no ball left: the game-over popup opens and the score goes to Garlezo.
	static void GameOver()
	{
		World.ToGame();
		World.StartShooting();
		GameManager.manager.nBallsLeft = 0;
		World.Swipe(150, 20);
		World.RunUntil(() => GameManager.manager.isGameOverPopupDisplayed, 20);
	}

	[Fact]
	public void BuyBallsOrUnlockLevels()
	{
		HttpListener listener = World.Server(out string url);
		using (Printed log = new Printed())
		try
		{
			World.Start(url);
			World.ToGame();
			World.Run(1);
			World.Tap("InApp");
			World.Run(0.5f);
			int balls = GameParameters.manager.ballsInStock;

			World.Tap("MarketBalls2");
			World.Run(0.5f);
			Assert.True(Shown("PurchaseFailed"));
			Assert.Equal(balls, GameParameters.manager.ballsInStock);
			Assert.False(AdManager.noMorePubs);
			World.Run(3);

			GoogleIAB.testPays = true;
			World.Tap("MarketBalls2");
			World.RunUntil(() => log.Count("GET /tracking/buy") > 0, 10);
			Assert.True(Shown("PurchaseSuccessful"));
			Assert.Equal(balls + 20, GameParameters.manager.ballsInStock);
			Assert.True(AdManager.noMorePubs);
			Assert.False(Shown("InApp"));
			Assert.Contains("item=BALLS2&n=20", log.Text);
			Assert.Contains("Flurry: event INAPP_PURCHASE_ACHIEVED {PRODUCT=BALLS2, BALLS=20}", log.Text);
			World.NoErrors();
		}
		finally
		{
			GoogleIAB.testPays = false;
			listener.Stop();
		}
	}

	[Fact]
	public void UnlockLevelsFromTheMenu_UnlocksEveryLevel()
	{
		try
		{
			World.Start();
			World.ToMenu();
			Menu.manager.panelManager.BringIn("EnvironmentPanel");
			World.Run(0.1f);
			GoogleIAB.testPays = true;
			// A restore with nothing to restore closes its popup, so the purchase after it is not refused.
			StoreKitCustomManager.manager.RestoreAllTransactions();
			World.Run(3.5f);
			World.Tap("UnlockAll");
			World.Run(0.5f);
			Assert.Equal(LevelManager.manager.levels.Count - 1, LevelManager.manager.reachedLevel);
			Assert.Equal(1, PlayerPrefs.GetInt("NonConsumablePurchase_UNLOCK_LEVELS"));
			Assert.True(Shown("Wind"));
			World.NoErrors();
		}
		finally
		{
			GoogleIAB.testPays = false;
		}
	}

	// Refused before the billing is asked (an unknown product; a second purchase while the first one's popup is
	// open): nothing granted for it though the billing would pay.
	[Theory]
	[InlineData(null, "BALLS9", 0)]
	[InlineData("BALLS1", "BALLS2", 10)]
	public void PurchaseRefused_GrantsNothing(string first, string second, int gain)
	{
		try
		{
			World.Start();
			World.ToGame();
			World.Run(1);
			World.Tap("InApp");
			World.Run(0.5f);
			int balls = GameParameters.manager.ballsInStock;
			GoogleIAB.testPays = true;
			if (first != null)
				Assert.NotNull(StoreKitCustomManager.manager.StartPurchasing(first));
			Assert.Null(StoreKitCustomManager.manager.StartPurchasing(second));
			World.Run(0.5f);
			Assert.True(Shown("PurchaseFailed"));
			Assert.Equal(balls + gain, GameParameters.manager.ballsInStock);
			World.NoErrors();
		}
		finally
		{
			GoogleIAB.testPays = false;
		}
	}

	// With no placeholder and no GUI camera in the scene, the popup still opens, at its fallback place.
	[Fact]
	public void PurchasePopupWithNoGUICamera()
	{
		World.Start();
		World.ToMenu();
		UnityEngine.Object.DestroyImmediate(GameObject.Find("CameraGUI"));
		StoreKitCustomManager.manager.StartPurchasing("BALLS1");
		World.Run(0.1f);
		Assert.True(Shown("PurchaseFailed"));
		World.NoErrors();
	}

	static int FailsOfAMenuBannerRequest()
	{
		int fails = 0;
		AdManager.manager.OnAdDisplayFail += () => fails++;
		((AdMenu)UnityEngine.Object.FindObjectOfType(typeof(AdMenu))).ForceResendAdRequest();
		World.Run(0.5f);
		return fails;
	}

	[Fact]
	public void BannerAndInterstitialAds()
	{
		using (Printed log = new Printed())
		{
			World.Start();
			World.ToMenu();
			// The start's launch interstitial goes through the cascade, ADMOB then INMOBI, before the menu.
			Assert.Equal(2, log.Count("Asking (ADMOB|INMOBI) for an interstitial"));
		}
		// The menu banner goes through ADMOB and INMOBI, both failing, and ends with one fail: the loading indicator goes.
		AdLoadingIndicator spinner = Kit.Make<AdLoadingIndicator>("Spinner", l => l.texturesLoadingIcon = new Texture2D[] { Kit.Picture() });
		World.Run(0.1f);
		Assert.Equal(1, FailsOfAMenuBannerRequest());
		Assert.Equal(AdManager.AdProviderType.INMOBI, AdManager.manager.currentProviderType);
		Assert.True(spinner == null);

		// The ad test harness switches the provider with its OnGUI buttons.
		GameObject banner = new GameObject("TestBanner");
		Kit.Add<Ad>(banner, a => a.adPlacementName = "test");
		Kit.Make<AdSystemTestScript>("AdTest", t => t.ads = new Ad[] { banner.GetComponent<Ad>() });
		World.Run(0.5f);
		GUI.Press("INMOBI");
		World.Run(0.1f);
		Assert.Equal(new[] { AdManager.AdProviderType.INMOBI }, AdManager.manager.adProviderCascade);
		GUI.Press("ADMOB");
		World.Run(0.1f);
		Assert.Equal(new[] { AdManager.AdProviderType.ADMOB }, AdManager.manager.adProviderCascade);

		// A launch interstitial that fails loads the next scene.
		Kit.Make<AdIntersticielLaunch>("Launch", a => a.adPlacementName = "launch");
		World.RunUntil(() => Application.loadedLevelName == "Game", 3);
		World.NoErrors();
	}

	// After a purchase no provider is asked, but the request still ends (one fail) so that the Ads waiting go on.
	[Fact]
	public void NoMorePubs_NoProviderAsked_RequestStillEnds()
	{
		World.Start();
		World.ToMenu();
		AdManager.manager.NoMorePubs();
		using (Printed log = new Printed())
		{
			Assert.Equal(1, FailsOfAMenuBannerRequest());
			Assert.Equal(0, log.Count("Asking (ADMOB|INMOBI)"));
		}
		Assert.Equal(1, PlayerPrefs.GetInt("NO_MORE_PUBS"));
		World.NoErrors();
	}

	[Fact]
	public void InGameAdPanels()
	{
		HttpListener listener = World.Server(out string url);
		try
		{
			World.Start(url);
			World.ToGame();
			PubMaterialsManager.PUBMATERIAL pub = PubMaterialsManager.manager.GetPubMaterial("PANEL");
			World.RunUntil(() => pub.isOK, 10);
			World.Run(0.5f);
			GameObject panel = GameObject.Find("AdPanel");
			Assert.True(panel.renderer.enabled);
			Assert.Same(pub.material, panel.renderer.material);
			Assert.Equal(16, pub.material.mainTexture.width);
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "AdPix_crea.png")));
			Assert.True(PlayerPrefs.HasKey("ADPIX_DATE_AdPix_crea.png"));

			int opened = Application.openedURLs.Count;
			Vector3 p = Camera.main.WorldToScreenPoint(panel.transform.position);
			Input.Tap(new Vector2(p.x, p.y));
			World.Run(0.3f);
			Assert.Equal(url + "/ad/landing", Application.openedURLs.Skip(opened).Single());

			// The next game's panel starts with the ad already loaded.
			World.Tap("Back");
			World.Tap("MenuInGameMenu");
			World.ToGame();
			Assert.Same(pub.material, GameObject.Find("AdPanel").renderer.material);
			World.NoErrors();
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void GarlezoOnlineScores()
	{
		HttpListener listener = World.Server(out string url);
		using (Printed log = new Printed())
		try
		{
			World.Start(url);
			World.ToMenu();
			World.RunUntil(() => PlayerPrefs.HasKey("INFOSKLOOB_2"), 10);
			Assert.True(GarlezoManager.manager.activateGarlezo);
			Assert.Equal("Alice|1200", PlayerPrefs.GetString("INFOSKLOOB_0"));
			World.Tap("Scores");
			string[] scores = UnityEngine.Object.FindObjectsOfType(typeof(UIListItem)).Select(i => ((UIListItem)i).Text).ToArray();
			Assert.Contains("Alice (K) 1200", scores);
			Assert.Contains("player3 (K) 400", scores);

			// On the way to play, the play popup: its text, its button to the page, and Skip.
			World.Tap("ScoresBack");
			World.Tap("Play");
			World.Tap("PlayOnline");
			World.Run(0.2f);
			Assert.Equal("Play online and win prizes", GameObject.Find("GarlezoPlayPopupText").GetComponent<SpriteText>().Text);
			World.Tap("GarlezoPlayPopupGarlezo");
			World.Run(0.5f);
			Assert.Equal(url + "/garlezo/page", Application.openedURLs.Last());
			World.Tap("GarlezoPlayPopupClose");
			World.Run(0.2f);
			Assert.False(Shown("GarlezoPlayPopupText"));

			GameOver();
			World.RunUntil(() => log.Count("GET /garlezo/score") > 0 && WWW.pending == 0, 10);
			World.Run(0.2f);
			Match m = Regex.Match(log.Text, @"GET /garlezo/score\?.*&u=([^&]*)&m=NA&d=easy&s=0&t=(\d+)&h=(\w+)");
			Assert.True(m.Success);
			Assert.Equal(Md5(m.Groups[1].Value + "_NA_easy_0_" + m.Groups[2].Value + "_garlezo-key"), m.Groups[3].Value);
			Assert.Equal("Score received by the server", PlayerPrefs.GetString("TextOnlineNonSubscriberGameOver"));
			Assert.Equal("", PlayerPrefs.GetString("LATESCORES"));

			// The popup's Garlezo button opens the web page the config gave.
			World.Tap("GameOverGarlezo");
			World.Run(0.5f);
			Assert.Equal(url + "/garlezo/page", Application.openedURLs.Last());
			World.NoErrors();
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void GarlezoOffline_LateScoreSentAtTheNextStart()
	{
		string dir = World.Start();
		GameOver();
		World.Run(0.5f);
		Assert.Matches(@"^;0\|\d+\|\d+\|NA\|easy$", PlayerPrefs.GetString("LATESCORES"));
		PlayerPrefs.Save();

		HttpListener listener = World.Server(out string url);
		using (Printed log = new Printed())
		try
		{
			GameWorld.Start(dir, url);
			World.RunUntil(() => log.Count("GET /garlezo/score") > 0 && WWW.pending == 0, 10);
			World.Run(0.2f);
			Assert.Matches(@"GET /garlezo/score\?.*&s=0&t=\d+&date=\d{14}&h=\w{32}", log.Text);
			Assert.False(PlayerPrefs.HasKey("LATESCORES"));
			World.NoErrors();
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void SocialAndPush()
	{
		HttpListener listener = World.Server(out string url);
		using (Printed log = new Printed())
		try
		{
			World.Start(url);
			World.ToMenu();
			World.RunUntil(() => SocialNetManager.manager.activateFacebook, 10);
			Assert.Equal(url + "/social/page", SocialNetManager.manager.facebookInfos.FacebookLink);

			// The push stand-in registered the device at launch, with a token of its own.
			World.RunUntil(() => log.Count("GET /push/token") > 0, 10);
			Match m = Regex.Match(log.Text, @"GET /push/token\?.*&u=([^&]*)&t=(\w+)&h=(\w+)");
			Assert.True(m.Success);
			Assert.Equal(1, log.Count("GET /push/token"));
			Assert.Equal(Md5(m.Groups[1].Value + m.Groups[2].Value + "_app-key"), m.Groups[3].Value);
			World.NoErrors();
		}
		finally
		{
			listener.Stop();
		}
	}

	[Fact]
	public void Analytics()
	{
		using (Printed log = new Printed())
		{
			World.Start();
			World.ToMenu();
			Assert.Contains("Flurry: session start ANDROID-APP-CODE", log.Text);
			World.Tap("Scores");
			Assert.Contains("Flurry: event MAIN_MENU_SCORES_CLICKED", log.Text);
			World.ToGame(0, 2);
			World.StartShooting();
			World.Swipe(0, 250);
			World.RunUntil(() => GameManager.manager.score > 0, 6);
			Assert.Matches("Flurry: event BALL_SHOT .*DIFFICULTY=medium", log.Text);
			Assert.Matches("Flurry: event BASKET_SCORED .*SCORE=20", log.Text);
			World.NoErrors();
		}
	}
}
