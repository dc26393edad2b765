using UnityEngine;
using System.IO;

/// <summary>
/// The game's own ad server ("DALTELIX"). Keeps the downloaded ad pictures in a cache under
/// persistentDataPath, with their saving date in PlayerPrefs.
/// </summary>
public class AdProviderDALTELIX {

	protected const string PIX_SAVING_DATE_KEY_PREFIX = "ADPIX_DATE_";

	/// <summary>
	/// Cache file name of a picture url: the url's file name, without its extension, as .png.
	/// </summary>
	protected static string GetPictureCacheFileName(string url) {
		string[] urlSplit = url.Split('/');
		string fileName = urlSplit[urlSplit.Length - 1];
		int dotIndex = fileName.IndexOf('.');
		if (dotIndex > 0) {
			fileName = fileName.Substring(0, dotIndex);
		}
		return "AdPix_" + fileName + ".png";
	}

	public static void SavePictureInCache(string url, Texture2D texture) {
		string path = Application.persistentDataPath + "/" + GetPictureCacheFileName(url);
		AdManager.DebugLog("Ad picture saved in cache : " + path, null, AdManager.DebugType.LOG);
		File.WriteAllBytes(path, texture.EncodeToPNG());
	}

	public static void StorePixSavingDate(string url) {
		PlayerPrefs.SetString(PIX_SAVING_DATE_KEY_PREFIX + GetPictureCacheFileName(url),
			System.DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"));
	}
}
