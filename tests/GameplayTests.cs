// One test per game-scene job, played through the start's scenes with swipes and taps.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests
{
	static string Text(string name)
	{
		return GameObject.Find(name).GetComponent<SpriteText>().Text;
	}

	static void WaitForShot()
	{
		World.RunUntil(() => ShooterManager.manager.step == ShooterManager.STEP.wait, 20);
		World.Run(0.3f); // the ball back in the hands, the camera behind the shooter
	}

	// Plays until the shot is over: through the hoop (scored) or the ball lost.
	static void SwipeAndScore(float dy = 250)
	{
		int n = GameManager.manager.nShotsSucccessful;
		World.Swipe(0, dy);
		World.RunUntil(() => GameManager.manager.nShotsSucccessful > n, 8);
	}

	[Fact]
	public void ThrowBySwipingAndScoreABasket()
	{
		World.Start();
		World.ToGame(0, 2);
		World.StartShooting();
		AudioSource.played.Clear();
		SwipeAndScore();
		// 10 points x 2 (medium): label, popup, best score, combo, shot count and the shooter's cheer
		Assert.Equal(20, GameManager.manager.score);
		Assert.Equal("20", Text("ScoreText"));
		Assert.Equal("+10 pts x2", ((AnimatedScore)UnityEngine.Object.FindObjectOfType(typeof(AnimatedScore))).text);
		Assert.Equal(20, PlayersManager.manager.currentPlayerBestScore);
		Assert.Equal(1, GameManager.manager.combo);
		Assert.Equal(1, GameManager.manager.nShots);
		Assert.Contains("GUY_YES", AudioSource.played);
		Assert.Equal(20f, AchievementManager.manager.GetAccumulateAchievementProgress("GAMEPLAY_100_CUMMULATIVE_POINTS"));
		World.NoErrors();
	}

	[Fact]
	public void MissTimeoutAndGameOver()
	{
		World.Start();
		World.ToGame(0, 1);
		World.StartShooting();
		// no swipe: the timer runs out, the kite dives and a ball is lost
		World.RunUntil(() => GameManager.manager.nBallsLeft == 2, 25);
		Assert.Equal("2", Text("BallsText"));
		WaitForShot();
		// no ball left: a sideways swipe misses, a tap skips the rest and the game is over
		GameManager.manager.nBallsLeft = 0;
		World.Swipe(250, 0);
		World.RunUntil(() => ShooterManager.manager.step == ShooterManager.STEP.shoot2, 3);
		Input.Tap(new Vector2(240, 100));
		World.RunUntil(() => GameManager.manager.isGameOverPopupDisplayed, 3);
		World.Run(0.5f);
		Assert.Equal(ShooterManager.STEP.none, ShooterManager.manager.step);
		Assert.Equal("0", Text("GameOverScore"));
		Assert.Equal("0 %", Text("GameOverAccuracy"));
		World.NoErrors();
	}

	[Fact]
	public void NextLevel()
	{
		World.Start();
		World.ToGame(0, 1);
		World.StartShooting();
		for (int i = 0; i < 3; i++)
		{
			SwipeAndScore();
			if (i < 2)
				WaitForShot();
		}
		// the last shot scored: the street's intro, one bonus ball, LEVEL and REACHEDLEVEL advance
		World.RunUntil(() => LevelManager.manager.initialScreenIsDisplayed, 10);
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("REACHEDLEVEL"));
		Assert.True(PlayerPrefs.HasKey("GAMEPLAY_LEVEL_STREET_UNLOCKED_OVER"));
		Assert.Equal(4, GameManager.manager.nBallsLeft);
		World.Run(1.2f);
		Assert.NotNull(GameObject.Find("STREET(Clone)"));
		Assert.Null(GameObject.Find("BEACH(Clone)"));
		World.Tap("Start");
		World.Run(0.5f);
		Assert.Equal(ShooterManager.STEP.wait, ShooterManager.manager.step);
		Assert.Equal("1/3", Text("ShotsText"));
		World.NoErrors();
	}

	[Fact]
	public void ShooterDefendersAndThief()
	{
		World.Start();
		World.ToGame(2, 1);
		World.StartShooting();
		// the shooter from CharacterManager, under the ShooterManager, with its shadow
		GameObject shooter = ShooterManager.manager.shooter;
		Assert.Equal("BlackGuy1(Clone)", shooter.name);
		Assert.Equal(ShooterManager.manager.transform, shooter.transform.parent);
		Assert.Equal(CharacterManager.SEXE.man, shooter.GetComponent<Character>().sexe);
		// first lap: one defender, another character, standing between basket and shooter; it is the thief
		Defender left = DefendersManager.manager.leftDefender;
		Assert.NotEqual(CharacterManager.TYPE.none, left.type);
		Assert.NotEqual(CharacterManager.TYPE.BlackGuy1, left.type);
		Assert.Equal(CharacterManager.TYPE.none, DefendersManager.manager.rightDefender.type);
		World.Run(0.2f);
		Vector3 d = left.transform.position, s = ShooterManager.manager.transform.position;
		Assert.InRange(new Vector2(d.x, d.z).magnitude, 0.5f, 0.7f);
		Assert.True(Vector3.Dot(d, s) > 0);
		DefenderThief thief = left.GetComponentInChildren<DefenderThief>();
		Assert.NotNull(thief);
		// timeout: the thief runs to the ball and takes it in its hands; a ball is lost
		AudioSource.played.Clear();
		World.RunUntil(() => GameManager.manager.nBallsLeft == 2, 25);
		Assert.Contains("SHOOTER_RUN", AudioSource.played);
		Assert.True(thief.animStarted);
		World.NoErrors();
	}

	[Fact]
	public void LevelPropsAndAssists()
	{
		World.Start();
		World.ToGame(2, 1);
		World.StartShooting();
		AudioSource.played.Clear();
		// a shot that goes astray and hits the pom-pom girl: she heads the ball into the basket for a x2 bonus
		World.Swipe(250, 0);
		World.RunUntil(() => ShooterManager.manager.step == ShooterManager.STEP.shoot2, 3);
		GameObject girl = GameObject.Find("PomPomGirl");
		ShooterManager.manager.ball.position = girl.transform.position + Vector3.up;
		World.RunUntil(() => GameManager.manager.score > 0, 6);
		Assert.Contains("POMPOM_REACTION", AudioSource.played);
		Assert.Equal(20, GameManager.manager.score);
		Assert.Contains("Bonus x2", ((AnimatedScore)UnityEngine.Object.FindObjectOfType(typeof(AnimatedScore))).text);
		Assert.Equal(1f, AchievementManager.manager.GetAccumulateAchievementProgress("GYMNASE_GIRL_SCORES"));
		World.NoErrors();
	}

	static string[] AudioSourcesPlaying()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(AudioSource)).Cast<AudioSource>()
			.Where(a => a.isPlaying && a.clip != null).Select(a => a.clip.name).ToArray();
	}

	[Fact]
	public void WindAndBasketSize()
	{
		World.Start();
		World.ToGame(5, 1); // the beach on the second lap: wind when it is on
		PlayerPrefs.SetInt("ACTIVATE_WIND", 1);
		World.StartShooting();
		Assert.Equal(2f, Math.Abs(WeatherManager.manager.wind));
		// easy: the basket, its hoop included, is 1.3 times bigger
		Assert.Equal(1.3f, GameObject.Find("colliderUp").transform.lossyScale.x, 3);
		Assert.Equal(0.23f * 1.3f, SetBasketSize.manager.radius, 3);
		// the wind pushes the flying ball sideways: 0.5 x wind m/s each second
		World.Swipe(0, 250);
		World.RunUntil(() => ShooterManager.manager.step == ShooterManager.STEP.shoot2, 3);
		Rigidbody ball = ShooterManager.manager.ball.rigidbody;
		Vector3 right = ShooterManager.manager.transform.right, v = ball.velocity;
		World.Run(0.5f);
		Assert.Equal(WeatherManager.manager.wind * 0.25f, Vector3.Dot(ball.velocity - v, right), 1);
		World.NoErrors();
	}

	[Fact]
	public void CameraFollowsAndCruises()
	{
		World.Start();
		World.ToGame(0, 1);
		World.StartShooting();
		Camera cam = Camera.main;
		Vector3 s = ShooterManager.manager.transform.position;
		// behind the shooter (3 m, away from the basket) and 2.5 m up
		Assert.Equal(2.5f, cam.transform.position.y, 2);
		Assert.Equal(3f, new Vector2(cam.transform.position.x - s.x, cam.transform.position.z - s.z).magnitude, 2);
		Assert.True(cam.transform.position.z < s.z);
		// throw: a cruise moves it back and widens the view; a basket: the success cruise
		World.Swipe(0, 250);
		World.Run(0.5f);
		Assert.NotNull(cam.GetComponent<CameraCruise>());
		World.RunUntil(() => GameManager.manager.score > 0, 6);
		World.Run(1);
		Assert.InRange(cam.fieldOfView, 50.5f, 60f);
		Assert.InRange(cam.transform.position.y, 2.01f, 2.49f);
		// next shot: back behind the shooter with the start view
		WaitForShot();
		World.Run(0.1f);
		Assert.Null(cam.GetComponent<CameraCruise>());
		Assert.Equal(50f, cam.fieldOfView);
		Assert.Equal(2.5f, cam.transform.position.y, 2);
		World.NoErrors();
	}

	[Fact]
	public void InGameHelpAndSwipeHint()
	{
		World.Start();
		World.ToGame(0, 1);
		PlayerPrefs.SetInt("LEVEL_REACHED_FROM_MENU", 1); // as a level tap in the menu sets it
		World.Tap("Start");
		World.Run(3);
		// the help panel holds the timer; "never show again" raises its flag and starts the shot
		Assert.NotNull(GameObject.Find("HelpNeverShowAgain"));
		Assert.Equal(10f, ShooterManager.manager.shootTimer);
		World.Tap("HelpNeverShowAgain");
		World.Run(1);
		Assert.Null(GameObject.Find("HelpNeverShowAgain"));
		Assert.Equal(1, PlayerPrefs.GetInt("FLAG_NEVERSHOWAGAIN_INGAME_HELP1"));
		Assert.Equal(ShooterManager.STEP.wait, ShooterManager.manager.step);
		// the swipe hint after 2 s of waiting, its time added up until the maximum (10 s)
		GameObject hint = ShooterManager.manager.slidingForthFingerTip.gameObject;
		Assert.False(hint.activeSelf);
		World.Run(1.5f);
		Assert.True(hint.activeSelf);
		Assert.InRange(PlayerPrefs.GetFloat("TIME_DISPLAY_GODFINGER"), 0.2f, 0.6f);
		PlayerPrefs.SetFloat("TIME_DISPLAY_GODFINGER", 10);
		World.Run(0.1f);
		Assert.False(hint.activeSelf);
		// the next game from the menu shows no help any more
		World.Tap("Back");
		World.Tap("MenuInGameReplay");
		PlayerPrefs.SetInt("LEVEL_REACHED_FROM_MENU", 1);
		World.Run(1.5f);
		World.Tap("Start");
		World.Run(0.5f);
		Assert.Null(GameObject.Find("HelpOK"));
		Assert.Equal(ShooterManager.STEP.wait, ShooterManager.manager.step);
		World.NoErrors();
	}

	[Fact]
	public void PauseMenu()
	{
		World.Start();
		World.ToGame(0, 1);
		World.StartShooting();
		World.Tap("Back");
		World.Run(0.3f);
		// paused: the timer stops
		float timer = ShooterManager.manager.shootTimer;
		World.Run(2);
		Assert.True(GameManager.manager.isMenuDisplayed);
		Assert.Equal(timer, ShooterManager.manager.shootTimer);
		Assert.Equal(LANG.manager.TEXT("SOUND_ON"), Text("MenuInGameSoundText"));
		World.Tap("MenuInGameSound");
		Assert.Equal(0, PlayerPrefs.GetInt("SOUNDS"));
		Assert.Equal(LANG.manager.TEXT("SOUND_OFF"), Text("MenuInGameSoundText"));
		Assert.Equal(0f, AudioListener.volume);
		World.Tap("MenuInGameSound");
		Assert.Equal(1, PlayerPrefs.GetInt("SOUNDS"));
		World.Tap("MenuInGameMarket");
		Assert.NotNull(MarketPopup.manager);
		World.Tap("MarketBack");
		World.Run(0.5f);
		// continue: the timer runs again
		World.Tap("MenuInGameContinue");
		World.Run(1);
		Assert.False(GameManager.manager.isMenuDisplayed);
		Assert.True(ShooterManager.manager.shootTimer < timer - 0.5f);
		// replay: score and intro again; menu: back to the menu scene
		World.Tap("Back");
		World.Tap("MenuInGameReplay");
		World.Run(0.1f);
		Assert.True(LevelManager.manager.initialScreenIsDisplayed);
		Assert.False(GameManager.manager.isMenuDisplayed);
		World.Tap("Back");
		World.Tap("MenuInGameMenu");
		World.Run(0.5f);
		Assert.Equal("Menu", Application.loadedLevelName);
		World.NoErrors();
	}

	[Fact]
	public void Sounds()
	{
		World.Start();
		AudioSource.played.Clear();
		World.ToGame(2, 1);
		// the gym's crowd ambiance, looping
		Assert.Contains("CROWD_AMBIANCE", AudioSourcesPlaying());
		World.StartShooting();
		SwipeAndScore();
		Assert.Contains("CROWD_HAPPY_2", AudioSource.played);
		// sound off: the game's sounds are silent
		SoundsManager.manager.SwitchSound();
		Assert.Equal(0f, AudioListener.volume);
		AudioSource.played.Clear();
		WaitForShot();
		World.Swipe(250, 0);
		World.RunUntil(() => ShooterManager.manager.step == ShooterManager.STEP.endAnim, 8);
		World.Run(1);
		Assert.False(BasketScoreManager.manager.shotWasSuccessful);
		Assert.DoesNotContain("CROWD_EXCLAMATION_3", AudioSource.played);
		SoundsManager.manager.SwitchSound();
		Assert.Equal(1f, AudioListener.volume);
		World.NoErrors();
	}
}
