/*
 * Keeps one instance across scenes, stores the ball stock in PlayerPrefs and fetches remote
 * parameters once at Start. FetchParameters appends a query built from AppSettings and LANG values
 * plus an MD5 signature of the device id. It then reads an XML reply that may raise an alert, set
 * an in-game message, unlock levels or add balls. Stock changes raise onBallsInStockChanged.
 */
using UnityEngine;
using System.Xml;

public class GameParameters : MonoBehaviour 
{	
	public delegate void GameParametersNotification (int value, int delta);
	/// <summary>
	/// Listeners get the requested value and its difference from the old stored value.
	/// </summary>
	public event GameParametersNotification onBallsInStockChanged;
	
	//Static reference to this singleton class;
	public static GameParameters manager;
	
	public string urlGameParametersRequest;
	public string formatStringGameParametersRequest;
	public string hmacMd5Key;

	public int defaultBallsInStock;
    
    [HideInInspector] public bool displayMsgInGame;
    [HideInInspector] public string textToDisplayInGame;
	
	public int ballsInStock
	{
		get
		{
			// The first read stores the default, so later reads return the persisted value.
			if (!PlayerPrefs.HasKey("BALLS_IN_STOCK"))
			{
				PlayerPrefs.SetInt("BALLS_IN_STOCK", defaultBallsInStock);
			}
			return PlayerPrefs.GetInt("BALLS_IN_STOCK", defaultBallsInStock);
		}

		set
		{
			int oldValue = ballsInStock;
			// The stored value is clamped at 0, but listeners get the unclamped one: stock 2 set
			// to -1 stores 0 and reports -1 with delta -3.
			PlayerPrefs.SetInt("BALLS_IN_STOCK", (int)Mathf.Clamp(value, 0.0f, Mathf.Infinity));
			if (onBallsInStockChanged != null)
			{
				onBallsInStockChanged.Invoke(value, value - oldValue);
			}
		}
	}
	
	string stringGameParametersRequest
	{
		get
		{
			// Nine arguments, indexed 0 to 8: platform, app name and version twice, then language,
			// device id and its MD5 signature.
			return string.Format(
				formatStringGameParametersRequest, 
                AppSettings.manager.plateformName,
                AppSettings.manager.appName, 
                AppSettings.manager.appVersion,
                AppSettings.manager.plateformName,
				AppSettings.manager.appName, 
                AppSettings.manager.appVersion,
                LANG.manager.lang,
                AppSettings.manager.UDID, 
				getMd5Hash(hmacMd5Key, AppSettings.manager.UDID)
				);
		}
	}
	
	void Awake()
	{
		if (!manager)
		{
			manager = this;
			// Only the first instance persists across scenes; later copies destroy themselves.
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	void Init()
	{
        displayMsgInGame = false;
        textToDisplayInGame = string.Empty;
	}

	System.Collections.IEnumerator FetchParameters()
	{		
		string url = urlGameParametersRequest + stringGameParametersRequest;
		WWW www = new WWW(url);
		yield return www;
		if (string.IsNullOrEmpty(www.error) && www.text.Contains("<GARLEZO>"))
		{
			Debug.Log("Fetched GAME Parameters: " + www.text);

//
//			<GARLEZO>
//				<ALERT_TITLE>new title here</ALERT_TITLE>
//				<ALERT_MSG>a message to be displayed</ALERT_MSG>
//				<INGAME_MSG>a message to be displayed during the game</INGAME_MSG>
//				<UNLOCK_LEVELS>0</UNLOCK_LEVELS>
//				<BALLS>0</BALLS>
//			</GARLEZO>

			XmlDocument xmlDoc = new XmlDocument();
			// A null resolver stops the parser from loading external DTDs or entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(www.text);
			XmlNodeList rootList = xmlDoc.GetElementsByTagName("GARLEZO");
			// Only the first root element is read; absent children come back null and are skipped
			// below.
			XmlNode root = rootList[0];
			XmlNode nodeAlertTitle = root["ALERT_TITLE"];
			XmlNode nodeAlertMsg = root["ALERT_MSG"];
            XmlNode nodeInGameMsg = root["INGAME_MSG"];
			XmlNode nodeUnlockLevels = root["UNLOCK_LEVELS"];
			XmlNode nodeBalls = root["BALLS"];
			
			if (nodeAlertTitle != null && !string.IsNullOrEmpty(nodeAlertTitle.InnerText) &&
				nodeAlertMsg != null && !string.IsNullOrEmpty(nodeAlertMsg.InnerText))
			{
				EtceteraAndroid.showAlert(nodeAlertTitle.InnerText, nodeAlertMsg.InnerText, "OK");
			}

            if (nodeInGameMsg != null && !string.IsNullOrEmpty(nodeInGameMsg.InnerText))
			{
				displayMsgInGame = true;
				textToDisplayInGame = nodeInGameMsg.InnerText;
			}

			if (nodeUnlockLevels != null)
			{
				int n = 0;
				if (int.TryParse(nodeUnlockLevels.InnerText, out n))
				{
					int oldReachedLevel = LevelManager.manager.reachedLevel;
					// Adds n levels, clamped to valid indices; a negative n lowers the reached
					// level.
					LevelManager.manager.reachedLevel = Mathf.Clamp(LevelManager.manager.reachedLevel + n, 0, LevelManager.manager.levels.Count - 1);
					if (oldReachedLevel < LevelManager.manager.reachedLevel)
					{
						// Each newly reached level from 1 to 4 sets its unlock achievement, so
						// going from 0 to 3 sets three of them.
						for (int i = oldReachedLevel + 1; i <= LevelManager.manager.reachedLevel; i++)
						{
							switch(i)
							{
							case 1:
								AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_STREET_UNLOCKED", true, false);
								break;
							case 2:
								AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_ARENA_UNLOCKED", true, false);
								break;
							case 3:
								AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_GARAGE_UNLOCKED", true, false);
								break;
							case 4:
								AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_MOON_UNLOCKED", true, false);
								break;
							}
						}
						if (LevelManager.manager.reachedLevel == LevelManager.manager.levels.Count -1)
						{
							AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_UNLOCKED", true, false);
						}
					}
				}
			}

			if (nodeBalls != null)
			{
				int n = 0;
				if (int.TryParse(nodeBalls.InnerText, out n))
				{
					// Goes through the property, so the result is clamped at 0 and listeners are
					// notified.
					GameParameters.manager.ballsInStock += n;
				}
			}
		}
	}
	
	void Start()
	{
		Init();
		StartCoroutine(FetchParameters());
	}

	/// <summary>
	/// For input A and key B, hashes the text A_B and returns its hex digest.
	/// </summary>
	public string getMd5Hash(string key, string input)
	{
		MD5.MD5 md5 = new MD5.MD5();

        // md5 hash
        md5.init();
        string inputKey = input + "_" + key;
        md5.update(inputKey.ToCharArray(), (ulong)inputKey.Length);
        md5.md5final();
        return md5.toHexString();
	}
}
