/*
 * A single persistent manager that asks a remote URL whether Facebook sharing is enabled and
 * stores the Facebook and Twitter texts and links. Start spawns a request object with a URL built
 * from app settings. ActivateSocialNet parses the XML answer into the activation flag and Facebook
 * fields. Once Facebook is active, Update creates a menu button in one scene, and clicking it
 * opens the popup, which reads the score message built here. A scrollable on-screen log is shown
 * when debugSocialNet is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;
using TinyXmlParser;

public class SocialNetManager : MonoBehaviour {
	
	public static SocialNetManager manager;
	public string urlSocialNetAccessRequest;
	public string formatStringParametersAccessRequest;
	public GameObject activateSocialNetRequest;
	
	
	[Serializable]
	public class Facebook{
		public string FacebookAppID = string.Empty;
		public string FacebookMessage = string.Empty;
		public string FacebookLink = string.Empty;
		public string FacebookLinkName = string.Empty;
		public string FacebookImageLink = string.Empty;
		public string FacebookImageCaption = string.Empty;
	}
	
	[Serializable]
	public class Twitter{
		public string TwitterConsumerKey = string.Empty;
		public string TwitterConsumerSecret = string.Empty;
		public string TwitterMessage = string.Empty;
	}
	[HideInInspector]
	public Facebook facebookInfos = new Facebook();
	[HideInInspector]
	public Twitter twitterInfos = new Twitter();
	[HideInInspector]
	private string debugString = string.Empty;
	
	private string stringParametersAccessRequest{
		get{
			// Arguments {0} to {6}: platform, app name and version, repeated, then the language.
			return string.Format( formatStringParametersAccessRequest,
			                     AppSettings.manager.plateformName, AppSettings.manager.appName, AppSettings.manager.appVersion, 
			                     AppSettings.manager.plateformName, AppSettings.manager.appName, AppSettings.manager.appVersion, 
			                     LANG.manager.lang
			                     );
		}
	}
	/// <summary>
	/// The first instance becomes the manager and survives scene loads; later copies destroy
	/// themselves.
	/// </summary>
	private void Awake(){
		if( !manager ){
			manager = this;
			DontDestroyOnLoad( gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	public string facebookAppID;
	public GameObject facebookMenuButtonPrefab;
	GameObject facebookMenuButton;
	public GameObject facebookPopupPrefab;
	GameObject facebookPopup;

	
	
	static Texture2D imageMenuButton;
	
	public string hmacMd5Key;
	
	public GameObject temporaryMessage;

	[HideInInspector]
	public bool activateFacebook;
	[HideInInspector]
	public bool activateTwitter;

	
	public GUIStyle styleDebug;
	private Vector2 scrollDebug;
	public bool debugSocialNet;
	
    void Update(){
	// After the button exists, Update does nothing. It is created only in scene index 3 and only
	// once activateFacebook is true.
	if( facebookMenuButton )
	return;
	    if( Application.loadedLevel == 3 && activateFacebook ){
			if( !facebookMenuButton ){
				facebookMenuButton = Instantiate(facebookMenuButtonPrefab) as GameObject;
				UIButton button = facebookMenuButton.GetComponent<UIButton>();
				// The button calls FacebookMenuButtonHasBeenHit on this component by name.
				button.scriptWithMethodToInvoke = this;
                button.methodToInvoke = "FacebookMenuButtonHasBeenHit";
			}
		}
	}

	public void TemporaryMessage(string text, float duration){
		GameObject go = Instantiate(temporaryMessage) as GameObject;
		TemporaryMessage comp = go.GetComponent(typeof( TemporaryMessage ) ) as TemporaryMessage;
		comp.text = text;
		comp.duration = duration;
	}

    void Start()
    {
	    // Both flags start false, so no Facebook UI appears until the remote answer enables it.
	    activateFacebook = false;
		activateTwitter = false;
		facebookUsername = string.Empty;
		GameObject thisRequest = Instantiate(activateSocialNetRequest) as GameObject;
		thisRequest.transform.parent = this.transform;
		// Parenting under this persistent object lets the request survive scene changes with it.
		thisRequest.GetComponent<ActivateSocialNetRequest>().url = urlSocialNetAccessRequest + stringParametersAccessRequest;
    }
	
	public string getMd5Hash(string key, string input)
	{
		MD5.MD5 md5 = new MD5.MD5();
		md5.init();
		// Key and input are joined by an underscore: "abc" with key "k" hashes "abc_k", returned
		// as hex.
		string text = input + "_" + key;
		md5.update(text.ToCharArray(), (ulong)text.Length );
		md5.md5final();
		return md5.toHexString();
	}
	
	//------------------------ SOCIAL NET ACTIVATION ------------------------//
	// Récupération des informations des réseaux sociaux
	private void ActivateSocialNet(string xmlInfoText)
	{

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xmlInfoText);
		
		debugString += "\nActivateSocialNet: \n" + xmlInfoText;
		
		Debug.Log("ActivateSocialNet: " + xmlInfoText);
		
		Dictionary<string, string> fileInfos = new Dictionary<string, string>();
		// Without a GARLEZO element nothing is changed and the current activation flags are kept.
		XmlNodeList rootList = doc.GetElementsByTagName("GARLEZO");
		if( rootList == null || rootList.Count==0 ){
			return ;
		}
		XmlNode root = rootList[0];
		Debug.Log("ActivateSocialNet root = " + root.Name);
		for( int i=0; i< root.ChildNodes.Count; i++){
			// Each child's name is a key and its inner text the value. Dictionary.Add throws on a
			// repeated child name.
			fileInfos.Add( root.ChildNodes[i].Name, root.ChildNodes[i].InnerText );
		}

		int tempValue = 0;
		// Indexing throws KeyNotFoundException for an absent key. The XML therefore needs
		// FacebookActivate, and all five Facebook fields when it is 1.
		if( !string.IsNullOrEmpty( fileInfos["FacebookActivate"] ) ){
			if( int.TryParse(fileInfos["FacebookActivate"], out tempValue) ){
				// Only 1 enables Facebook; a non-numeric value leaves the flag unchanged.
				activateFacebook = ( tempValue == 1 );
			}
			if( activateFacebook ){
				facebookInfos.FacebookAppID = this.facebookAppID;
				facebookInfos.FacebookMessage = fileInfos["FacebookMessage"];
				facebookInfos.FacebookLink = fileInfos["FacebookLink"];
				facebookInfos.FacebookLinkName = fileInfos["FacebookLinkName"];
				facebookInfos.FacebookImageLink = fileInfos["FacebookImageLink"];
				facebookInfos.FacebookImageCaption = fileInfos["FacebookImageCaption"];
			}
		}

	}
	
	public string DebugString
	{
		get
		{
			return debugString;
		}
		set
		{
			// Writes through the property are ignored unless debugSocialNet is set.
			if( debugSocialNet )
			debugString = value;
		}
	}
	void OnGUI(){
		if( debugSocialNet ){
		GUILayout.BeginArea( new Rect( 0, 0, Screen.width, Screen.height) );
		scrollDebug = GUILayout.BeginScrollView( scrollDebug );
		GUILayout.Box( new GUIContent( debugString ), styleDebug );
		GUILayout.EndScrollView();
		GUILayout.EndArea();
		}
	}
	
	#region FACEBOOK
	
	public  bool isFacebookLoggedIn{
		get{
			return false;
		}
	}
	
	public string stringScoresTextToFacebook{
		get{
			// FacebookMessage is a format string: {0} takes the best score and {1} the latest. For
			// example, "Best {0}, last {1}" with 120 and 80 gives "Best 120, last 80".
			return string.Format(facebookInfos.FacebookMessage,
			    PlayersManager.manager.currentPlayerBestScore , 
			    PlayersManager.manager.currentPlayerLatestScore ) ;
		}
	}
	public string facebookUsername;

	public void FacebookLogout (){
	}
	
	public void IsLoggedIn()
	{
		Debug.Log( "isFacebookLoggedIn: " + isFacebookLoggedIn );
	}
	
	public void FacebookSendInfosOnWall( string text )
	{
	}

	public void OpenFacebookPopup(){
		facebookPopup = Instantiate(facebookPopupPrefab) as GameObject;
	}
	
	private void FacebookMenuButtonHasBeenHit(){
	Debug.Log( "FacebookMenuButtonHasBeenHit" );
		// The popup opens only when a Menu manager exists and its current panel index is not 6.
		if( Menu.manager && Menu.manager.panelManager.CurrentPanel.index != 6 )
		OpenFacebookPopup();
	}
	
	#endregion
}
