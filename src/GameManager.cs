/*
 * Runs a play session: Start and Replay rebuild the level, then 0.4 s later InitGame resets score,
 * combo and shot counts. Each shot is set up by InitShot, first from the level start screen.
 * PrepareForNextShot then picks the next shot, the next level, a lost ball or game over. The ball
 * count is stored through GameParameters, so it persists between sessions.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameManager : MonoBehaviour
{
	// PUBLIC VARIABLES
	public static GameManager manager;
	/// <summary>
	/// Writes below zero are clamped to 0 by GameParameters, which also raises its change event.
	/// </summary>
	[HideInInspector] public int nBallsLeft
	{
		get
		{
			return GameParameters.manager.ballsInStock;			
		} 
		set
		{
			GameParameters.manager.ballsInStock = value;
		}
	}
	[HideInInspector] public float timeStartGame;
	public int nBallsInitial;
	public int nBallsMax;
	public int nCombosForAdditionalBall;
	[HideInInspector] public bool atLeastOneBallHasBeenLost = false;
	public string mode
	{
		get 
		{
			return "NA";
		}
	}
	[HideInInspector] public int nShots;
	public int nShotsSucccessful;
	public float elapsedTime
	{
		get
		{
			return Time.time - timeStartGame;
		}
	}
	public bool isMenuDisplayed
	{
		get
		{
			return menuInGame != null;
		}
	}
	public bool isGameOverPopupDisplayed
	{
		get
		{
			return gameOverPopup != null;
		}
	}
	[HideInInspector] public int score;
	[HideInInspector] public int combo;
	[HideInInspector] public int comboMax;
	

	// PRIVATE VARIABLES
	private GameObject menuInGame;
	private GameObject gameOverPopup;
	public GameObject menuInGamePrefab;
	public SpriteText scoreSpriteText;
    public GameObject inGameHelpGOPrefab;
    private GameObject inGameHelpGO;
	
	// PUBLIC METHODS
	void Awake()
	{
		if (!manager) { manager = this; }
	}
	
	void Start()
	{
		Replay();
	}
	
	/// <summary>
	/// CancelInvoke drops a pending InitGame or PrepareForNextShot from the last run. InitGame is
	/// delayed 0.4 s, so it runs after the 0.3 s shooter and level rebuild that InitLevel
	/// schedules.
	/// </summary>
	public void Replay()
	{
		ShooterManager.manager.step = ShooterManager.STEP.none;
		CancelInvoke();
		LevelManager.manager.startLevelIndex = LevelManager.manager.currLevelIndex;
		InitLevel();
		Invoke("InitGame", 0.4f);
	}

	void InitGame()
	{
		timeStartGame = Time.time;
		// Keeps a larger saved stock: 7 saved with 5 initial stays 7, while 2 saved becomes 5.
		nBallsLeft = Mathf.Max(nBallsLeft, nBallsInitial);
		nShots = 0;
		nShotsSucccessful = 0;
		atLeastOneBallHasBeenLost = false;
		score = 0;
		combo = 0;
		comboMax = 0;
		IncreaseScore(0);
	}

	/// <summary>
	/// delta goes to the balls display with the new count: 0 or 1 from the start screen, 0 after a
	/// scored shot, -1 after a lost ball.
	/// </summary>
	public void InitShot(int delta) // called by LevelInitialScreen: StartHasBeenHit()
	{
		CancelInvoke("PrepareForNextShot");
		// combo is cleared on a miss below; with nCombosForAdditionalBall set to 3, a bonus ball
		// comes at combo 3, 6, 9 while the stock is under nBallsMax.
		if (combo > 0 && combo % nCombosForAdditionalBall == 0)
		{
            if (nBallsLeft < nBallsMax)
            {
                nBallsLeft += 1;
                // Folds the bonus into the display delta, capped at 1: 0 becomes 1 and -1 becomes
                // 0.
                delta = Mathf.Min(delta + 1, 1);
            }
		}
		BallsGUIManager.manager.Init(nBallsLeft, delta);
		BasketScoreManager.manager.Init();
		ShooterManager.manager.InitShot();
		CameraPosition.manager.Init();
	}

	void InitLevel()
	{
		LevelManager.manager.DisplayInitialScreen();
		ShooterManager.manager.DestroyCurrentLevel();
		ShooterManager.manager.Invoke("InitShooter", 0.3f);
		ShooterManager.manager.Invoke("CreateLevel", 0.3f);
	}
	void OnGUI()
	{
	}

	void ThrowingBallOutOfTime()
	{
		Camera.main.SendMessage("ThrowingBallOutOfTime");
	}
	
	void ThrowingBall()
	{
		Camera.main.SendMessage("ThrowingBall");
	}
	
	/// <summary>
	/// Runs on every score change, passing the score as both best and latest, then forwards
	/// PlayersManager's all-difficulty high score.
	/// </summary>
	public void SaveScore()
	{
		PlayersManager.manager.currentPlayerBestScore = score;
		PlayersManager.manager.currentPlayerLatestScore = score;
		
		GameCenterCustomManager.manager.GameCenterSetBestScore(PlayersManager.manager.highscoreAllDifficulties);
	}
	
	public void IncreaseScore(int points)
	{
		score += points;
		SaveScore();
		
		scoreSpriteText.Text = score.ToString();
		if (score > 99999) { scoreSpriteText.SetCharacterSize(1.0f); }
		else { scoreSpriteText.SetCharacterSize(1.3f); }
	}
	
	// PRIVATE METHODS

	void PrepareForNextShot()
	{
		CancelInvoke("PrepareForNextShot");

		if (ShooterManager.manager.step == ShooterManager.STEP.none) { return; } // game is over, user menu already asked
		
		if (BasketScoreManager.manager.shotWasSuccessful)
		{
			// false means the level's last shot was scored, so a bonus ball, the next level and
			// closing any in-game menu follow.
			if (!ShooterManager.manager.GoToNextShot())
			{
				nBallsLeft += 1;
				LevelManager.manager.GoToNextLevel();
				InitLevel();
				if (menuInGame) { Destroy(menuInGame); }
			}
			else
			{
				InitShot(0);
			}
		}
		else
		{
			combo = 0;
			// Tested before spending a ball, so a miss at 1 ball leaves 0 and play goes on; the
			// next miss ends the game.
			bool gameIsOver = nBallsLeft == 0;
			nBallsLeft -= 1;
			atLeastOneBallHasBeenLost = true;

			if (gameIsOver)
			{
				SaveScore();
				gameOverPopup = GarlezoManager.manager.OpenGameOverPopup();
				GarlezoGameOverPopup cScript = gameOverPopup.GetComponent<GarlezoGameOverPopup>();
				cScript.scoreText = PlayersManager.manager.currentPlayerLatestScore.ToString();
				cScript.bestScoreText = PlayersManager.manager.currentPlayerBestScore.ToString();
				// Whole percent, truncated: 7 of 9 shots gives 77 %.
				cScript.accuracyText = ((int)(100.0f * nShotsSucccessful / nShots)).ToString() + " %";
				cScript.maxComboText = comboMax.ToString();
				cScript.modeText = PlayersManager.manager.currentDifficultyString;
				
				// With step none, later PrepareForNextShot calls return at once.
				ShooterManager.manager.step = ShooterManager.STEP.none;

				if (menuInGame) { Destroy(menuInGame); }
			}
			else
			{
				InitShot(-1);
			}
		}

		Debug.Log("PrepareForNextShot");
	}

	/// <summary>
	/// The sound is chosen by a case-insensitive match on the name; the first matching branch wins,
	/// and other names stay silent.
	/// </summary>
	void BallTouchedSomething(GameObject go)
	{
		Debug.Log("BALL TOUCHED " + go.name);
		if (SoundsManager.manager)
		{
			if (go.name.ToUpper().Contains("GROUND"))
			{
				SoundsManager.manager.PlaySound("BALLOON_REBOND");
			}
			else if (go.name.ToUpper().Contains("POUBELLE"))
			{
				SoundsManager.manager.PlaySound("TRASHCAN_BALL_IMPACT");
			}
			else if (go.name.ToUpper().Contains("PICKUP"))
			{
				SoundsManager.manager.PlaySound("PICKUP_BALL_IMPACT");
			}
		}
	}

	void BackButtonHasBeenHit()
	{
		Debug.Log("Back Button has been hit");
        menuInGame = Instantiate(menuInGamePrefab) as GameObject;
    }
    
    public void DisplayIngameHelp()
    {
        if (inGameHelpGO)
        {
            Destroy(inGameHelpGO);
        }
        inGameHelpGO = Instantiate(inGameHelpGOPrefab) as GameObject;
    }
}
