// Boot, the menu scene, the online parts it rests on, and the start of a game.
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots the game through World, drives it with taps, swipes and commands, checks
/// PlayerPrefs, found objects and manager fields, and ends with World.NoErrors.
/// </summary>
public class BootAndMenuTests
{
	// The texts of a menu list, in the order the game created its items.
	public static List<string> Items(UIScrollList list)
	{
		List<string> texts = new List<string>();
		// Walks the list's direct children in their order and skips inactive ones, so only the
		// shown items count.
		foreach (Transform t in list.transform)
			if (t.gameObject.activeSelf)
				texts.Add(t.GetComponent<UIListItem>().Text);
		return texts;
	}

	[Fact]
	public void BootThePersistentServices()
	{
		World.Start();
		World.ToMenu();
		// The null default makes a missing key fail here, apart from a key stored as an empty
		// string.
		Assert.Equal("", PlayerPrefs.GetString("PLAYERS", null));
		Assert.Equal("", PlayerPrefs.GetString("CURRENTPLAYER", null));
		Assert.Equal(1, PlayerPrefs.GetInt("DIFFICULTY"));
		Assert.Equal(1, PlayerPrefs.GetInt("SOUNDS"));
		Assert.Equal(1, PlayerPrefs.GetInt("APP_HAS_JUST_BEEN_OPEN"));
		Assert.Equal("Online", PlayerPrefs.GetString("TextOfflineButtonMenu"));
		Assert.True(PlayerPrefs.HasKey("ACHIEVEMENT_MANAGER_START_DATE"));
		Assert.IsType<StoreKitANDROIDCustomManager>(StoreKitCustomManager.manager);
		// The && chain uses Unity's implicit bool conversion of objects, so a destroyed manager
		// fails it as a null one would.
		Assert.True(StoreKitCustomManager.manager && AdManager.manager && GarlezoManager.manager && LANG.manager);
		Assert.True(GameParameters.manager && CatalogManager.manager && SoundsManager.manager && FlurryCustomManager.manager);
		Assert.NotNull(GameObject.Find("Play"));
		World.NoErrors();
	}

	[Fact]
	public void EmergencyShutdown()
	{
		// Application.openedURLs is static and outlives a single test, so it is cleared before the
		// check that no URL was opened.
		Application.openedURLs.Clear();
		World.Start();
		World.RunUntil(() => GameObject.Find("EmergencyShutdown") == null, 15);
		World.ToMenu();
		// After the EmergencyShutdown object is gone, the app has neither quit nor opened a URL,
		// and the menu is reached.
		Assert.False(Host.quit);
		Assert.Empty(Application.openedURLs);
		Assert.NotNull(GameObject.Find("Play"));
		World.NoErrors();
	}

	[Fact]
	public void MainMenu()
	{
		World.Start();
		World.ToMenu();
		// The new-player form only appears once Play is tapped.
		Assert.Null(GameObject.Find("NewPlayer"));
		World.Tap("Hard");
		// Hard stores 3 (Medium stores 2 in PickPlayerDifficultyLevelAndStart).
		Assert.Equal(3, PlayerPrefs.GetInt("DIFFICULTY"));
		World.Tap("Sound");
		Assert.Equal(0, PlayerPrefs.GetInt("SOUNDS"));
		Assert.Equal("Sound off", GameObject.Find("SoundText").GetComponent<SpriteText>().Text);
		Assert.False(GameObject.Find("Menu").audio.isPlaying);
		World.Tap("NextShooter");
		// One tap on NextShooter stores BlackGuy2 and swaps the shown shooter model.
		Assert.Equal((int)CharacterManager.TYPE.BlackGuy2, PlayerPrefs.GetInt("SHOOTER"));
		Assert.NotNull(GameObject.Find("ShooterBlackGuy2"));
		Assert.Null(GameObject.Find("ShooterBlackGuy1"));
		World.Tap("Play");
		Assert.Null(GameObject.Find("Play"));
		Assert.NotNull(GameObject.Find("NewPlayer"));
		// Escape while the new-player form is up quits the app.
		Program.Command(new[] { "key", "Escape" });
		Assert.True(Host.quit);
		World.NoErrors();
	}

	[Fact]
	public void CreateAPlayer()
	{
		World.Start();
		World.ToMenu();
		World.Tap("Play");
		World.Run(0.2f);
		Program.Command(new[] { "type", "NewPlayerName", "Ann" });
		World.Tap("NewPlayerOK");
		World.Run(0.2f);
		// Each name is stored behind a ';', so one player gives ";Ann"; creating a player does not
		// make it the current one.
		Assert.Equal(";Ann", PlayerPrefs.GetString("PLAYERS"));
		Assert.Equal("", PlayerPrefs.GetString("CURRENTPLAYER"));
		Assert.Null(GameObject.Find("NewPlayerOK"));
		Assert.Equal(new[] { "Ann" }, Items(Menu.manager.listPlayers));
		World.NoErrors();
	}

	[Fact]
	public void PickPlayerDifficultyLevelAndStart()
	{
		World.Start();
		// Set before ToMenu so that the menu lists both players.
		PlayerPrefs.SetString("PLAYERS", ";Ann;Bob");
		World.ToMenu();
		World.Tap("Medium");
		World.Tap("Play");
		World.Tap("Bob");
		Assert.Equal("Bob", PlayerPrefs.GetString("CURRENTPLAYER"));
		Assert.NotNull(GameObject.Find("EnvironmentBack"));
		World.Tap("Beach");
		World.Run(1);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("DIFFICULTY"));
		// The -1 defaults make a missing key fail; tapping Beach starts at level 0.
		Assert.Equal(0, PlayerPrefs.GetInt("LEVEL_START", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("LEVEL", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL_REACHED_FROM_MENU"));
		World.NoErrors();
	}

	[Fact]
	public void Scores()
	{
		World.Start();
		World.ToGame(0, 2, "Ann");
		GameManager.manager.IncreaseScore(120);
		World.Tap("Back");
		World.Tap("MenuInGameMenu");
		World.ToMenu();
		// Another player's stored entry is added after the game, so the score list has to show it
		// beside Ann's own score.
		PlayerPrefs.SetString("INFOSKLOOB_0", "Zed|300");
		Assert.Equal(120, PlayersManager.manager.currentPlayerBestScore);
		Assert.Equal(120, PlayersManager.manager.currentPlayerLatestScore);
		Assert.Equal(120, PlayerPrefs.GetInt("BESTSCORE"));
		World.Tap("Scores");
		// 300 comes before 120, and the stored entry's text carries its own suffix.
		Assert.Equal(new[] { "Zed (K) 300", "Ann 120" }, Items(Menu.manager.listScores));
		World.NoErrors();
	}

	[Fact]
	public void AchievementsAndMissions()
	{
		World.Start();
		PlayerPrefs.SetInt("ACHIEVEMENT_MANAGER_START_DATE", 0);
		World.ToGame();
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_PICKUP_TRUNK", 1);
		// 120 of the 1,000 cumulative points shows as 12 % in the mission list, while the single
		// trunk pickup completes its achievement at once.
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GAMEPLAY_1000_CUMMULATIVE_POINTS", 120);
		Assert.Equal(1, PlayerPrefs.GetInt("GARAGE_PICKUP_TRUNK_OVER"));
		Assert.Equal("In the trunk", GameObject.Find("AchievementTitle").GetComponent<SpriteText>().Text);
		World.RunUntil(() => GameObject.Find("AchievementTitle") == null, 10);
		World.Tap("Back");
		World.Tap("MenuInGameMenu");
		World.ToMenu();
		World.Tap("Missions");
		// Only the trunk mission is complete, so the count is 1.
		Assert.Equal("1 / 45 Missions accomplished", GameObject.Find("MissionsAccomplished").GetComponent<SpriteText>().Text);
		Assert.Contains("In the trunk\nDrop the ball into the pickup\naccomplished", Items(Menu.manager.statsMissionsPanel.listMissions));
		Assert.Contains("1,000 points\nScore 1,000 points in all\n12 %", Items(Menu.manager.statsMissionsPanel.listMissions));
		World.Tap("MissionsBack");
		Assert.NotNull(GameObject.Find("Play"));
		World.NoErrors();
	}

	[Fact]
	public void MoreGamesCatalog()
	{
		string url;
		// A local HttpListener serves the replies; World.Start(url) points the game's remote
		// requests at it.
		HttpListener listener = World.Server(out url);
		Application.openedURLs.Clear();
		World.Start(url);
		string one = Path.Combine(Application.persistentDataPath, "one.png");
		// Waits until both the downloaded image file and the catalog names are stored.
		World.RunUntil(() => File.Exists(one) && PlayerPrefs.HasKey("CATALOG_NAMES"), 20);
		Assert.Equal("Sample One|Sample Two", PlayerPrefs.GetString("CATALOG_NAMES"));
		World.ToMenu();
		World.Tap("Catalog");
		// Presses the catalog entry by its button text in the immediate-mode GUI.
		GUI.Press("First sample game");
		World.Run(0.2f);
		Assert.Equal(new[] { "market://details?id=com.example.one" }, Application.openedURLs);
		World.Tap("MoreGamesList");
		World.Tap("Second sample game");
		Assert.Equal("market://details?id=com.example.two", Application.openedURLs[1]);
		listener.Stop();
		World.NoErrors();
	}

	[Fact]
	public void RemoteGameParameters()
	{
		string url;
		HttpListener listener = World.Server(out url);
		World.Start(url);
		World.RunUntil(() => PlayerPrefs.HasKey("BALLS_IN_STOCK"), 20);
		World.ToMenu();
		listener.Stop();
		// The served reply adds 5 balls to the default stock.
		Assert.Equal(GameParameters.manager.defaultBallsInStock + 5, GameParameters.manager.ballsInStock);
		Assert.True(GameParameters.manager.displayMsgInGame);
		Assert.Equal("Sample message during the game", GameParameters.manager.textToDisplayInGame);
		// A fresh install whose reply (UNLOCK_LEVELS 0) came before the menu still starts at the first level.
		Assert.Equal(0, PlayerPrefs.GetInt("REACHEDLEVEL"));
		World.NoErrors();
	}

	[Fact]
	public void StartOrReplayAGame()
	{
		World.Start();
		// Even with 1 stored in BALLS_IN_STOCK, the game below opens with 3 balls.
		PlayerPrefs.SetInt("BALLS_IN_STOCK", 1);
		World.ToGame(0, 2);
		Assert.NotNull(GameObject.Find("BEACH(Clone)"));
		Assert.NotNull(ShooterManager.manager.shooter.GetComponent<Character>());
		Assert.Equal(3, GameManager.manager.nBallsLeft);
		Assert.Equal("3", GameObject.Find("BallsText").GetComponent<SpriteText>().Text);
		World.StartShooting();
		// A straight upward swipe, followed by a wait of up to 6 for it to score.
		World.Swipe(0, 250);
		World.RunUntil(() => GameManager.manager.score > 0, 6);
		World.Tap("Back");
		World.Tap("MenuInGameReplay");
		World.Run(1.5f);
		// Replay brings score and combo back to 0, shows the level intro again and closes the
		// in-game menu.
		Assert.Equal(0, GameManager.manager.score);
		Assert.Equal(0, GameManager.manager.combo);
		Assert.NotNull(GameObject.Find("LevelIntro(Clone)/Start"));
		Assert.Null(GameObject.Find("MenuInGame(Clone)"));
		World.NoErrors();
	}
}
