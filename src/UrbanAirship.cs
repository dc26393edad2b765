/*
 * A persistent singleton that records push-registration outcomes and forwards the device token to
 * a server. Callbacks for device and service registration set two status fields. Device success
 * also sends the token in a GET request, built from app settings plus a hash of the device id and
 * token. Start runs a coroutine that yields every frame without end.
 */
using System.Collections;
using UnityEngine;
using Prime31;

public class UrbanAirship : MonoBehaviour {

	public enum ENVIRONNEMENT{
		dev, prod
	}
	
	public enum STATUS{
		waiting,
		success,
		fail
	}
	public ENVIRONNEMENT environnement = ENVIRONNEMENT.dev;
	
	public static UrbanAirship manager;
	
	public string appKeyDev;
	public string appSecretDev;
	public string appKeyProd;
	public string appSecretProd;
	public string baseUrlPushToken;
	public string formatStringParametersPushToken;
	public string urlWebView;
	public string formatStringParametersForWebView;
	public string hmacMd5Key;
	
	[HideInInspector]
	public STATUS resultUA;
	[HideInInspector]
	public STATUS resultRegistration;
	
	public bool done{
		get{
			return true;
		}
	}
	
	
	
	
	void Awake () {
		// Only the first instance becomes the manager and survives scene loads; a copy destroys itself.
		if( !manager ){
			manager = this  ;
		} else {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
	
	void OnEnable(){
	}

	
	void OnDisable(){
	}
	
	// Use this for initialization
	void Start () {
		StartCoroutine(CheckForRemoteNotification());
	}
	
	public string getMd5Hash(string key, string input)
	{
		MD5.MD5 md5 = new MD5.MD5();
		md5.init();
		string text = input + "_" + key;
		md5.update(text.ToCharArray(), (ulong)text.Length );
		md5.md5final();
		return md5.toHexString();
	}
	
	
	IEnumerator SendTokenToDALTELIXServer(string deviceToken){
		// Arguments: platform, app name and version, repeated, then language ({6}), device id
		// ({7}), token ({8}) and the MD5 of device id plus token ({9}).
		string paramString = string.Format(
				formatStringParametersPushToken,
				AppSettings.manager.plateformName,
				AppSettings.manager.appName,
				AppSettings.manager.appVersion,
				AppSettings.manager.plateformName,
				AppSettings.manager.appName,
				AppSettings.manager.appVersion,
				LANG.manager.lang,
				AppSettings.manager.UDID,
				deviceToken,
  				AppSettings.manager.getMd5Hash( AppSettings.manager.UDID + deviceToken) 
				);
		
		WWW wwwMain =  new WWW( baseUrlPushToken + paramString);
		
		// Waits for the request to finish; the response is not read.
		yield return wwwMain;
	}
	
	
	void remoteRegistrationSucceeded( string deviceToken )
	{
		Debug.Log( "remoteRegistrationSucceeded with deviceToken: " + deviceToken );		
		resultRegistration= STATUS.success; 
		// Only a successful device registration sends the token. Failure just sets the status.
		StartCoroutine(SendTokenToDALTELIXServer(deviceToken));
	}
	
	
	void remoteRegistrationFailed( string error )
	{
		Debug.Log( "remoteRegistrationFailed : " + error );
		resultRegistration= STATUS.fail;
	}
	
	
	void urbanAirshipRegistrationSucceeded()
	{
		Debug.Log( "urbanAirshipRegistrationSucceeded" );
		resultUA= STATUS.success;
	}
	
	
	void urbanAirshipRegistrationFailed( string error )
	{
		Debug.Log( "urbanAirshipRegistrationFailed : " + error );
		resultUA= STATUS.fail;
	}
	
	
	IEnumerator CheckForRemoteNotification()
	{
		// Loops without end, yielding once per frame for the life of the object.
		while (true)
		{
			
			yield return null;
		}
	}
		
}
