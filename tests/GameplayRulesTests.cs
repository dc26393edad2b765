// The rules the game-scene jobs rest on: scoring, the basket rule, ball accounting, swipes, levels, defenders, wind, gags.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test puts the game scene into one case, usually by setting manager fields directly, then
/// checks the outcome and, in most tests, World.NoErrors.
/// </summary>
public class GameplayRulesTests
{
	/// <summary>
	/// Used by every test except NoWindOnTheFirstLapOrWhenItIsOff, which has to set a pref between
	/// ToGame and StartShooting.
	/// </summary>
	static void Begin(int level = 0, int difficulty = 1)
	{
		World.Start();
		World.ToGame(level, difficulty);
		World.StartShooting();
	}

	// The ball in flight passes the hoop's colliders in this order (U up, D down, P panel; * = the ball is released).
	static void Pass(string colliders)
	{
		foreach (char c in colliders)
		{
			// Setting step to shoot2 stands for the release; the letters after it reach
			// OneColliderHasBeenTouched directly, with no physics involved.
			if (c == '*')
				ShooterManager.manager.step = ShooterManager.STEP.shoot2;
			else
				BasketScoreManager.manager.OneColliderHasBeenTouched(c == 'U' ? BasketScoreManager.COLLIDER_TYPE.up
					: c == 'D' ? BasketScoreManager.COLLIDER_TYPE.down : BasketScoreManager.COLLIDER_TYPE.panel);
		}
	}

	// A tap low on the screen while the shooter cheers or sulks: skip to the next shot (or the game over).
	static void TapToSkip()
	{
		// y 100 is well below the top band that TapInTheTopBandDoesNotSkip leaves to the buttons
		// (above 640 of 800 px).
		Input.Tap(new Vector2(240, 100));
		World.Run(0.3f);
	}

	/// <summary>
	/// Rows trace 10 points × difficulty factor (1→x1, 2→x2, 3→x4) × bonus × combo factor (x2 from
	/// a prior combo of 4; 3 gives none): 10 × 2 × 2 × 2 = 80 in the last row.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 1, 10, "+10 pts")]
	[InlineData(3, 0, 1, 40, "+10 pts x4")]
	[InlineData(1, 3, 1, 10, "+10 pts")]
	[InlineData(1, 4, 1, 20, "+10 pts\nCombo x2")]
	[InlineData(2, 5, 2, 80, "+10 pts x2\nBonus x2\nCombo x2")]
	public void ScoreIsPointsTimesDifficultyBonusAndCombo(int difficulty, int combo, int bonus, int expected, string popup)
	{
		Begin(0, difficulty);
		GameManager.manager.combo = combo;
		ShooterManager.manager.specialCoefScore = bonus;
		Pass("*UD");
		Assert.Equal(expected, GameManager.manager.score);
		Assert.Equal(popup, ((AnimatedScore)UnityEngine.Object.FindObjectOfType(typeof(AnimatedScore))).text);
		// Every basket raises the combo by one.
		Assert.Equal(combo + 1, GameManager.manager.combo);
		World.NoErrors();
	}

	/// <summary>
	/// The panel between up and down does not break a basket; down alone, or down before up, scores
	/// nothing.
	/// </summary>
	[Theory]
	[InlineData("*UPD", true)]
	[InlineData("*D", false)]
	[InlineData("*DU", false)]
	[InlineData("UD*D", false)] // up and down while the ball is still in the hands: no basket, and the up is used up
	public void BasketOnlyWhenUpThenDownInFlight(string colliders, bool scored)
	{
		Begin();
		Pass(colliders);
		Assert.Equal(scored, BasketScoreManager.manager.shotWasSuccessful);
		Assert.Equal(scored ? 10 : 0, GameManager.manager.score);
		World.NoErrors();
	}

	[Theory]
	[InlineData(1, false, false, 0)]
	[InlineData(0, true, false, 0)]
	public void GameOverOnlyOnAMissWithZeroBalls(int balls, bool scored, bool over, int ballsAfter)
	{
		Begin();
		GameManager.manager.nBallsLeft = balls;
		if (scored)
			Pass("*UD");
		else
			ShooterManager.manager.step = ShooterManager.STEP.endAnim;
		TapToSkip();
		Assert.Equal(over, GameManager.manager.isGameOverPopupDisplayed);
		Assert.Equal(ballsAfter, GameManager.manager.nBallsLeft);
		// The step is none after a game over, and wait when the next shot is ready.
		Assert.Equal(over ? ShooterManager.STEP.none : ShooterManager.STEP.wait, ShooterManager.manager.step);
		// The lost-ball flag is set only by a miss.
		Assert.Equal(!scored, GameManager.manager.atLeastOneBallHasBeenLost);
		World.NoErrors();
	}

	[Fact]
	public void TapInTheTopBandDoesNotSkip()
	{
		Begin();
		ShooterManager.manager.step = ShooterManager.STEP.endAnim;
		Input.Tap(new Vector2(240, 700)); // above 80 % of 800 px: left to the interface buttons
		World.Run(0.3f);
		Assert.Equal(ShooterManager.STEP.endAnim, ShooterManager.manager.step);
		// The ball count is untouched, so no skip happened.
		Assert.Equal(3, GameManager.manager.nBallsLeft);
	}

	/// <summary>
	/// Rows: the basket lifts the combo to comboBefore + 1; 3 and 6 earn a ball (5→6), 2 and 4 do
	/// not, 10 balls stay at 10, and a combo of 4 or more turns the ball golden.
	/// </summary>
	[Theory]
	[InlineData(2, 5, 6, false)]
	[InlineData(1, 5, 5, false)]
	[InlineData(2, 10, 10, false)]
	[InlineData(3, 5, 5, true)]
	[InlineData(5, 5, 6, true)]
	public void ComboEarnsABallEveryThirdBasketUpToTheMaxAndAGoldenBallAbove3(int comboBefore, int balls, int ballsAfter, bool golden)
	{
		Begin();
		GameManager.manager.combo = comboBefore;
		GameManager.manager.nBallsLeft = balls;
		Pass("*UD");
		TapToSkip();
		Assert.Equal(ShooterManager.STEP.wait, ShooterManager.manager.step);
		Assert.Equal(ballsAfter, GameManager.manager.nBallsLeft);
		Assert.Equal(ballsAfter.ToString(), GameObject.Find("BallsText").GetComponent<SpriteText>().Text);
		// Golden shows both as an AnimateBallMaterial on the ball's mesh and as the golden
		// texture.
		MeshRenderer mesh = ShooterManager.manager.ball.GetComponentInChildren<MeshRenderer>();
		Assert.Equal(golden, mesh.GetComponent<AnimateBallMaterial>() != null);
		Assert.Same(golden ? ShooterManager.manager.textureGoldenBall : ShooterManager.manager.textureBall, mesh.material.mainTexture);
		World.NoErrors();
	}

	[Theory]
	[InlineData(0, 15, true)]
	[InlineData(0, 8, false)] // shorter than 10 px
	[InlineData(60, 250, false)] // starts more than 50 px from the ball
	public void ASwipeThrowsOnlyFromTheBallAndLongerThan10Px(float offset, float length, bool thrown)
	{
		Begin();
		// The ball's screen position is the start of the swipe.
		Vector3 ball = Camera.main.WorldToScreenPoint(ShooterManager.manager.ball.position);
		// A vertical swipe of length pixels that starts offset pixels right of the ball.
		Input.Swipe(new Vector2(ball.x + offset, ball.y), new Vector2(ball.x + offset, ball.y + length));
		World.Run(0.5f);
		// nShots counts throws, so 1 means the swipe threw the ball.
		Assert.Equal(thrown ? 1 : 0, GameManager.manager.nShots);
		Assert.Equal(thrown, ShooterManager.manager.step != ShooterManager.STEP.wait);
		World.NoErrors();
	}

	/// <summary>
	/// Rows: reached rises by one only when the level finished is the reached one (0→1, 3→4); the
	/// no-lose achievement also needs no ball lost.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 0, 1, false, "GAMEPLAY_LEVEL_STREET_UNLOCKED", "")]
	[InlineData(3, 3, 3, 4, false, "GAMEPLAY_LEVEL_MOON_UNLOCKED GAMEPLAY_ALL_LEVELS_UNLOCKED", "")]
	[InlineData(6, 6, 4, 4, false, "", "GAMEPLAY_LEVEL_GARAGE_UNLOCKED")] // index 7 wraps to level 2, below the reached 4
	[InlineData(4, 0, 4, 4, false, "GAMEPLAY_ALL_LEVELS_IN_A_ROW_EASY GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_EASY", "")]
	[InlineData(4, 0, 4, 4, true, "GAMEPLAY_ALL_LEVELS_IN_A_ROW_EASY", "GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_EASY")]
	public void TheLastBasketOfALevelAdvancesLevelAndReachedLevel(int level, int start, int reached, int reachedAfter, bool lost, string achieved, string notAchieved)
	{
		Begin(level);
		PlayerPrefs.SetInt("LEVEL_START", start);
		PlayerPrefs.SetInt("REACHEDLEVEL", reached);
		GameManager.manager.atLeastOneBallHasBeenLost = lost;
		// indexShoot 2 puts the shooter on the level's last shot, so the basket below ends the
		// level.
		ShooterManager.manager.indexShoot = 2;
		Pass("*UD");
		TapToSkip();
		// LEVEL becomes level + 1 even past the last level (6→7); only the reached level follows
		// the wrap.
		Assert.Equal(level + 1, PlayerPrefs.GetInt("LEVEL"));
		Assert.Equal(reachedAfter, PlayerPrefs.GetInt("REACHEDLEVEL"));
		Assert.True(LevelManager.manager.initialScreenIsDisplayed);
		// RemoveEmptyEntries makes an empty list check nothing.
		foreach (string a in achieved.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			Assert.True(PlayerPrefs.HasKey(a + "_OVER"), a);
		foreach (string a in notAchieved.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			Assert.False(PlayerPrefs.HasKey(a + "_OVER"), a);
		World.NoErrors();
	}

	[Fact]
	public void TheSecondLapHasTwoDefendersAndTheFartherOneIsTheThief()
	{
		Begin(6); // the street again
		Defender left = DefendersManager.manager.leftDefender, right = DefendersManager.manager.rightDefender;
		Assert.Equal(2, LevelManager.manager.numberOfDefenders);
		Assert.NotEqual(CharacterManager.TYPE.none, right.type);
		// Both defenders and the shooter are three different characters.
		Assert.Equal(3, new[] { left.type, right.type, CharacterManager.manager.curShooter }.Distinct().Count());
		// The defenders stand at opposite angles of 15 degrees.
		Assert.Equal(0f, left.angleOffset + right.angleOffset);
		Assert.Equal(15f, Math.Abs(left.angleOffset));
		DefenderThief[] thieves = DefendersManager.manager.GetComponentsInChildren<DefenderThief>();
		Assert.Single(thieves);
		Defender thief = left.isAThief ? left : right;
		// The single DefenderThief hangs under the thief defender, which stands at 0.9 from the
		// basket.
		Assert.Same(thief.transform, thieves[0].transform.parent);
		Assert.Equal(0.9f, thief.distanceFromBasket);
		World.NoErrors();
	}

	[Theory]
	[InlineData(0, 1)] // first lap: no wind even when it is on
	[InlineData(5, 0)] // second lap with the wind off
	public void NoWindOnTheFirstLapOrWhenItIsOff(int level, int activateWind)
	{
		World.Start();
		World.ToGame(level, 1);
		// Set after ToGame but before StartShooting, which is why Begin is not used here.
		PlayerPrefs.SetInt("ACTIVATE_WIND", activateWind);
		World.StartShooting();
		Assert.Equal(0f, WeatherManager.manager.wind);
	}

	[Theory]
	[InlineData(1, "DOG_BARK")] // the dog comes before the defenders' thief
	[InlineData(3, "BIRD_FLY")] // so does the bird
	public void ATimeoutPlaysTheLevelsGagAndLosesABall(int level, string sound)
	{
		Begin(level);
		// Cleared so that only sounds played from here on are checked.
		AudioSource.played.Clear();
		// Waits for the timeout to take a ball (3→2) within 25.
		World.RunUntil(() => GameManager.manager.nBallsLeft == 2, 25);
		Assert.Contains(sound, AudioSource.played);
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(DefenderThief)), t => ((DefenderThief)t).animStarted);
		// No shot was thrown, so the ball was lost by the timeout alone.
		Assert.Equal(0, GameManager.manager.nShots);
		World.NoErrors();
	}

	[Fact]
	public void TheMoonBasketFloatsWithItsPanelAndIsPutBackWhenTheLevelGoes()
	{
		Begin(4);
		Transform basket = GameObject.Find("Basket").transform;
		Assert.Equal("FloatingMoonBasket", basket.parent.name);
		// The moon hoop is scaled to 1.3, checked to 3 decimals.
		Assert.Equal(1.3f, GameObject.Find("Arceau").transform.localScale.x, 3);
		// timeout: the panel flies off with the basket
		World.RunUntil(() => basket.position.y > 4, 13);
		World.Tap("Back");
		World.Tap("MenuInGameReplay");
		World.Run(0.1f);
		// Replay takes the basket off the floating panel and puts it back at height 3.05.
		Assert.Null(basket.parent);
		Assert.Equal(3.05f, basket.position.y, 3);
		World.NoErrors();
	}

	// A stray throw that reaches a prop (the ball put into its trigger while it flies).
	static void ThrowInto(string prop, float height = 1)
	{
		World.Swipe(250, 0);
		// Waits until the ball is in flight, then moves it height units above the prop so that it
		// falls into the prop's trigger without any aiming.
		World.RunUntil(() => ShooterManager.manager.step == ShooterManager.STEP.shoot2, 3);
		ShooterManager.manager.ball.position = GameObject.Find(prop).transform.position + Vector3.up * height;
	}

	[Fact]
	public void TheStreetFriendCatchesAStrayBallAndScoresItTwice()
	{
		Begin(1);
		AudioSource.played.Clear();
		ThrowInto("FriendStanding");
		World.RunUntil(() => GameManager.manager.score > 0, 6);
		Assert.Contains("BALLOON_CATCH", AudioSource.played);
		// 20 is twice the 10 a basket gives at difficulty 1.
		Assert.Equal(20, GameManager.manager.score);
		Assert.Equal(1f, AchievementManager.manager.GetAccumulateAchievementProgress("STREET_GIRL_SCORES"));
		World.NoErrors();
	}

	[Fact]
	public void TheWalkingPenguinLasersAStrayBallIntoTheBasket()
	{
		Begin(4);
		Pingouin penguin = (Pingouin)UnityEngine.Object.FindObjectOfType(typeof(Pingouin));
		// The penguin has to be walking before the ball reaches it, then lasers within 1 and
		// scores 20.
		World.RunUntil(() => penguin.isWalking, 20);
		ThrowInto("Pingouin", 0.6f);
		World.RunUntil(() => penguin.isLasering, 1);
		World.RunUntil(() => GameManager.manager.score > 0, 8);
		Assert.Equal(20, GameManager.manager.score);
		World.NoErrors();
	}

	// A police car slow enough that its braking alone would never bring it to the bench still arrives.
	[Fact]
	public void ASlowPoliceCarStillArrives()
	{
		Begin(1);
		PoliceCar car = (PoliceCar)UnityEngine.Object.FindObjectOfType(typeof(PoliceCar));
		// A far lower full speed than the car's own; it still has to reach the POLICEMEN sound
		// within 40.
		car.fullSpeedCar = 0.05f;
		AudioSource.played.Clear();
		car.SendMessage("StartAnim");
		World.RunUntil(() => AudioSource.played.Contains("POLICEMEN"), 40);
		World.NoErrors();
	}

	[Fact]
	public void ABallInThePickupMakesItDriveOffAndLosesTheBall()
	{
		Begin(3);
		AudioSource.played.Clear();
		Vector3 start = GameObject.Find("PICKUP").transform.position;
		ThrowInto("PICKUP");
		ShooterManager.manager.ball.position += new Vector3(0, 0, -3.6f); // in its drive-off trigger, behind its body
		World.Run(0.5f);
		Assert.Contains("PICKUP_BACKDRIVE", AudioSource.played);
		// The drive-off ends the shot at once.
		Assert.Equal(ShooterManager.STEP.endAnim, ShooterManager.manager.step);
		World.Run(2);
		// The pickup has moved more than one unit from where it stood, and the ball is lost after
		// it.
		Assert.True((GameObject.Find("PICKUP").transform.position - start).magnitude > 1);
		World.RunUntil(() => GameManager.manager.nBallsLeft == 2, 10);
		Assert.Equal(1f, AchievementManager.manager.GetAccumulateAchievementProgress("GARAGE_PICKUP_MOVES"));
		World.NoErrors();
	}

	[Fact]
	public void ABallFallingOnThePickupsBodySetsOffItsAlarmWithoutDrivingItOff()
	{
		Begin(3);
		ThrowInto("PICKUP", 1.85f); // above its body
		// A downward speed of 5 drops the ball onto the body rather than into the drive-off
		// trigger.
		ShooterManager.manager.ball.rigidbody.velocity = Vector3.down * 5;
		World.Run(0.5f);
		Assert.Equal(1f, AchievementManager.manager.GetAccumulateAchievementProgress("GARAGE_PICKUP_ALARM"));
		// The alarm counts once, while the drive-off count stays at 0.
		Assert.Equal(0f, AchievementManager.manager.GetAccumulateAchievementProgress("GARAGE_PICKUP_MOVES"));
		World.NoErrors();
	}
}
