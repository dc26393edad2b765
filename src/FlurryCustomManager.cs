using System.Collections.Generic;
using UnityEngine;

public class FlurryCustomManager : MonoBehaviour
{
	#region Singleton
	public static FlurryCustomManager manager;
	public string flurryAppCodeIOS;
	public string flurryAppCodeANDROID;

	void Awake()
	{
		if (!manager)
		{
			DontDestroyOnLoad(gameObject);
			manager = this;
		}
		else
			Destroy(gameObject);
	}
	#endregion
	
	void Start()
	{
#if UNITY_IPHONE
		FlurryBind.onStartSession(flurryAppCodeIOS);
		FlurryBind.setUserID(AppSettings.manager.UDID);
		FlurryBind.setLogEnabled(true);
		FlurryBind.setBackgroundSessionTimeoutSenconds(10);
#elif UNITY_ANDROID
        FlurryAndroid.onStartSession(flurryAppCodeANDROID, false, false);
		FlurryAndroid.setUserID(AppSettings.manager.UDID);
		FlurryAndroid.setLogEnabled(true);
#endif
	}

	void OnApplicationPause(bool pause)
	{
		Debug.Log("FlurryCustomManager : OnApplicationPause " + pause);

		if (pause)
		{
#if UNITY_IPHONE
			FlurryBind.onEndSession();
#elif UNITY_ANDROID
			FlurryAndroid.onEndSession();
#endif
		}
		else
		{
#if UNITY_IPHONE
			FlurryBind.onStartSession(flurryAppCodeIOS);
#elif UNITY_ANDROID
			FlurryAndroid.onStartSession(flurryAppCodeANDROID, false, false);
#endif
		}
	}

	void OnApplicationQuit()
	{
		Debug.Log("FlurryCustomManager : OnApplicationQuit ");
#if UNITY_IPHONE
		FlurryBind.onEndSession();
#elif UNITY_ANDROID
		FlurryAndroid.onEndSession();
#endif
	}

	public void LogEvent(string eventName)
	{
#if UNITY_IPHONE
		FlurryBind.logEvent(eventName);
#elif UNITY_ANDROID
		FlurryAndroid.logEvent(eventName, false);
#endif
	}

	public void LogEventWithParameters(string eventName, Dictionary<string,string> parameters)
	{
#if UNITY_IPHONE
		FlurryBind.logEvent(eventName,parameters);
#elif UNITY_ANDROID
		FlurryAndroid.logEvent(eventName,parameters, false);
#endif
	}

	public void StartTimeEvent(string eventName)
	{
#if UNITY_IPHONE
		FlurryBind.logEvent(eventName,true);
#elif UNITY_ANDROID
		FlurryAndroid.logEvent(eventName,true);
#endif
	}

	public void EndTimeEvent(string eventName)
	{
#if UNITY_IPHONE
		FlurryBind.endTimedEvent(eventName);
#elif UNITY_ANDROID
		FlurryAndroid.endTimedEvent(eventName);
#endif
	}

	public void EndTimeEventWithParameters(string eventName,Dictionary<string,string> parameters)
	{
#if UNITY_IPHONE
		FlurryBind.endTimedEvent(eventName);
#elif UNITY_ANDROID
		FlurryAndroid.endTimedEvent(eventName,parameters);
#endif
	}

	public void LogInAppAchieved(string productIdentifier,int balls)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("PRODUCT",productIdentifier);
		parameters.Add("BALLS",balls.ToString());

		LogEventWithParameters("INAPP_PURCHASE_ACHIEVED",parameters);
	}

	public void LogAdClicked(string placeID, string url)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("PLACE_ID",placeID);
		parameters.Add("URL",url);

		LogEventWithParameters("AD_CLICKED",parameters);
	}

	public void LogPlayEvent(string difficulty, string character, string level, bool sound)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("DIFFICULTY",difficulty);
		parameters.Add("CHARACTER",character);
		parameters.Add("LEVEL",level);
		parameters.Add("SOUND",sound.ToString());

		LogEventWithParameters("PLAY",parameters);
	}

	public void LogBallShot(string difficulty, int shotNumber, string levelName, int nBalls, int score)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("DIFFICULTY",difficulty);
		parameters.Add("SHOTNUMBER",shotNumber.ToString());
		parameters.Add("LEVEL",levelName);
		parameters.Add("NBALLS",nBalls.ToString());
		parameters.Add("SCORE",score.ToString());

		LogEventWithParameters("BALL_SHOT",parameters);
	}
	
	public void LogBasketScored(string difficulty, int shotNumber, string levelName, int combo, int nBalls, int score)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();
		parameters.Add("DIFFICULTY",difficulty);
		parameters.Add("SHOTNUMBER",shotNumber.ToString());
		parameters.Add("LEVEL",levelName);
		parameters.Add("COMBO",combo.ToString());
		parameters.Add("NBALLS",nBalls.ToString());
		parameters.Add("SCORE",score.ToString());
		
		LogEventWithParameters("BASKET_SCORED",parameters);
	}

	public void LogMissionAchieved(string missionName)
	{
		Dictionary<string,string> parameters = new Dictionary<string, string>();

		parameters.Add("MISSION",missionName);
		
		LogEventWithParameters("MISSION_ACHIEVED",parameters);
	}

}
