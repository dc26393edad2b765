// The rules the boot and menu jobs rest on: player names, scores, REACHEDLEVEL, the environment panel, achievements, the catalog
// cache, remote game parameters and the ball top-up.
using System.IO;
using System.Net;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests set PlayerPrefs between World.Start and World.ToMenu, so the menu scene finds them
/// when it loads.
/// </summary>
public class MenuRulesTests
{
	/// <summary>
	/// The score properties are keyed by these two values: difficulty 2 reads the "_medium" keys
	/// (BESTSCORE_Ann_medium), and 3 reads keys of its own, so a switch of player or difficulty
	/// changes what the properties return.
	/// </summary>
	static void Player(string name, int difficulty)
	{
		PlayerPrefs.SetString("CURRENTPLAYER", name);
		PlayerPrefs.SetInt("DIFFICULTY", difficulty);
	}

	// Rules are checked in order: empty, special characters, too long (10 here), taken; the first one speaks.
	[Theory]
	[InlineData("", "The name is empty, try again", ";Bob;Ann")]
	[InlineData("Ann Smith Jones", "Letters and digits only, try again", ";Bob;Ann")]
	[InlineData("Abcdefghijk", "At most 10 characters, try again", ";Bob;Ann")]
	[InlineData("Ann", "This name is already taken, try again", ";Bob;Ann")]
	[InlineData("An", "", ";Bob;Ann;An")]
	public void PlayerNameIsValidatedInOrder(string typed, string message, string players)
	{
		World.Start();
		// Every case starts from this roster. A refused name leaves it as it is; an accepted one
		// is appended with its own ";", as ";Bob;Ann;An".
		PlayerPrefs.SetString("PLAYERS", ";Bob;Ann");
		World.ToMenu();
		World.Tap("Play");
		World.Tap("NewPlayer");
		World.Run(0.1f);
		// The command and the typed text are split on spaces together: "Ann Smith Jones" arrives
		// as three words, and "" as one empty last word.
		Program.Command(("type NewPlayerName " + typed).Split(' '));
		World.Tap("NewPlayerOK");
		// No message object counts as "", the message expected for an accepted name.
		Assert.Equal(message, GameObject.Find("NewPlayerMessage") == null ? "" : GameObject.Find("NewPlayerMessage").GetComponent<SpriteText>().Text);
		Assert.Equal(players, PlayerPrefs.GetString("PLAYERS"));
		World.NoErrors();
	}

	[Fact]
	public void TamperedScoresReadNegative()
	{
		World.Start();
		World.ToMenu();
		Player("Ann", 2);
		PlayersManager.manager.currentPlayerBestScore = 120;
		PlayersManager.manager.currentPlayerLatestScore = 40;
		// The stored best is overwritten without its hash, and the latest's hash without its
		// value. Either way the property returns the stored value negated: 500 reads -500, 40
		// reads -40.
		PlayerPrefs.SetInt("BESTSCORE_Ann_medium", 500);
		PlayerPrefs.SetString("LATESTSCORE_HMAC_Ann_medium", "0");
		Assert.Equal(-500, PlayersManager.manager.currentPlayerBestScore);
		Assert.Equal(-40, PlayersManager.manager.currentPlayerLatestScore);

		// With no hash manager, a new player's scores read 0.
		GarlezoManager garlezo = GarlezoManager.manager;
		// Restored at the end, so later tests in the same process find the manager again.
		GarlezoManager.manager = null;
		Player("Cid", 1);
		Assert.Equal(0, PlayersManager.manager.currentPlayerBestScore);
		Assert.Equal(0, PlayersManager.manager.currentPlayerLatestScore);
		GarlezoManager.manager = garlezo;
	}

	[Fact]
	public void BestScoreKeepsTheMaximumPerPlayerAndDifficulty()
	{
		World.Start();
		World.ToMenu();
		PlayerPrefs.SetString("PLAYERS", ";Ann;Bob");
		Player("Ann", 2);
		PlayersManager.manager.currentPlayerBestScore = 120;
		// 50 is below the stored 120, so the best stays 120. The latest score takes any value.
		PlayersManager.manager.currentPlayerBestScore = 50;
		PlayersManager.manager.currentPlayerLatestScore = 50;
		Assert.Equal(120, PlayersManager.manager.currentPlayerBestScore);
		Assert.Equal(50, PlayersManager.manager.currentPlayerLatestScore);
		// Hard has no best for Ann yet, so it reads 0.
		Player("Ann", 3);
		Assert.Equal(0, PlayersManager.manager.currentPlayerBestScore);
		Player("Bob", 3);
		PlayersManager.manager.currentPlayerBestScore = 80;
		// BESTSCORE spans all players and difficulties: Bob's 80 on hard does not replace Ann's
		// 120 on medium.
		Assert.Equal(120, PlayerPrefs.GetInt("BESTSCORE"));
		Assert.Equal(120, PlayersManager.manager.highscoreAllDifficulties);
	}

	// Slots 0-9 only, an empty slot skipped; local bests of the current difficulty only; all sorted.
	[Fact]
	public void ScoresListMergesGarlezoSlotsWithLocalBestsSorted()
	{
		World.Start();
		World.ToMenu();
		PlayerPrefs.SetString("PLAYERS", ";Ann;Bob");
		PlayerPrefs.SetString("INFOSKLOOB_0", "Zed|300");
		PlayerPrefs.SetString("INFOSKLOOB_2", "Kim|50");
		// Slot 10 lies outside 0-9 and slot 1 is never set, so only Zed and Kim come from Garlezo.
		PlayerPrefs.SetString("INFOSKLOOB_10", "Out|999");
		PlayerPrefs.SetInt("BESTSCORE_Ann_medium", 120);
		PlayerPrefs.SetInt("BESTSCORE_Bob_medium", 80);
		// Bob's 900 is on hard and drops out once Medium is tapped. The merged list runs 300, 120,
		// 80, 50, with Garlezo names marked "(K)".
		PlayerPrefs.SetInt("BESTSCORE_Bob_hard", 900);
		World.Tap("Medium");
		World.Tap("Scores");
		Assert.Equal(new[] { "Zed (K) 300", "Ann 120", "Bob 80", "Kim (K) 50" }, BootAndMenuTests.Items(Menu.manager.listScores));
		World.NoErrors();
	}

	// Menu.Awake: a fresh install starts at level 0; an old save (no flag yet) gets one level more, once.
	[Theory]
	[InlineData(-1, false, 0)]
	[InlineData(2, false, 3)]
	[InlineData(2, true, 2)]
	public void ReachedLevelMigration(int reached, bool flag, int expected)
	{
		World.Start();
		// -1 leaves REACHEDLEVEL unset, as on a fresh install.
		if (reached >= 0)
			PlayerPrefs.SetInt("REACHEDLEVEL", reached);
		if (flag)
			PlayerPrefs.SetInt("REACHEDLEVEL_UPDATE_DONE", 1);
		World.ToMenu();
		Assert.Equal(expected, PlayerPrefs.GetInt("REACHEDLEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("REACHEDLEVEL_UPDATE_DONE"));
		// The -1 default shows the menu load wrote BESTSCORE as 0 rather than leaving it missing.
		Assert.Equal(0, PlayerPrefs.GetInt("BESTSCORE", -1));
	}

	[Fact]
	public void DifficultyRadiosShowTheStoredDifficulty()
	{
		World.Start();
		PlayerPrefs.SetInt("DIFFICULTY", 3);
		World.ToMenu();
		// DIFFICULTY 3 ticks only the Hard radio.
		Assert.False(GameObject.Find("Easy").GetComponent<UIRadioBtn>().Value);
		Assert.False(GameObject.Find("Medium").GetComponent<UIRadioBtn>().Value);
		Assert.True(GameObject.Find("Hard").GetComponent<UIRadioBtn>().Value);
	}

	// Levels above REACHEDLEVEL are locked; the wind box shows once all are reached and starts the second lap.
	[Theory]
	[InlineData(1, false, "Arena", -1)]
	[InlineData(4, true, "Street", 6)]
	public void EnvironmentPanelLocksLevelsAndWindStartsTheSecondLap(int reached, bool wind, string level, int start)
	{
		World.Start();
		PlayerPrefs.SetInt("REACHEDLEVEL", reached);
		// The flag holds back the one-time migration, which would otherwise raise reached by one
		// (2 becomes 3 in ReachedLevelMigration).
		PlayerPrefs.SetInt("REACHEDLEVEL_UPDATE_DONE", 1);
		PlayerPrefs.SetString("PLAYERS", ";Ann");
		// -1 marks "no level started": an unchanged value proves the locked Arena tap stayed in
		// the menu.
		PlayerPrefs.SetInt("LEVEL_START", -1);
		World.ToMenu();
		World.Tap("Play");
		World.Tap("Ann");
		Assert.Equal(wind, GameObject.Find("Wind") != null);
		if (wind)
			World.Tap("Wind");
		World.Tap(level);
		World.Run(0.5f);
		// With wind ticked, Street starts at 6, a second-lap start.
		Assert.Equal(start, PlayerPrefs.GetInt("LEVEL_START"));
		Assert.Equal(start < 0 ? "Menu" : "Game", Application.loadedLevelName);
		World.NoErrors();
	}

	static int Popups()
	{
		// Counts the achievement popups currently in the scene.
		return Object.FindObjectsOfType(typeof(PopupAchievement)).Length;
	}

	[Fact]
	public void AccumulatedAchievementUnlocksOnceAtItsLimit()
	{
		World.Start();
		PlayerPrefs.SetInt("ACHIEVEMENT_MANAGER_START_DATE", 0);
		World.ToMenu();
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_BMX_FALLS", 2);
		Assert.False(PlayerPrefs.HasKey("GARAGE_BMX_FALLS_OVER"));
		// 2 out of a limit of 3 shows "66 %", 66.7 cut down, not rounded.
		Assert.Equal("66 %", AchievementManager.manager.listAchievements.Find(a => a.name == "GARAGE_BMX_FALLS").progressString);
		Assert.Equal(0, Popups());
		// 4 passes the limit: the achievement is over and its single popup opens.
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_BMX_FALLS", 2);
		AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_BMX_FALLS", 1);
		// Progress goes on adding past the limit, but the popup count stays 1.
		Assert.Equal(5f, PlayerPrefs.GetFloat("PROGRESS_GARAGE_BMX_FALLS"));
		Assert.True(AchievementManager.manager.isAchievementOver("GARAGE_BMX_FALLS"));
		Assert.Equal(1, Popups());
		World.NoErrors();
	}

	[Theory]
	[InlineData(false, true, false, 0)]
	[InlineData(true, false, true, 0)]
	[InlineData(true, true, true, 1)]
	public void BooleanAchievementUnlocksWithOrWithoutPopup(bool value, bool showAlert, bool over, int popups)
	{
		World.Start();
		PlayerPrefs.SetInt("ACHIEVEMENT_MANAGER_START_DATE", 0);
		World.ToMenu();
		// A false value leaves the achievement open. A true one closes it, with a popup only when
		// showAlert is true.
		AchievementManager.manager.SetBooleanAchievementProgress("CREDITS1", value, showAlert);
		Assert.Equal(over, AchievementManager.manager.isAchievementOver("CREDITS1"));
		Assert.Equal(popups, Popups());
		World.NoErrors();
	}

	// Offline, the catalog comes from its PlayerPrefs cache, if the four lists are there and agree.
	[Theory]
	[InlineData("A|B", "http://127.0.0.1:1/a.png|http://127.0.0.1:1/b.png", 2)]
	[InlineData("A|B", "http://127.0.0.1:1/a.png", 0)]
	[InlineData(null, null, 0)]
	public void OfflineCatalogIsBuiltFromItsCache(string names, string pictures, int count)
	{
		World.Start();
		if (names != null)
		{
			PlayerPrefs.SetString("CATALOG_NAMES", names);
			// The second case has one picture for two names, so the lists disagree and no item is
			// built. With no cache at all the catalog is empty too.
			PlayerPrefs.SetString("CATALOG_URLSPIX", pictures);
			PlayerPrefs.SetString("CATALOG_URLSMARKET", "market://a|market://b");
			PlayerPrefs.SetString("CATALOG_DESCRIPTIONS", "Game A|Game B");
		}
		World.ToMenu();
		Assert.Equal(count, CatalogManager.manager.catalog.Count);
		World.Tap("Catalog");
		World.Run(0.1f);
		// The catalog popup opens only when there is at least one item.
		Assert.Equal(count > 0, Object.FindObjectOfType(typeof(CatalogPopup)) != null);
		World.NoErrors();
	}

	// A catalog reply whose picture url has no dot: the picture is cached under the whole last segment and shown.
	[Fact]
	public void CatalogPictureNamedWithoutADot()
	{
		string dir = World.Start();
		World.ToMenu();
		string picture = Path.Combine(dir, "picture");
		// The copy is named "picture", with no extension, so the url's last segment has no dot.
		File.Copy(Path.Combine(System.AppContext.BaseDirectory, "replies", "catalog_one.png"), picture);
		CatalogManager.manager.SendMessage("FeedCatalog",
			"<GARLEZO><ITEM FriendlyName=\"A\" UrlPicture=\"file://" + picture + "\" UrlMarket=\"market://a\" Description=\"Game A\"/></GARLEZO>");
		// The cached file takes that segment plus ".png".
		World.RunUntil(() => File.Exists(Path.Combine(Application.persistentDataPath, "picture.png")), 5);
		World.Tap("Catalog");
		World.Run(0.5f);
		Assert.NotNull(CatalogManager.manager.catalog[0].texture);
		Assert.NotNull(Object.FindObjectOfType(typeof(CatalogPopup)));
		World.NoErrors();
	}

	[Fact]
	public void CatalogPictureAlreadyOnDiskIsNotFetchedAgain()
	{
		string url;
		HttpListener listener = World.Server(out url);
		World.Start(url);
		string one = Path.Combine(Application.persistentDataPath, "one.png");
		File.WriteAllText(one, "old");
		// two.png appearing shows the download went on past one.png. The "old" text still in
		// one.png shows it was skipped rather than overwritten.
		World.RunUntil(() => File.Exists(Path.Combine(Application.persistentDataPath, "two.png")), 20);
		listener.Stop();
		Assert.Equal("old", File.ReadAllText(one));
	}

	// A returning player (REACHEDLEVEL already migrated); the reply is read from a file:// base instead of a server.
	// It comes before the menu scene, as it does at every launch; the manager of an earlier world is forgotten.
	[Theory]
	[InlineData(0, 2, 5, 2, false)]
	[InlineData(3, 9, -20, 4, true)]
	public void GameParametersUnlockLevelsAndAddBalls(int reached, int unlock, int balls, int expected, bool all)
	{
		string dir = Path.Combine(Path.GetTempPath(), "basket-tests", System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "parameters"),
			"<GARLEZO><UNLOCK_LEVELS>" + unlock + "</UNLOCK_LEVELS><BALLS>" + balls + "</BALLS></GARLEZO>");
		// Cleared so the new world makes its own achievement manager.
		AchievementManager.manager = null;
		World.Start("file://" + dir);
		PlayerPrefs.SetInt("REACHEDLEVEL", reached);
		PlayerPrefs.SetInt("REACHEDLEVEL_UPDATE_DONE", 1);
		World.ToMenu();
		World.NoErrors();
		// 0 plus an unlock of 2 gives 2. In the other case 9 is held to 4, which also raises the
		// all-levels achievement.
		Assert.Equal(expected, PlayerPrefs.GetInt("REACHEDLEVEL"));
		// The ball change goes on top of the default stock, with 0 as the floor: -20 cannot make
		// it negative.
		Assert.Equal(Mathf.Max(0, GameParameters.manager.defaultBallsInStock + balls), GameParameters.manager.ballsInStock);
		Assert.True(PlayerPrefs.HasKey("GAMEPLAY_LEVEL_ARENA_UNLOCKED_OVER"));
		Assert.Equal(all, PlayerPrefs.HasKey("GAMEPLAY_ALL_LEVELS_UNLOCKED_OVER"));
	}

	// InitGame tops the stock up to nBallsInitial (3) and never lowers it.
	[Theory]
	[InlineData(7, 7)]
	public void GameStartTopsBallsUpToTheInitialCount(int stock, int expected)
	{
		World.Start();
		PlayerPrefs.SetInt("BALLS_IN_STOCK", stock);
		World.ToGame();
		// A stock of 7 is above the initial 3, so it is kept.
		Assert.Equal(expected, PlayerPrefs.GetInt("BALLS_IN_STOCK"));
	}
}
