/*
 * Persistent singleton holding app identity and building query strings for web requests. These
 * strings carry the device identifier and an MD5 digest of it salted with hmacMd5Key. Awake
 * applies the target frame rate and sets the APP_HAS_JUST_BEEN_OPEN flag before the duplicate
 * check, so every instance does both.
 */
using UnityEngine;
using System.Security.Cryptography;

public class AppSettings : MonoBehaviour {

    public static AppSettings manager;

    public string appName;
    public string appDisplayName;
    public string appVersion;
    public int targetFrameRate = 30;
    public string hmacMd5Key;

    public string commonParametersFormatString;
    public string moreGamesParametersFormatString;
    public string urlOtherGames;

    public string moreGamesParametersString
    {
        get
        {
            // Format slots: {0} platform, {1} appName, {2} appVersion, {3} language, {4} device
            // id, {5} its digest.
            return string.Format(this.moreGamesParametersFormatString,
                                 plateformName,
                                 appName, appVersion, LANG.manager.lang,
                                 UDID, getMd5Hash(UDID));
        }
    }

    public string commonParametersString
    {
        get {
            UnityEngine.Debug.Log("commonParametersFormatString = " + commonParametersFormatString);
            UnityEngine.Debug.Log("commonParametersString = " + string.Format(this.commonParametersFormatString, UDID));
            return string.Format(this.commonParametersFormatString, UDID);
        }
    }

    public string plateformName
    {
        get
        {
            return "ANDROID";
        }
    }

	
	public string UDID_old
	{
		get{
            return SystemInfo.deviceUniqueIdentifier;
		}
	}
    
    public string UDID
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    void Awake()
    {
        Application.targetFrameRate = targetFrameRate;
        PlayerPrefs.SetInt("APP_HAS_JUST_BEEN_OPEN", 1);
        if (manager)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            manager = this;
        }
    }


    public string getMd5Hash(string input)
    {
        MD5.MD5 m = new MD5.MD5();
        m.init();
        // The key is appended after an underscore, and the length passed is the character count of
        // that joined string.
        string toEncode = input + "_" + hmacMd5Key;
        m.update(toEncode.ToCharArray(), (ulong)toEncode.Length);
        m.md5final();
        return m.toHexString();
    }
	
}
