/*
 * Reports in-app buys, spends and wins to three configured tracking URLs. Each public Track method
 * starts a coroutine that appends a formatted query to its base URL and sends it with WWW, without
 * acting on the reply. Each query carries platform, app and version twice, language, device id, a
 * product or item id, a count and an AppSettings MD5 signature.
 */
using UnityEngine;
using System.Collections;

public class InAppPurchaseTracking : MonoBehaviour
{
	public static InAppPurchaseTracking manager;

	public string urlTrackingBuyRequest;
	public string urlTrackingSpendRequest;
	public string urlTrackingWinRequest;
	public string formatStringParametersBuyRequest;
	public string formatStringParametersSpendRequest;
	public string formatStringParametersWinRequest;
	public string hmacMd5Key;

	/// <summary>
	/// Hashes input, an underscore and key as one string; the request builders below use
	/// AppSettings' hash instead.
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

	/// <summary>
	/// Eleven arguments, indexed 0 to 10; the signature covers the device id, cid and c joined by
	/// underscores, so id, x and 3 are hashed as id_x_3.
	/// </summary>
	string stringParametersBuyRequest (string cid, int c)
	{
		return string.Format(
			formatStringParametersBuyRequest,
            AppSettings.manager.plateformName,
            AppSettings.manager.appName,
            AppSettings.manager.appVersion,
            AppSettings.manager.plateformName,
            AppSettings.manager.appName,
            AppSettings.manager.appVersion,
			LANG.manager.lang,
			AppSettings.manager.UDID,
			cid,
			c,
			AppSettings.manager.getMd5Hash(AppSettings.manager.UDID + "_" + cid + "_" + c.ToString())
			);
	}

	/// <summary>
	/// Same layout as the buy request, with item in place of the product id; the spend builder
	/// matches it too.
	/// </summary>
	string stringParametersWinRequest (string item, int c)
	{
		return string.Format(
			formatStringParametersWinRequest,
            AppSettings.manager.plateformName,
            AppSettings.manager.appName,
            AppSettings.manager.appVersion,
            AppSettings.manager.plateformName,
            AppSettings.manager.appName,
            AppSettings.manager.appVersion,
			LANG.manager.lang,
			AppSettings.manager.UDID,
			item,
			c,
			AppSettings.manager.getMd5Hash(AppSettings.manager.UDID + "_" + item + "_" + c.ToString())
			);
	}
	
	string stringParametersSpendRequest (string item, int c)
	{
		return string.Format(
			formatStringParametersSpendRequest,
            AppSettings.manager.plateformName,
            AppSettings.manager.appName,
            AppSettings.manager.appVersion,
            AppSettings.manager.plateformName,
            AppSettings.manager.appName,
            AppSettings.manager.appVersion,
			LANG.manager.lang,
			AppSettings.manager.UDID,
			item,
			c,
			AppSettings.manager.getMd5Hash(AppSettings.manager.UDID + "_" + item + "_" + c.ToString())
			);
	}
	
	public void TrackInAppBuy(string cid, int c)
	{
		StartCoroutine(TrackInAppBuyCoroutine(cid, c));
	}
	
	/// <summary>
	/// Waits for the reply but never reads it.
	/// </summary>
	IEnumerator TrackInAppBuyCoroutine(string cid, int c)
	{
		string url = urlTrackingBuyRequest + stringParametersBuyRequest(cid, c);
		WWW www = new WWW(url);
		yield return www;
	}

	public void TrackInAppSpend(string item, int c)
	{
		StartCoroutine(TrackInAppSpendCoroutine(item, c));
	}

	IEnumerator TrackInAppSpendCoroutine(string item, int c)
	{
		string url = urlTrackingSpendRequest + stringParametersSpendRequest(item, c);
		WWW www = new WWW(url);
		yield return www;
	}
	
	public void TrackInAppWin(string item, int c)
	{
		StartCoroutine(TrackInAppWinCoroutine(item, c));
	}
	
	IEnumerator TrackInAppWinCoroutine(string item, int c)
	{
		string url = urlTrackingWinRequest + stringParametersWinRequest(item, c);
		// Only the win request logs its URL and reply.
		Debug.Log("TrackInAppWinCoroutine: " + url);
		WWW www = new WWW(url);
		yield return www;
		Debug.Log("TrackInAppSpendCoroutine OK: " + url + "       " + www.text + "     " + www.error);
	}
	
	void Awake()
	{
		// Only the first instance becomes manager and survives scene loads; later ones stay in
		// their scene.
		if (!manager) 
		{ 
			manager = this; 
			DontDestroyOnLoad(gameObject);
		}
	}
	
	void Start()
	{
		
	}
}
