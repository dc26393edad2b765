/*
 * Keeps one instance alive across scene loads, indexes the inspector-filled level list by name,
 * and stores progress (current index, run start index, highest reached level) in PlayerPrefs.
 * Index lookups wrap with modulo, so an index past the list replays earlier levels, and from that
 * point the defender count and wind force rise. GoToNextLevel advances the index, raises
 * reachedLevel and grants unlock and full-run achievements through AchievementManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first instance to wake; any later instance destroys its own GameObject.
	/// </summary>
	public static LevelManager manager = null; // singleton
	
	public GameObject levelInitialScreenPrefab;
	
	private GameObject initialScreen = null;
	
	// Info des levels
	[System.Serializable]
	public class LEVEL
	{
		public string name;
		public string filePath;
		public GameObject starsPrefab;
		public Texture2D vignette;
		public string labelLANGLevelName;
	}
	public List<LEVEL> levels;
	/// <summary>
	/// Filled in Awake, so name lookups work only after it; a repeated level name makes
	/// Dictionary.Add throw.
	/// </summary>
	private Dictionary<string, LEVEL> dicoLevels = new Dictionary<string, LEVEL>();
 	
	private void Awake ()
	{
        if(!manager) 
		{
            manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
			Destroy(gameObject);
		
		foreach(LEVEL level in levels)
			dicoLevels.Add(level.name, level);
	}
	
	// -------------------------------------------------------------------
	public int currLevelIndex
	{
		set
		{
			PlayerPrefs.SetInt("LEVEL", value);	
		}
		get
		{
			// A first read with no saved key writes 0 through the setter, so the key exists from
			// then on.
			if(!PlayerPrefs.HasKey("LEVEL"))
				currLevelIndex = 0;
			return PlayerPrefs.GetInt("LEVEL");
		}
	}
	
	public int startLevelIndex
	{
		set
		{
			PlayerPrefs.SetInt("LEVEL_START", value);	
		}
		get
		{
			if(!PlayerPrefs.HasKey("LEVEL_START"))
				startLevelIndex = 0;
			return PlayerPrefs.GetInt("LEVEL_START");
		}
	}
	
	public int reachedLevel
	{
		set
		{
			PlayerPrefs.SetInt("REACHEDLEVEL", value);
		}
		get
		{
			if(!PlayerPrefs.HasKey("REACHEDLEVEL"))
			{
				reachedLevel = 0;
			}
			return PlayerPrefs.GetInt("REACHEDLEVEL");
		}
	}
	
	public int numberOfDefenders
	{
		get
		{
			// With 5 levels, index 5 shows level 0 again (5 % 5) but with 2 defenders and, below,
			// a wind force of 2.
			if(currLevelIndex >= levels.Count)
				return 2;
			return 1;
		}
	}
	
	public float windForce
	{
		get
		{
			if(currLevelIndex >= levels.Count)
				return 2.0f;
			return 0f;
		}
	}
	
	public void GoToNextLevel()
	{
		currLevelIndex++;
		int oldReachedLevel = reachedLevel;
		// Modulo keeps reachedLevel inside the list: with 5 levels, going from 4 to 5 gives 5 % 5
		// = 0, so reachedLevel stays where it was.
		reachedLevel = Mathf.Max(reachedLevel, currLevelIndex%levels.Count);
		// Achievements fire only when the reached level actually grows, not when unlocked levels
		// are replayed.
		if(oldReachedLevel < reachedLevel)
		{
			if(reachedLevel == 1)
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_STREET_UNLOCKED", true, true); 
			else if(reachedLevel == 2)
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_ARENA_UNLOCKED", true, true); 
			else if(reachedLevel == 3)
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_GARAGE_UNLOCKED", true, true); 
			else if(reachedLevel == 4)
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_MOON_UNLOCKED", true, true); 
			
			if(reachedLevel == levels.Count-1)
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_UNLOCKED", true, true); 
		}
		
		
		// True after exactly levels.Count advances since startLevelIndex, e.g. start 0 and index 5
		// with 5 levels; the difficulty picks which achievement is granted.
		if( currLevelIndex-startLevelIndex == levels.Count)
		{
			switch((PlayersManager.GAMEDIFFICULTY)PlayersManager.manager.currentDifficulty)
			{
			case PlayersManager.GAMEDIFFICULTY.easy:
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_IN_A_ROW_EASY", true, true);
				break;
			case PlayersManager.GAMEDIFFICULTY.medium:
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_IN_A_ROW_MEDIUM", true, true);
				break;
			case PlayersManager.GAMEDIFFICULTY.hard:
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_IN_A_ROW_HARD", true, true);
				break;
			}
		}
		// Same full-run test, also requiring that no ball was lost.
		if( currLevelIndex-startLevelIndex == levels.Count  && GameManager.manager.atLeastOneBallHasBeenLost == false)
		{
			switch((PlayersManager.GAMEDIFFICULTY)PlayersManager.manager.currentDifficulty)
			{
			case PlayersManager.GAMEDIFFICULTY.easy:
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_EASY", true, true); 
				break;
			case PlayersManager.GAMEDIFFICULTY.medium:
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_MEDIUM", true, true); 
				break;
			case PlayersManager.GAMEDIFFICULTY.hard:
				AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_INAROW_NOLOSE_HARD", true, true); 
				break;
			}
		}
	}

	public string currLabelLANGLevelName
	{
		get
		{
			return levels[currLevelIndex%levels.Count].labelLANGLevelName;
		}
	}
	
	public Texture2D currLevelVignette
	{
		get
		{
			return levels[currLevelIndex%levels.Count].vignette;
		}
	}

	// ---
	public GameObject currLevelStarsPrefab
	{
		get
		{
			return levels[currLevelIndex%levels.Count].starsPrefab;
		}
	}
	
	public GameObject GetStarsPrefab(string levelName)
	{
		// Throws KeyNotFoundException for a name not in levels.
		return dicoLevels[levelName].starsPrefab;
	}
	
	public GameObject GetLevelPrefabFromResources(string levelName)
	{
		// filePath is a Resources path; each call creates a new instance.
		return Instantiate(Resources.Load(dicoLevels[levelName].filePath)) as GameObject;
	}
	
	public GameObject GetLevelPrefabFromResources(int levelID)
	{
		return Instantiate(Resources.Load(levels[levelID%levels.Count].filePath)) as GameObject;
	}
	
	public bool initialScreenIsDisplayed
	{
		get
		{
			// Unity's overloaded null check makes this false again once the screen object is
			// destroyed.
			return initialScreen != null;
		}
	}
	
	public void DisplayInitialScreen()
	{
		// Each call replaces the reference; an earlier screen is not destroyed here.
		initialScreen = Instantiate(levelInitialScreenPrefab) as GameObject;
	}
}
