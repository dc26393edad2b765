/*
 * Runs the game's Garlezo online layer as one singleton that persists across scenes. At launch it
 * fills PlayerPrefs with default texts for the current language and, when enabled, spawns an
 * access request. ActivateGarlezo turns Garlezo on and spawns a config request.
 * UpdateConfigGarlezo stores the subscriber flag, the landing, score and infos URLs and any
 * further texts, then flushes late scores and asks for infos. At game over a signed score request
 * is spawned, or the score is kept as a late score while no score URL is known. Popups and the
 * menu button take their texts and URLs from PlayerPrefs, falling back to the landing page.
 */
using UnityEngine;
using System.Collections;
using System;
using TinyXmlParser;
using DateTime = System.DateTime;

public class GarlezoManager : MonoBehaviour
{
	/// <summary>
	/// Set once in Awake; the popups reach the manager through it.
	/// </summary>
	public static GarlezoManager manager;
	
	
	
	/// <summary>
	/// Base URL given to ActivateGarlezo; the config request URL is this plus the config
	/// parameters.
	/// </summary>
	private string urlGarlezoConfigRequest = string.Empty;

	[HideInInspector] public string urlGarlezoLandingPage = string.Empty;

	/// <summary>
	/// Empty until UpdateConfigGarlezo fills it from the config reply; while it is empty,
	/// ThrowScoreRequest keeps scores as late scores instead of sending them.
	/// </summary>
	[HideInInspector] public string urlGarlezoScoreRequest = string.Empty;
	[HideInInspector] public string urlGarlezoInfosRequest = string.Empty;
	public bool loadNextLevelAfterStart;
	public string urlGarlezoAccessRequest;
	public string urlGarlezoDefaultScoreRequest;
	public string urlGarlezoDefaultInfoRequest;
	/// <summary>
	/// Used with string.Format; the parameter properties below show which value each index
	/// receives.
	/// </summary>
	public string formatStringParametersAccessRequest;
	public string formatStringParametersConfigRequest;
	public string formatStringParametersScoreRequest;
	public string formatStringParametersLateScoreRequest;
	public string formatStringParametersInfosRequest;
	public string LateScoreKeyName;
	public GameObject activateGarlezoRequest;
	public GameObject retrieveConfigGarlezoRequest;
	public GameObject updateScoreGarlezoRequest;
	public GameObject retrieveInfosGarlezoRequest;
	public GameObject lateScoresManager;
	public GameObject garlezoMenuButtonPrefab;
	private GameObject garlezoMenuButton;
	public GameObject garlezoMenuPopup;
	public GameObject garlezoPlayPopup;
	public GameObject garlezoGameOverPopup;

	/// <summary>
	/// Holds the URL between OpenWebGarlezo and the delayed ActuallyOpenWebView call.
	/// </summary>
	string urlForActuallyOpenWebView = string.Empty;
	
	/// <summary>
	/// Static, so a downloaded texture outlives any one instance; Awake creates a 320x60
	/// placeholder.
	/// </summary>
	static Texture2D imageMenuButton;
	
	/// <summary>
	/// Set only when LoadImageMenuButton succeeds; while false the menu button shows text.
	/// </summary>
	bool imageMenuButtonOK = false;
	
	
	/// <summary>
	/// One default-text XML per language; Start uses the entry matching LANG.manager.lang, or else
	/// the first entry.
	/// </summary>
	[Serializable]
	public class DefaultGarlezoTexts
	{
		public LANG.LANGUAGE lang;
		public TextAsset xml;
	}
	
	/// <summary>
	/// Appended after an underscore to every string hashed by getMd5Hash.
	/// </summary>
	public string hmacMd5Key;
	public GameObject temporaryMessage;
	
	/// <summary>
	/// Start overwrites any inspector value with false, and only ActivateGarlezo sets it true;
	/// every popup, text and URL choice branches on it.
	/// </summary>
	public bool activateGarlezo;
	/// <summary>
	/// Taken from the first child of the config reply; it selects the subscriber or non-subscriber
	/// texts and button image.
	/// </summary>
	bool subscriber;	
	
	
	[HideInInspector] public bool canDisplayMenuButton = false;
	public DefaultGarlezoTexts[] defaultGarlezoTexts;
	public bool useGarlezoRequest;
	
	
	/// <summary>
	/// Each urlGarlezoFrom... property returns its PlayerPrefs value when that value is present and
	/// non-empty, and otherwise the landing page URL.
	/// </summary>
	public string urlGarlezoFromMenuPopup
	{
		get
		{
			if(PlayerPrefs.HasKey("UrlGarlezoFromMenuPopup") && !string.IsNullOrEmpty(PlayerPrefs.GetString("UrlGarlezoFromMenuPopup")))
			{
				return PlayerPrefs.GetString("UrlGarlezoFromMenuPopup");
			}
			else
			{
				return urlGarlezoLandingPage;
			}
		}
	}
	
	public string urlGarlezoFromGameOverPopup
	{
		get
		{
			if(PlayerPrefs.HasKey("UrlGarlezoFromGameOverPopup") && !string.IsNullOrEmpty(PlayerPrefs.GetString("UrlGarlezoFromGameOverPopup")))
			{
				return PlayerPrefs.GetString("UrlGarlezoFromGameOverPopup");
			}
			else
			{
				return urlGarlezoLandingPage;
			}
		}
	}
	
	public string urlGarlezoFromPlayPopup
	{
		get
		{
			if(PlayerPrefs.HasKey("UrlGarlezoFromPlayPopup") && !string.IsNullOrEmpty(PlayerPrefs.GetString("UrlGarlezoFromPlayPopup")))
			{
				return PlayerPrefs.GetString("UrlGarlezoFromPlayPopup");
			}
			else
			{
				return urlGarlezoLandingPage;
			}
		}
	}
	
	public string urlGarlezoFromOptionsChallenge
	{
		get
		{
			if(PlayerPrefs.HasKey("UrlGarlezoFromOptionsChallenge") && !string.IsNullOrEmpty(PlayerPrefs.GetString("UrlGarlezoFromOptionsChallenge")))
			{
				return PlayerPrefs.GetString("UrlGarlezoFromOptionsChallenge");
			}
			else
			{
				return urlGarlezoLandingPage;
			}
		}
	}

	
	public string urlGarlezoFromLogo
	{
		get
		{
			if(PlayerPrefs.HasKey("UrlGarlezoFromLogo") && !string.IsNullOrEmpty(PlayerPrefs.GetString("UrlGarlezoFromLogo")))
			{
				return PlayerPrefs.GetString("UrlGarlezoFromLogo");
			}
			else
			{
				return urlGarlezoLandingPage;
			}
		}
	}
	
	/// <summary>
	/// True only when the stored string parses to exactly 1; a stored "0" or "yes", or a missing
	/// key, gives false.
	/// </summary>
	public bool squeezeMenuPopup
	{
		get
		{
			if(PlayerPrefs.HasKey("DirectButtonMenuToGarlezo"))
			{
				int directButtonMenuToGarlezoFromPrefs;
				if(int.TryParse(PlayerPrefs.GetString("DirectButtonMenuToGarlezo"),out directButtonMenuToGarlezoFromPrefs))
				{
					return (directButtonMenuToGarlezoFromPrefs == 1);
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}
	}
	
	#region Requests parameters
	/// <summary>
	/// Arguments: {0}-{2} and again {3}-{5} are platform, app name and version, {6} is the
	/// language, {7} the UDID and {8} a signature of the UDID alone.
	/// </summary>
	private string stringParametersAccessRequest
	{
		get
		{
			return
			string.Format(formatStringParametersAccessRequest,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              LANG.manager.lang,
			              AppSettings.manager.UDID,
			              getMd5Hash(hmacMd5Key,AppSettings.manager.UDID)
			              );
		}
	}
	
	
	/// <summary>
	/// Same layout as the access parameters, except that {8} is the player count and the signature
	/// moves to {9}.
	/// </summary>
	private string stringParametersConfigRequest
	{
		get
		{
			return
			string.Format(formatStringParametersConfigRequest,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              LANG.manager.lang,
			              AppSettings.manager.UDID,
                          PlayersManager.manager.nPlayers,
			              getMd5Hash(hmacMd5Key,AppSettings.manager.UDID)
			              );
		}
	}
	
	/// <summary>
	/// Same argument layout as the access parameters.
	/// </summary>
	private string stringParametersInfosRequest
	{
		get
		{
			return
				string.Format(formatStringParametersInfosRequest,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              LANG.manager.lang,
			              AppSettings.manager.UDID,
			              getMd5Hash(hmacMd5Key,AppSettings.manager.UDID)
			              );
		}
	}
	
	/// <summary>
	/// Adds {8} mode, {9} difficulty name, {10} latest score and {11} whole seconds, then {12} a
	/// signature over the UDID and those four values joined by underscores.
	/// </summary>
	private string stringParametersScoreRequest
	{
		get
		{
			// Truncated once, so the sent time and the signed time match; for example, 12.9 s
			// becomes 12 in both.
			int elapsedTime = (int)GameManager.manager.elapsedTime;

			return
				string.Format(formatStringParametersScoreRequest,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              AppSettings.manager.plateformName,
			              AppSettings.manager.appName,
			              AppSettings.manager.appVersion,
			              LANG.manager.lang,
			              AppSettings.manager.UDID,
			              GameManager.manager.mode,
			              ((PlayersManager.GAMEDIFFICULTY)PlayerPrefs.GetInt("DIFFICULTY")).ToString(),
                          PlayersManager.manager.currentPlayerLatestScore,
			              elapsedTime,
			              getMd5Hash(hmacMd5Key, AppSettings.manager.UDID+"_"+GameManager.manager.mode+"_"+((PlayersManager.GAMEDIFFICULTY)PlayerPrefs.GetInt("DIFFICULTY")).ToString()+"_"+PlayersManager.manager.currentPlayerLatestScore+"_"+elapsedTime)
			              );
		}
	}
	#endregion
	
	/// <summary>
	/// A second manager, for example from reloading the first scene, destroys its own GameObject,
	/// so the first instance keeps running across scene loads.
	/// </summary>
	void Awake(){
		if(manager)
		{
			Destroy(this.gameObject);
		}
		else
		{
			manager = this;
			DontDestroyOnLoad(this.gameObject);
			imageMenuButton = new Texture2D(320, 60);
		}
	}
	
    void Update()
    {
        // Checked every frame: whenever the Menu scene has no button while Garlezo is active, one
        // is created.
        if (Application.loadedLevelName.Equals("Menu") && activateGarlezo && garlezoMenuButton == null)
        {
            DisplayMenuButton();
        }
    }

	void DisplayMenuButton()
	{
        garlezoMenuButton = Instantiate(garlezoMenuButtonPrefab) as GameObject;
    }

	/// <summary>
	/// The score is sent or stored before the popup is built, so it is recorded whatever the player
	/// does with the popup.
	/// </summary>
	public GameObject OpenGameOverPopup()
	{
		// new score to send, sent as soon as we know the game is over
		ThrowScoreRequest();


		GameObject thisGameOverPopup = Instantiate(garlezoGameOverPopup) as GameObject;
		GarlezoGameOverPopup thisPopup = thisGameOverPopup.GetComponent(typeof(GarlezoGameOverPopup)) as GarlezoGameOverPopup;
		thisPopup.textGarlezo = GameOverPopupContent();
		if (!activateGarlezo) {
            thisPopup.urlGarlezo = string.Empty;
			thisPopup.garlezoDisplayName = string.Empty;
		} else {
            thisPopup.urlGarlezo = urlGarlezoFromGameOverPopup;
			thisPopup.garlezoDisplayName = LANG.manager.TEXT("WIN");
		}
        return thisGameOverPopup;
	}

	/// <summary>
	/// Unlike the other popups, this one takes its URL from the caller.
	/// </summary>
	public void OpenMenuPopup(string url)
	{
        GameObject thisMenuPopup = Instantiate(garlezoMenuPopup) as GameObject;
		GarlezoMenuPopup thisPopup = thisMenuPopup.GetComponent(typeof(GarlezoMenuPopup)) as GarlezoMenuPopup;
		thisPopup.text = MenuPopupContent();
		if (!activateGarlezo) {
			thisPopup.urlGarlezo = string.Empty;
			thisPopup.garlezoDisplayName = string.Empty;
		} else {
            thisPopup.urlGarlezo = url;
            thisPopup.garlezoDisplayName = LANG.manager.TEXT("WIN");
		}
	}

	public void OpenPlayPopup()
	{
        // Shows nothing until one of the XML handlers here has stored this key; a stored empty
        // value still passes this check.
        if (!PlayerPrefs.HasKey("UrlGarlezoFromPlayPopup"))
        {
            return;
        }
        
        GameObject thisPlayPopup = Instantiate(garlezoPlayPopup) as GameObject;
		GarlezoPlayPopup thisPopup = thisPlayPopup.GetComponent(typeof(GarlezoPlayPopup)) as GarlezoPlayPopup;
		thisPopup.text = PlayPopupContent();
		if (!activateGarlezo) {
			thisPopup.urlGarlezo = string.Empty;
			thisPopup.garlezoDisplayName = string.Empty;
		} else {
            thisPopup.urlGarlezo = urlGarlezoFromPlayPopup;
            thisPopup.garlezoDisplayName = LANG.manager.TEXT("WIN");
		}
	}

	string PlayPopupContent()
	{
        string text = string.Empty;
		if (!activateGarlezo) {
			// The offline text is a format string whose {0}, {1} and {2} become line breaks; for
			// example, "Play{0}now" shows on two lines.
			text = string.Format(PlayerPrefs.GetString("TextOfflinePopupPlay"), "\n", "\n", "\n");
		} else {
			if (subscriber) {
				text = PlayerPrefs.GetString("TextOnlineSubscriberPopupPlay");
			} else {
				text = PlayerPrefs.GetString("TextOnlineNonSubscriberPopupPlay");
			}
		}

        return text;
	}

	public string GameOverPopupContent()
	{
        string text = string.Empty;
        if (!activateGarlezo) {
            // Unlike the play and menu texts, the offline game-over text is used as stored,
            // without formatting.
            text += PlayerPrefs.GetString("TextOfflineGameOver");
        } else {
            if (subscriber) {
                text += PlayerPrefs.GetString("TextOnlineSubscriberGameOver");
            } else {
                text += PlayerPrefs.GetString("TextOnlineNonSubscriberGameOver");
            }
        }

        return text;
    }

	public string MenuPopupContent()
	{
		string text = string.Empty;
		if (!activateGarlezo) {
			text = string.Format(PlayerPrefs.GetString("TextOfflinePopupMenu"), "\n", "\n", "\n");
		} else {
			if (subscriber) {
				text = PlayerPrefs.GetString("TextOnlineSubscriberPopupMenu");
			} else {
				text = PlayerPrefs.GetString("TextOnlineNonSubscriberPopupMenu");
			}
		}
		
		return text;
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks OpenWebGarlezo.
    /// </summary>
    void ActuallyOpenWebView()
    {
        Application.OpenURL(urlForActuallyOpenWebView);
	}
	
	public void TemporaryMessage(string text, float duration)
	{
        GameObject thisMessage = Instantiate(temporaryMessage) as GameObject;
		TemporaryMessage thisTemporaryMessage = thisMessage.GetComponent(typeof(TemporaryMessage)) as TemporaryMessage;
		thisTemporaryMessage.text = text;
		thisTemporaryMessage.duration = duration;
        
    }
	
	/// <summary>
	/// Shows a two-second wait message and opens the URL 0.3 s later. A second call within that
	/// delay replaces the URL, and both pending invokes open the newer one.
	/// </summary>
	public void OpenWebGarlezo(string url)
	{
		TemporaryMessage(LANG.manager.TEXT("OPENING_GARLEZO") + " " + LANG.manager.TEXT("PLEASE_WAIT"), 2f);
        urlForActuallyOpenWebView = url;
        Invoke("ActuallyOpenWebView", 0.3f);
	}
	
	public GUIContent MenuButtonContent()
	{
        string result = string.Empty;
		Texture image = null;
		if (!activateGarlezo) {
			result = PlayerPrefs.GetString("TextOfflineButtonMenu");
		} else {
			if(subscriber)
			{
				result = PlayerPrefs.GetString("TextOnlineSubscriberButtonMenu");
			}
			else
			{
				result = PlayerPrefs.GetString("TextOnlineNonSubscriberButtonMenu");
			}
		}
		
		// A loaded image replaces the text entirely.
		if(imageMenuButtonOK)
		{
			image = imageMenuButton;
			result = string.Empty;
		}
		
		return new GUIContent(result, image);
	}
	
	//FORCE OFFLINE TEXTS TO BE LOADED
	void SetupDefaultOfflineTexts(string xml)
    {
        // Each child of the root element becomes a PlayerPrefs key of the same name holding its
        // trimmed text. Existing keys are kept, so values saved from earlier server replies
        // outrank these defaults.
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
                	
        XmlNode thenode = doc.FirstChild;
		
		foreach (XmlNode child in thenode.ChildNodes)
		{			
			if (!PlayerPrefs.HasKey(child.Name))
			{
				PlayerPrefs.SetString(child.Name, child.InnerText.Trim());
			}

        }
	}

    /// <summary>
    /// Loads, asynchronously, the scene that follows the current one in build order.
    /// </summary>
    void LoadNextLevel()
    {
        Application.LoadLevelAsync(Application.loadedLevel + 1);
    }
	
	//AT GAME LAUNCH
	void Start()
	{
		// Clears runtime state and the infos saved by a previous run before any request is made.
		subscriber = false;
		activateGarlezo = false;
		canDisplayMenuButton = false;
		imageMenuButtonOK = false;
		
		ResetInfosGarlezo();

		// Spawned before any score or config handling, since both use ManageLateScores.manager.
		Instantiate (lateScoresManager);
		
		// Needs at least one entry; the first entry is used when none matches the current
		// language.
		DefaultGarlezoTexts selectedGarlezoTexts = defaultGarlezoTexts[0];

		for (int i = 0; i < defaultGarlezoTexts.Length; i++) 
		{
			if (defaultGarlezoTexts[i].lang == LANG.manager.lang) 
			{
				selectedGarlezoTexts = defaultGarlezoTexts[i];
				break;
			}
		}

		SetupDefaultOfflineTexts(selectedGarlezoTexts.xml.text);

		// done only if "useGarlezoRequest" is checked. if not, active Garlezo is kept false thanks to this if
		if (useGarlezoRequest) {
			// The request object is parented to the manager, so it persists across scene loads
			// along with it.
			GameObject thisPingRequest = Instantiate (activateGarlezoRequest) as GameObject;
			thisPingRequest.transform.parent = this.transform;
			ActivateGarlezoRequest thisRequestComponent =  thisPingRequest.GetComponent (typeof(ActivateGarlezoRequest)) as ActivateGarlezoRequest;
			thisRequestComponent.url = urlGarlezoAccessRequest + stringParametersAccessRequest;

		}

		if(loadNextLevelAfterStart)
		{
			// Moves on to the next scene 0.1 s after Start.
			Invoke("LoadNextLevel", 0.1f);
		}
    }
	
	/// <summary>
	/// Hashes input, an underscore, then key, and returns 32 lower-case hex digits; for example,
	/// input "u1" with key "k" hashes "u1_k". Each char is cast to a byte, so characters above 255
	/// keep only their low byte.
	/// </summary>
	public string getMd5Hash(string key, string input)
	{
		MD5.MD5 md5Hash = new MD5.MD5();
		md5Hash.init();
		string str = input + "_" + key;
		md5Hash.update(str.ToCharArray(), (ulong)str.Length);
		md5Hash.md5final();
		return md5Hash.toHexString();
	}
	
	/// <summary>
	/// Sets activateGarlezo and spawns the config request, built from the given base URL plus the
	/// config parameters and parented to the manager.
	/// </summary>
	void ActivateGarlezo(string urlGarlezo)
	{
		urlGarlezoConfigRequest = urlGarlezo;
		
		activateGarlezo = true;
		
		GameObject configRequestInstance = Instantiate(retrieveConfigGarlezoRequest) as GameObject;
		configRequestInstance.transform.parent = this.transform;
		RetrieveConfigGarlezoRequest thisRequestComponent = configRequestInstance.GetComponent (typeof(RetrieveConfigGarlezoRequest)) as RetrieveConfigGarlezoRequest;
		thisRequestComponent.url = urlGarlezoConfigRequest + stringParametersConfigRequest;
		
		DebugString +=  "CONFIG URL: " + thisRequestComponent.url + "\n";
	}
	
	void StoreLateScoreGarlezo(ManageLateScores.LateScore lateScore)
	{
		ManageLateScores.manager.StoreScore(lateScore);
	}


	// function that asks for score post on the server
	void ThrowScoreRequest()
	{
		// latescore is created
		ManageLateScores.LateScore lateScore = new ManageLateScores.LateScore(PlayersManager.manager.currentPlayerLatestScore, (int)GameManager.manager.elapsedTime, DateTime.UtcNow, GameManager.manager.mode, ((PlayersManager.GAMEDIFFICULTY)PlayerPrefs.GetInt("DIFFICULTY")).ToString());
		
		// if a score post url is specified
		string urlScoreRequest = urlGarlezoScoreRequest;
		// The late score is built first in every case; when the request is sent, the same object
		// travels with it.
		if (!string.IsNullOrEmpty(urlScoreRequest))
		{
			GameObject thisScoreRequest = Instantiate(updateScoreGarlezoRequest) as GameObject;
			thisScoreRequest.transform.parent = this.transform;
			UpdateScoreGarlezoRequest thisRequestComponent = thisScoreRequest.GetComponent (typeof(UpdateScoreGarlezoRequest)) as UpdateScoreGarlezoRequest;
			thisRequestComponent.url = urlScoreRequest+stringParametersScoreRequest;
			thisRequestComponent.lateScore = lateScore;
		} 
		else 
		{
			// if score post url is not specified, score is stored as late
			StoreLateScoreGarlezo(lateScore);
		}
	}
	
	
	/// <summary>
	/// Writes each child of the reply root into PlayerPrefs, overwriting existing keys, unlike
	/// SetupDefaultOfflineTexts.
	/// </summary>
	void UpdateScoreGarlezo(string xmlScoreText)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xmlScoreText);

		if (doc != null) 
		{
            if (doc.FirstChild != null)
            {
                XmlNode thenode = doc.FirstChild;

                foreach (XmlNode child in thenode.ChildNodes)
                {
                    PlayerPrefs.SetString(child.Name, child.InnerText.Trim());
                }
            }
		}
    }
	
	
	string debugString = string.Empty;
	/// <summary>
	/// The setter stores a value only while debugGarlezo is on.
	/// </summary>
	public string DebugString
	{
		get{return debugString;}
		set{ if (debugGarlezo) debugString = value;}
	}
	public bool debugGarlezo;
	public GUIStyle styleDebug;
	Vector2 scrollDebug;
	
	/// <summary>
	/// With debugGarlezo on, shows the debug text in a full-screen scroll view over the game.
	/// </summary>
	void OnGUI()
	{
		if (debugGarlezo)
		{
			GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, Screen.height));
			scrollDebug = GUILayout.BeginScrollView(scrollDebug);
			
			GUILayout.Box(new GUIContent(DebugString),styleDebug);
			GUILayout.EndScrollView();
			GUILayout.EndArea();
		}
	}

    /// <summary>
    /// Downloads the subscriber or non-subscriber button image; on an error nothing changes and the
    /// menu button keeps showing text.
    /// </summary>
    IEnumerator LoadImageMenuButton()
    {
		WWW wwwImageMenuButton;
		
		if(subscriber)
		{
			wwwImageMenuButton = new WWW(PlayerPrefs.GetString("UrlImageOnlineSubscriberButtonMenu"));	
		}
		else
		{
			wwwImageMenuButton = new WWW(PlayerPrefs.GetString("UrlImageOnlineNonSubscriberButtonMenu"));	
		}
		
		yield return wwwImageMenuButton;
		
		if(string.IsNullOrEmpty(wwwImageMenuButton.error))
		{
			// The texture is recreated at the downloaded size and kept across scene loads, like
			// the manager.
			imageMenuButton = new Texture2D(wwwImageMenuButton.texture.width, wwwImageMenuButton.texture.height);
	        wwwImageMenuButton.LoadImageIntoTexture(imageMenuButton);
			DontDestroyOnLoad(imageMenuButton);
			imageMenuButtonOK = true;
		}
    }


    /// <summary>
    /// Deletes INFOSKLOOB_0, INFOSKLOOB_1 and so on up to the first missing index, at most 1000
    /// keys; UpdateInfosGarlezo writes these keys contiguously from 0.
    /// </summary>
    void ResetInfosGarlezo()
    {
        for (int i = 0; i < 1000; i++)
        {
            if (PlayerPrefs.HasKey("INFOSKLOOB_" + i))
            {
                PlayerPrefs.DeleteKey("INFOSKLOOB_" + i);
            }
            else
            {
                break;
            }
        }

        infosGarlezoPresent = false;
    }

	/// <summary>
	/// Set by UpdateInfosGarlezo when a reply has rows, while InfosGarlezoPresent checks the
	/// formatted text.
	/// </summary>
	internal bool infosGarlezoPresent;
	/// <summary>
	/// Holds one line per info row, appended by UpdateInfosGarlezo.
	/// </summary>
	[HideInInspector] public string strInfosGarlezoFormated = string.Empty;
	
	public bool InfosGarlezoPresent
	{
		get
		{
			return !string.IsNullOrEmpty(strInfosGarlezoFormated);
		}
	}

    /// <summary>
    /// Returns the stored "name|score" pair for a row, or an empty string when there is none.
    /// </summary>
    public string GetInfoGarlezo(int index)
    {
        if (PlayerPrefs.HasKey("INFOSKLOOB_" + index))
        {
            return PlayerPrefs.GetString("INFOSKLOOB_" + index);
        }
        else
        {
            return string.Empty;
        }
    }

	/// <summary>
	/// Each child of the reply root is one row with Name and Score attributes; each row is saved to
	/// PlayerPrefs and appended to strInfosGarlezoFormated.
	/// </summary>
	void UpdateInfosGarlezo(string xmlInfoText)
	{
		debugString+="INFOS GARLEZO\n"+xmlInfoText;
		
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xmlInfoText);
		
		if (doc != null) {
            XmlNode thenode = doc.FirstChild;
            for (int i = 0; i < thenode.ChildNodes.Count; i++)
            {			
                infosGarlezoPresent = true;

                //we format the infos string for Garlezo infos (in case we need to display them instead of usual hightscores)
                string pseudo = string.IsNullOrEmpty(thenode.ChildNodes[i].Attributes["Name"]) ? ("player" + (i + 1)) : (thenode.ChildNodes[i].Attributes["Name"]);
                string score = thenode.ChildNodes[i].Attributes["Score"];
                
				//we store them in playerprefs if you need them for another usage
                PlayerPrefs.SetString("INFOSKLOOB_" + i, pseudo + "|" + score );
            
                // The name is padded to 15 characters. For example, an unnamed third row (i = 2)
                // becomes "player3" plus eight spaces, then the score and a line break.
                strInfosGarlezoFormated += pseudo.PadRight(15) + score + "\n";
            }
		}
	}
	

	#region Requests for retrieve infos and score
	
	/// <summary>
	/// Uses the infos URL taken from the config reply, so it must run after UpdateConfigGarlezo has
	/// set that URL.
	/// </summary>
	void ThrowRetrieveInfosRequest()
	{
		//we ask for infos
		GameObject thisInfoRequest = Instantiate(retrieveInfosGarlezoRequest) as GameObject;
		thisInfoRequest.transform.parent = this.transform;
		RetrieveInfosGarlezoRequest thisRequestComponent = thisInfoRequest.GetComponent (typeof(RetrieveInfosGarlezoRequest)) as RetrieveInfosGarlezoRequest;
		thisRequestComponent.url = urlGarlezoInfosRequest+stringParametersInfosRequest;
	}
	
	/// <summary>
	/// Reads the first four children by position as subscriber flag, landing URL, score URL and
	/// infos URL, so the reply needs at least four children in that order; the name filter below
	/// skips them by their expected names.
	/// </summary>
	void UpdateConfigGarlezo(string xmlInfoText)
	{
		debugString+="\n"+xmlInfoText;
		
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xmlInfoText);
		
		if (doc != null) 
		{
			
			XmlNode thenode = doc.FirstChild;

			// subscriber
			int subscriberFromRequest = 0;
			// A flag that is not a number, for example "yes", counts as 0, meaning non-subscriber.
			if (!int.TryParse(thenode.ChildNodes[0].InnerText, out subscriberFromRequest))
			{
				subscriberFromRequest = 0;
			}

			subscriber = (subscriberFromRequest == 1)? true : false;
			
			// url
			urlGarlezoLandingPage = thenode.ChildNodes[1].InnerText;

			// updateURL
			urlGarlezoScoreRequest = thenode.ChildNodes[2].InnerText;

			// retrieveInfoURL
			urlGarlezoInfosRequest = thenode.ChildNodes[3].InnerText;
			
			
			// Every other child is stored under its own name, overwriting defaults.
			foreach (XmlNode child in thenode.ChildNodes)
			{
				if (child.Name != "Subscriber" && 
				    child.Name != "UrlGarlezo" &&  
				    child.Name != "UrlScore" &&
				    child.Name != "UrlInfos")
				{
					PlayerPrefs.SetString(child.Name, child.InnerText.Trim());
				}

			}
				
			// Late scores are sent and infos requested only after the new URLs and texts are
			// stored.
			canDisplayMenuButton = true;

			ManageLateScores.manager.SendLateScores();

			ThrowRetrieveInfosRequest();
		}
	}
	
	#endregion
	
}
