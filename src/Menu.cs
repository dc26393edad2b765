using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Menu : MonoBehaviour
{
	public static Menu manager = null; // singleton
	
	public UIPanelManager panelManager;
	
	public UIScrollList listPlayers; 
	public GameObject playersListItemPrefab;
	public UIScrollList listMoreGames; 
	public GameObject moreGamesListItemPrefab;
	public UIScrollList listScores; 
	public GameObject scoresListItemPrefab;
	public GameObject tutorialPrefab;
	public GameObject tutorialWebPrefab;
	public UIButton moreGamesButton;
	
	public GameObject missionsNewLabelGO;
	public SpriteColorSin spriteColorSinMissionButton;

	public StatsMissionsPanel statsMissionsPanel;
	public SetupEnvironmentPanel setupEnvironmentPanel;

	public UIRadioBtn[] difficultyRadioButton;
	
	public SpriteText soundText;
	
	// int qui permet de savoir combien de fois on a cliqué sur le boutton pour les missions.
	private int nTimesMissionButtonHasBeenClicked
	{
		get
		{
			if(!PlayerPrefs.HasKey("NTIMES_MISSION_BUTTON_CLICKED"))
				PlayerPrefs.SetInt("NTIMES_MISSION_BUTTON_CLICKED", 0);
			return PlayerPrefs.GetInt("NTIMES_MISSION_BUTTON_CLICKED");
		}
		set
		{
			PlayerPrefs.SetInt("NTIMES_MISSION_BUTTON_CLICKED", value);
		}
	}
	
	private void BringMainPanelIn()
	{
		panelManager.BringIn("MainPanel", UIPanelManager.MENU_DIRECTION.RIGHT);
	}
	
	private void LoadNextLevel()
	{
		// The game scene is expected to follow the menu scene in the build order.
		Application.LoadLevel(Application.loadedLevel+1);
	}
	
	private void LaunchGame()
	{
		GarlezoManager.manager.TemporaryMessage(LANG.manager.TEXT("OPENING_LEVEL") + "..." + LANG.manager.TEXT("PLEASE_WAIT"), 5);
		// The short delay leaves a frame for the waiting message to be drawn before the blocking
		// load.
		Invoke("LoadNextLevel", 0.1f);
	}
		
	private void NextShooterHasBeenHit()
	{
		ShootersMenu.manager.SendMessage("NextShooter");
		Debug.Log("NextShooterHasBeenHit");
		FlurryCustomManager.manager.LogEvent("MAIN_MENU_NEXTSHOOTER_CLICKED");
	}
	
	private void PlayersListButtonHasBeenHit()
	{
		PlayersManager.manager.currentPlayer = listPlayers.SelectedItem.Data as string;
		Debug.Log(PlayersManager.manager.currentPlayer);
		panelManager.BringIn("EnvironmentPanel", UIPanelManager.MENU_DIRECTION.RIGHT);
		setupEnvironmentPanel.InitListVignettes();
	}
		
	private void InitPlayersList()
	{
		listPlayers.ClearList(true);
		string[] players = PlayersManager.manager.players;
		foreach(string player in players)
		{
			UIListItem item = listPlayers.CreateItem(playersListItemPrefab, player) as UIListItem;
			item.Data = player;
			item.scriptWithMethodToInvoke = this;
			item.methodToInvoke = "PlayersListButtonHasBeenHit";
			
		}		
	}
	
	private void CreateNewPlayer()
	{
		PlayersManager.manager.SendMessage("CreateNewPlayer", SendMessageOptions.DontRequireReceiver);
	}
	
	private void InitMoreGamesList()
	{
		listMoreGames.ClearList(true);
		List<CatalogManager.CatalogItem> catalog = CatalogManager.manager.catalog; 
		for(int i = 0 ; i < catalog.Count ; i++)
		{
			Debug.Log("InitMoreGamesList: " + catalog[i].name);
			UIListItem item = listMoreGames.CreateItem(moreGamesListItemPrefab, catalog[i].description) as UIListItem;
			item.Data = catalog[i];
			item.scriptWithMethodToInvoke = this;
			item.methodToInvoke = "MoreGamesListButtonHasBeenHit";
			
			GamePicture gamePic = item.GetComponent<GamePicture>();
			if(gamePic)
				gamePic.picture = catalog[i].texture;
		}		
	}
	
	// get & sort best scores & garlezo scores
	private void InitScoresList()
	{		
		listScores.ClearList(true);
		
		List<PlayersManager.PlayerScore> playerScores = new List<PlayersManager.PlayerScore>();
		
		// on recup les manches kloobs
		if(GarlezoManager.manager != null)
		{
			// Reads up to 10 slots; empty ones are skipped, and filled ones must be "name|score"
			// or int.Parse throws.
			for(int i = 0 ; i < 10 ; i++)
			{
				string info = GarlezoManager.manager.GetInfoGarlezo(i);
				if(!string.IsNullOrEmpty(info))
				{
					string[] split = info.Split('|');
					// "(K)" marks scores that come from the garlezo slots, not from local players.
					PlayersManager.PlayerScore playerScore = new PlayersManager.PlayerScore(split[0]+" (K)", int.Parse(split[1]));
					playerScores.Add(playerScore);
				}
			}
		}

		// on recup les meilleurs scores stockés en locaux
		PlayersManager.PlayerScore[] bestScores = PlayersManager.manager.bestScoresStructs;
		foreach(PlayersManager.PlayerScore playerScore in bestScores)
		{
			PlayersManager.PlayerScore data = new PlayersManager.PlayerScore(playerScore.name, playerScore.score);
			playerScores.Add(data);
		}
		
		// on trie le tout par ordre décroissant
		IEnumerable<PlayersManager.PlayerScore> sortEnum = playerScores.OrderByDescending(item => item.score);
		if(sortEnum != null)
		{
			foreach(PlayersManager.PlayerScore item in sortEnum)
				listScores.CreateItem(scoresListItemPrefab, item.name + " " + item.score.ToString());
		}
	}
	
	private void MoreGamesListButtonHasBeenHit()
	{
		Application.OpenURL((listMoreGames.SelectedItem.Data as CatalogManager.CatalogItem).urlMarket);
	}
	
	private void MoreGamesButtonHasBeenHit()
	{
		Debug.Log("MoreGamesButtonHasBeenHit");
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			FlurryCustomManager.manager.LogEvent("MAIN_MENU_MORE_GAMES_CLICKED");
			Application.OpenURL(AppSettings.manager.urlOtherGames+AppSettings.manager.moreGamesParametersString);
		}
	}
		
	private void BringInScoresPanel()
	{
	}
	
	private void ScoresButtonHasBeenHit()
	{
		Debug.Log("ScoresButtonHasBeenHit");		
		InitScoresList();		
		panelManager.BringIn("ScoresPanel", UIPanelManager.MENU_DIRECTION.RIGHT);
		
		FlurryCustomManager.manager.LogEvent("MAIN_MENU_SCORES_CLICKED");
	}
	
	private void MenuHasBeenClickedFromPlayers()
	{
		Debug.Log("MenuHasBeenClickedFromPlayers");
	}
	
	private void MenuHasBeenClickedFromScores()
	{
		Debug.Log("MenuHasBeenClickedFromScores");
	}

	private void Awake()
	{
		manager = this;
		
		// On a fresh install only the flag is set, so the one-time increment below never runs.
		if(!PlayerPrefs.HasKey("REACHEDLEVEL"))
		{
			PlayerPrefs.SetInt("REACHEDLEVEL", 0);
			// notif pour niveaux inter nottés
			PlayerPrefs.SetInt("REACHEDLEVEL_UPDATE_DONE", 1);
		}
		else if(!PlayerPrefs.HasKey("REACHEDLEVEL_UPDATE_DONE"))
		{
			// notif pour niveaux inter nottés
			PlayerPrefs.SetInt("REACHEDLEVEL_UPDATE_DONE", 1);
			// One-time bump of the reached level for saves that already existed before the flag
			// was there; the flag stops it from running again.
			PlayerPrefs.SetInt("REACHEDLEVEL", PlayerPrefs.GetInt("REACHEDLEVEL")+1);
		}
		
		if(!PlayerPrefs.HasKey("BESTSCORE"))
			PlayerPrefs.SetInt("BESTSCORE", 0);
		
		
	}
	
	// Use this for initialization
	void Start () 
	{	
		// Keeps the screen awake while the game is running.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		InitDifficultyButtons();
		
		InitSoundButton();
		
		if(SoundsManager.manager.isSoundON)
			audio.Play();
		
		
		// Slight delay before the main panel slides in, so the panel manager finishes setting up
		// first.
		Invoke("BringMainPanelIn", 0.1f);
		
		// Plus tard pour dire que le joueur a deja fait le god finger
		PlayerPrefs.SetFloat("TIME_DISPLAY_GODFINGER", 0);
		
		// Si l'utilisateur a cliqué 4 foisdessus, alors on détruit le labbel NEW et le script Spritecolor sin (variception sur alpha).
		if(nTimesMissionButtonHasBeenClicked >= 4 )
		{
			Destroy(missionsNewLabelGO);
			Destroy(spriteColorSinMissionButton);
		}
		
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Escape is the Android back key; it quits straight from the menu.
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	// Appelé quand clic sur option dans le menu pour l'accéder
	private void OptionsButtonHasBeenHit()
	{
		FlurryCustomManager.manager.LogEvent("MAIN_MENU_OPTIONS_CLICKED");
	}
	
	// appelé quand clic sur Play dans le menu principal
	private void PlayHasBeenHit()
	{
		panelManager.BringIn("PlayersPanel", UIPanelManager.MENU_DIRECTION.RIGHT);
		InitPlayersList();
		
		// With no players yet, the create-player flow opens at once.
		if(PlayersManager.manager.nPlayers == 0)
			PlayersManager.manager.SendMessage("CreateNewPlayer", SendMessageOptions.DontRequireReceiver);
	}
	
	// Manage the 3 buttons that switch the current difficulty 
	private void InitDifficultyButtons()
	{
		// Difficulty is stored as 1 to 3 and the buttons are indexed from 0, so medium (2) checks
		// button 1.
		int currentDifficulty = PlayersManager.manager.currentDifficulty - 1;
		for(int i = 0 ; i < difficultyRadioButton.Length ; i++)
		{
			difficultyRadioButton[i].Value = (i == currentDifficulty);
		}
	}
	
	// Appelé quand clic sur Easy dans le menu de difficulté
	private void EasyButtonHasBeenHit()
	{
		PlayersManager.manager.currentDifficulty = (int)PlayersManager.GAMEDIFFICULTY.easy;
	}
	
	// Appelé quand clic sur Medium dans le menu de difficulté
	private void MediumButtonHasBeenHit()
	{
		PlayersManager.manager.currentDifficulty = (int)PlayersManager.GAMEDIFFICULTY.medium;
	}
	
	// Appelé quand clic sur Hard dans le menu de difficulté
	private void HardButtonHasBeenHit()
	{
		PlayersManager.manager.currentDifficulty = (int)PlayersManager.GAMEDIFFICULTY.hard;
	}
	
	// Appelé quand la personne clique sur mission dans le menu principal
	public void MissionsButtonHasBeenHit()
	{
		//augmentation de 1 le cliquage
		nTimesMissionButtonHasBeenClicked ++;
		
		//Détruction
		Destroy(missionsNewLabelGO);
		Destroy(spriteColorSinMissionButton);
		
		statsMissionsPanel.ResetStats();
				
		panelManager.BringIn("MissionsPanel");
		FlurryCustomManager.manager.LogEvent("MAIN_MENU_MISSIONS_CLICKED");
	}
	
	private void InitSoundButton()
	{
		soundText.Text = LANG.manager.TEXT(SoundsManager.manager.isSoundON ? "SOUND_ON" :"SOUND_OFF");
	}
		
	public void AudioButtonHasBeenHit()
	{
		SoundsManager.manager.SwitchSound();
		if(SoundsManager.manager.isSoundON)
			audio.Play();
		else
			audio.Stop();
		InitSoundButton();
	}
	
}
