/*
 * Downloads the catalog on start and passes it upward to FeedCatalog, or to BuildCatalog when the
 * download fails or lacks the GARLEZO tag, then destroys its object.
 */
using UnityEngine;
using System.Collections;

public class RetrieveCatalog : MonoBehaviour
{
	public TextAsset xmlDebug;							//catalog.xml file for debug

	[HideInInspector]
	public string url;									//where to fetch the catalog	
	
	void Awake () {
		DontDestroyOnLoad (this.gameObject);	
	}
	
	IEnumerator FetchCatalog()
	{
		if(CatalogManager.manager.debugMode)
		{
			// Debug mode sends the bundled text without any network request.
			SendMessageUpwards("FeedCatalog", xmlDebug.text, SendMessageOptions.DontRequireReceiver);
		} else
		{
		    WWW wwwMain = new WWW(url);
		    yield return wwwMain;
			
			//load catalog
		    if (string.IsNullOrEmpty(wwwMain.error) && wwwMain.text.Contains("<GARLEZO>"))
		    {
				SendMessageUpwards("FeedCatalog", wwwMain.text, SendMessageOptions.DontRequireReceiver);
			} else
		    {
				SendMessageUpwards("BuildCatalog", SendMessageOptions.DontRequireReceiver);
			}
		}
			
		Destroy(gameObject);
	}
	
	void Start () {
		StartCoroutine(FetchCatalog());
	}
}
