using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// One-shot downloader: saves a picture as PNG in the cache folder, then destroys itself.
/// </summary>
public class FetchPicture : MonoBehaviour {

	[HideInInspector]
	public string url;									//where to fetch the picture	
	
	void Awake () {
		DontDestroyOnLoad (this.gameObject);	
	}
	
	/**
	 * Retrieve the picture, then save it into a file
	 */
	IEnumerator RetrievePicture()
	{
	    WWW wwwMain = new WWW(url);
	    yield return wwwMain;
		
		//load catalog
	    if (string.IsNullOrEmpty(wwwMain.error))
	    {
			// Re-encoded to PNG whatever the source format, matching the ".png" name the loader
			// expects.
			Texture2D texture = wwwMain.texture;
			byte[] png = texture.EncodeToPNG();
			Destroy(texture);
			
			string[] urlSplit = url.Split('/'); //separate path from filename in url
			string fileName = urlSplit[urlSplit.Length-1].Split('.')[0];
			
			string appDocumentsFolder = CatalogManager.manager.appDocumentsFolder;
			string path = appDocumentsFolder + "/" +fileName+".png";
			FileStream cache = new FileStream(path, FileMode.Create);
			cache.Write(png, 0, png.Length);
			cache.Close();
		}
		
		// Runs on failure too, so a failed download is only retried the next time the catalog is
		// fed.
		Destroy(gameObject);
	}
	
	void Start () {
		StartCoroutine(RetrievePicture());
	}
}
