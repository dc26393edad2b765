/*
 * Tracks game achievements persisted in PlayerPrefs, each either boolean or accumulating toward a
 * limit. Progress lives under PROGRESS_<name> and completion under <name>_OVER. Every update is
 * reported to GameCenterCustomManager, but the _OVER key makes the popup and Flurry log fire only
 * at first completion. Awake builds the name lookup the setters rely on and records a first-run
 * timestamp. Start then resyncs progress from PlayersManager scores and the LevelManager level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

#region achievement_class
public class AchievementManager : MonoBehaviour {
    // Singleton
    public static AchievementManager manager;

	// Achievement list
	public List<Achievement> listAchievements = new List<Achievement>();
	/// <summary>
	/// Name-to-achievement lookup filled in Awake from listAchievements; methods that index it
	/// throw KeyNotFoundException for a name missing from that list.
	/// </summary>
	Dictionary<string,Achievement> dicoAchievements = new Dictionary<string,Achievement>();
	
	[Serializable]
	public class Achievement
	{
		public string name;
		public ACHIEVEMENT_TYPE type;
		/// <summary>
		/// Progress value that counts as 100 %, used only by accumulate achievements.
		/// </summary>
		public float accumulateLimit;
		
		public string displayName{ get{ return LANG.manager.TEXT("ACHIEVEMENT_NAME_"+name) ;}}
		public string displayDescr{ get{ return LANG.manager.TEXT("ACHIEVEMENT_DESCR_"+name) ;}}
		
		public bool isOver{ get{
            UnityEngine.Debug.Log("Achievement isOver = " + name + " " + PlayerPrefs.HasKey(name+"_OVER"));
            return PlayerPrefs.HasKey(name+"_OVER") ;}
        }

		public string progressString
		{
			get{
				switch(type)
				{
					case ACHIEVEMENT_TYPE.accumulate:
                        // Truncated and clamped percentage: progress 250 with limit 1000 gives "25
                        // %", and progress 1500 still gives "100 %".
                        return Mathf.Clamp((int)(100.0f * accumulateAchievementProgress / accumulateLimit),0,100).ToString() + " %";
					default:
						return string.Empty;
				}
			}
		}
		
		float accumulateAchievementProgress
        {
			get
            {
                // Reading writes a 0 default the first time, so the key exists afterwards.
                if (!PlayerPrefs.HasKey("PROGRESS_" + name))
                {
                    PlayerPrefs.SetFloat("PROGRESS_" + name, 0);
                }

                return PlayerPrefs.GetFloat("PROGRESS_" + name);
			}
		}
	}
	
	public enum ACHIEVEMENT_TYPE {
		boolean,
        accumulate
	}
	
	
	// Object to use when we finished a mission
	public GameObject popupGOPrefab;
    [HideInInspector]
	public bool canDisplayNextPopup;
	
	public void IncreaseAccumulateAchievementProgress( string name, float increment )
	{
        SetAccumulateAchievementProgress(name, GetAccumulateAchievementProgress(name) + increment);
	}
	
	public float GetAccumulateAchievementProgress( string name )
	{
        if (!PlayerPrefs.HasKey("PROGRESS_" + name))
        {
            PlayerPrefs.SetFloat("PROGRESS_" + name, 0);
        }
		return PlayerPrefs.GetFloat("PROGRESS_"+name);
	}
	
	public void SetAccumulateAchievementProgress(string name, float value )
	{
        PlayerPrefs.SetFloat("PROGRESS_" + name, value);

		// Reports relative progress in 0..1 under the BSS_-prefixed id on every call, even when
		// the achievement is already over.
		GameCenterCustomManager.manager.GameCenterReportAchievement("BSS_"+name, GetAccumulateAchievementRelProgress(name));

        // Relative progress is clamped, so any value at or above the limit equals exactly 1: limit
        // 100 with progress 150 gives 1.5, clamped to 1, and completes.
        if (GetAccumulateAchievementRelProgress(name) == 1)
        {
            if (!PlayerPrefs.HasKey(name + "_OVER"))
            {
                PlayerPrefs.SetInt(name + "_OVER", 1);
                ShowAlertIfPossible(name);
                FlurryCustomManager.manager.LogMissionAchieved(name);
            }
        }
	}
	
	public float GetAccumulateAchievementRelProgress( string name )
	{
        return Mathf.Clamp01(GetAccumulateAchievementProgress(name) / dicoAchievements[name].accumulateLimit);
	}
	
	// Boolean
    public void SetBooleanAchievementProgress(string name, bool value, bool showAlert = true)
	{
        // Stored as int 1 or 0 under the same PROGRESS_ prefix that accumulate achievements use
        // for a float; setting false after completion leaves the _OVER key in place.
        PlayerPrefs.SetInt("PROGRESS_" + name, value ? 1 : 0);
		GameCenterCustomManager.manager.GameCenterReportAchievement("BSS_"+name, GetBooleanAchievementProgress(name)?1:0);
		
		if (GetBooleanAchievementProgress(name))
        {
            if (!PlayerPrefs.HasKey(name + "_OVER"))
            {
                PlayerPrefs.SetInt(name + "_OVER", 1);
                // showAlert false only suppresses the popup; completion is still marked and
                // logged.
                if (showAlert)
                {
                    ShowAlertIfPossible(name);
                }
                FlurryCustomManager.manager.LogMissionAchieved(name);
            }
		}
	}
	
	public bool GetBooleanAchievementProgress(string name)
	{
        if (!PlayerPrefs.HasKey("PROGRESS_" + name))
        {
            PlayerPrefs.SetInt("PROGRESS_" + name, 0);
        }
        return PlayerPrefs.GetInt("PROGRESS_" + name) == 1;
	}

	public void ShowAlertIfPossible(string name)
	{
        // The stored start value is written only when its key is absent, so this holds popups back
        // only during the ten seconds after the first-ever run records it.
        if (achievementManagerHasStartedMoreThan10SecondsAgo)
        {
            GameObject popupGO = Instantiate(popupGOPrefab) as GameObject;
            
            PopupAchievement popupAchievement = popupGO.GetComponent<PopupAchievement>();
            popupAchievement.sprTxtText1.Text = LANG.manager.TEXT("ACHIEVEMENT_NAME_" + name);
            popupAchievement.sprTxtText2.Text = LANG.manager.TEXT("ACHIEVEMENT_DESCR_" + name);

            if (Screen.orientation == ScreenOrientation.PortraitUpsideDown || Screen.orientation == ScreenOrientation.Portrait)
            {
                popupGO.transform.localScale *= 0.9f;
            }
        }
	}
	
	public string accomplishedMissionsString
	{
		get{
			int n = 0;
			foreach(Achievement a in listAchievements)
			{
				if(a.isOver)
					n++;
			}
			
			return n+" / "+listAchievements.Count+" Missions "+LANG.manager.TEXT("ACCOMPLISHED");
		}
	}

    public bool isAchievementOver(string name)
    {
        return dicoAchievements[name].isOver;
    }

    bool achievementManagerHasStartedMoreThan10SecondsAgo
	{
        get
        {
            // Both sides count whole seconds from the same fixed reference moment that Awake uses.
            return (int)(DateTime.Now - new DateTime(2012, 7, 1)).TotalSeconds - PlayerPrefs.GetInt("ACHIEVEMENT_MANAGER_START_DATE") >= 10;
		}
	}
	
	void InitAchievements()
	{
        // Runs from Start, after Awake has filled the lookup, on every launch; all three point
        // achievements take the same score total, each compared with its own accumulateLimit.
        manager.SetAccumulateAchievementProgress("GAMEPLAY_100_CUMMULATIVE_POINTS", PlayersManager.manager.sumAllScores);
        manager.SetAccumulateAchievementProgress("GAMEPLAY_1000_CUMMULATIVE_POINTS", PlayersManager.manager.sumAllScores);
        manager.SetAccumulateAchievementProgress("GAMEPLAY_10000_CUMMULATIVE_POINTS", PlayersManager.manager.sumAllScores);
            
        manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_STREET_UNLOCKED", LevelManager.manager.reachedLevel >= 1, true);
        manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_ARENA_UNLOCKED", LevelManager.manager.reachedLevel >= 2, true);
        manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_GARAGE_UNLOCKED", LevelManager.manager.reachedLevel >= 3, true);
        manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_MOON_UNLOCKED", LevelManager.manager.reachedLevel >= 4, true);
        // Uses the same level-4 threshold as the MOON achievement, so the two complete together.
        manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_UNLOCKED", LevelManager.manager.reachedLevel >= 4, true);
	}

    List<Achievement> listachievementdisplay = new List<Achievement>();
    public TextAsset xmlAchievementDisplayList;
    public List<Achievement> listAchievementDisplay
    {
        get
        {
            // Built on first access and cached; each line of the text asset must parse as a
            // 1-based index into listAchievements, so a line "3" selects listAchievements[2], and
            // an empty line fails to parse.
            if (listachievementdisplay.Count == 0)
            {
                string[] readTextArray = xmlAchievementDisplayList.text.Split('\n');
                for (int i = 0; i < readTextArray.Length; i++)
                {
                    listachievementdisplay.Add(listAchievements[int.Parse(readTextArray[i])-1]);
                }
            }
            return listachievementdisplay;
        }
    }

    void Awake()
    {
        // The first instance becomes the persistent singleton; any later one destroys its whole
        // GameObject.
        if (!manager)
        {
            manager = this;
            DontDestroyOnLoad(gameObject);

            // Init AchievementManager dico
            foreach (Achievement achievement in listAchievements)
            {
                // Dictionary.Add throws on a repeated key, so achievement names must be unique.
                dicoAchievements.Add(achievement.name, achievement);
            }

            // Init prefs
            if (!PlayerPrefs.HasKey("ACHIEVEMENT_MANAGER_START_DATE"))
            {
                PlayerPrefs.SetInt("ACHIEVEMENT_MANAGER_START_DATE", (int)(DateTime.Now - new DateTime(2012, 7, 1)).TotalSeconds);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

	void test()
	{
		ShowAlertIfPossible("CREDITS1");
	}
	
	void Start()
	{
        canDisplayNextPopup = true;
		InitAchievements();
	}
}
#endregion
