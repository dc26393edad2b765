using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton that fetches the catalog, caches it in PlayerPrefs as four pipe-separated lists and
/// keeps pictures as PNG files under persistentDataPath.
/// </summary>
public class CatalogManager : MonoBehaviour
{
	public static CatalogManager manager;

	public GameObject	goRetrieveCatalog;						//get xml of catalog on the net
	public GameObject	goFetchPicture;							//get pictures of catalog on net to file
	public GameObject	catalogPopup;							//catalog popup
	
	public string		urlCatalog;								//url of catalog, some parameters will be added
	public string		formatStringParametersCatalog;			//parameters of catalog request
	
	public bool 		debugMode;								//fetch from assets instead of the internet

	[HideInInspector]
	public bool			catalogRequestOver;						//tell if retrieving a catalog xml is finished
	
	/// <summary>
	/// Entries are addressed by index from coroutines, so replacing this list while pictures load
	/// leaves those loads writing into the new list by index.
	/// </summary>
	public List<CatalogItem> catalog = new List<CatalogItem>();	//store the catalog items
	
	public class CatalogItem
	{										//one catalog item
		public Texture2D 	texture;		//render of catalog item
		public string		name;			//title
		public	string		urlMarket;		//url to the app market
		public	string		description;	//text description
		public string		urlPix;			//picture for app
	}	
	
	//--------------------------------------------------------------------GET-SET----------------------------------------------------
	
	/**
	 * Get folder for storing textures on the device
	 */
	public string appDocumentsFolder
	{
		get
		{
			string folder = Application.persistentDataPath;
			
			Debug.Log("Application.persistentDataPath: "+folder);
			return folder;
		}
	}
	public bool canDisplayCatalog
	{
		get
		{
			Debug.Log("catalogRequestOver: "+catalogRequestOver+"   catalog: "+(catalog != null));
			// False until BuildCatalog has run at least once, even if the list already holds
			// items.
			return (catalogRequestOver && (catalog != null) && catalog.Count > 0) ? true : false;
		}
	}

	public string stringParametersCatalog
	{
		get
		{
			//to detect clicks on catalog picture. And to sort catalog respectively to current country
			return string.Format(formatStringParametersCatalog,
								 AppSettings.manager.plateformName,
								 AppSettings.manager.appName,
								 AppSettings.manager.appVersion,
			
								 AppSettings.manager.plateformName,
								 AppSettings.manager.appName,
								 AppSettings.manager.appVersion,
		
								 LANG.manager.lang
								);
		}
	}
		
	//--------------------------------------------------------------------INIT-END-CLEAN----------------------------------------------------
	
	void Awake ()
	{
		// A second instance destroys its own object, but DontDestroyOnLoad is still called on it
		// below.
		if(!manager)
		{
			manager = this;
		} else {
			Destroy(this.gameObject);
		}
		DontDestroyOnLoad(this.gameObject);	
	}

	// Use this for initialization
	void Start ()
	{
		catalogRequestOver = false;
		// The retriever is parented here so its SendMessageUpwards reaches FeedCatalog and
		// BuildCatalog on this object.
		GameObject go = (GameObject)Instantiate(goRetrieveCatalog);
		RetrieveCatalog retrieveCatalog = go.GetComponent(typeof(RetrieveCatalog)) as RetrieveCatalog;
		retrieveCatalog.transform.parent = this.transform;
		// The url must be set before the retriever's Start runs next frame, since the fetch reads
		// it then.
		retrieveCatalog.url = urlCatalog + stringParametersCatalog;
	}

	//--------------------------------------------------------------------FUNCTIONS----------------------------------------------------

	/**
	 * Opens the catalog pop
	 */
	public void OpenCatalogPopup ()
	{
		// Nothing opens until a catalog with at least one item has been built.
		if(!canDisplayCatalog) return;
		// Pictures are loaded asynchronously, so the popup may first draw text-only buttons and
		// switch to images as they arrive.
		LoadTexturesFromFiles();

		GameObject go = (GameObject)Instantiate(catalogPopup);
		DontDestroyOnLoad(go);
		go.transform.position = new Vector3(0,0,1000);

		CatalogPopup popUpCatalog = go.GetComponent(typeof(CatalogPopup)) as CatalogPopup;
		if(!GarlezoManager.manager.activateGarlezo) popUpCatalog.urlGarlezo = string.Empty;
		else popUpCatalog.urlGarlezo = GarlezoManager.manager.urlGarlezoFromLogo;
	}

	/**
	 * Load a specific picture from file
	 */
	IEnumerator LoadTextureFromFile(string url, int indexInCatalog)
	{
	    WWW wwwMain = new WWW(url);
	    yield return wwwMain;
		
		//load catalog
	    if (string.IsNullOrEmpty(wwwMain.error))
	    {
			// A failed load leaves texture null, and the popup then falls back to the text button.
			Texture2D loaded = wwwMain.texture;
			catalog[indexInCatalog].texture = new Texture2D(loaded.width, loaded.height);
			Destroy(loaded);
	    	wwwMain.LoadImageIntoTexture(catalog[indexInCatalog].texture);
		}
	}
	
	/**
	 * Load all textures from file
	 */
	void LoadTexturesFromFiles ()
	{
		string appDocumentsFolder = this.appDocumentsFolder;
		
		foreach(CatalogItem cat in catalog)
		{
			if(cat.texture != null) continue;
			
			string[] urlSplit = cat.urlPix.Split('/'); //separate path from filename in url
			// The cache name is the last url segment up to its first dot, so "a/b/game.icon.jpg"
			// maps to "game.png"; a segment with no dot is taken whole.
			string fileName = urlSplit[urlSplit.Length-1].Split('.')[0];
			StartCoroutine(LoadTextureFromFile("file://"+appDocumentsFolder+"/"+fileName+".png", catalog.IndexOf(cat)));
		}
			
	}
	
	/**
	 * Load all textures from web
	 */
	void LoadTexturesFromWeb ()
	{
		for(int i=0; i<catalog.Count; i++)
		{
			if(catalog[i].texture != null) continue;
			
			StartCoroutine(LoadTextureFromFile(catalog[i].urlPix, i));
		}
			
	}
	
	/**
	 * Generate a catalog from player prefs
	 */
	public void BuildCatalog ()
	{
		Debug.Log("BuildCatalog ");
		if(!PlayerPrefs.HasKey("CATALOG_NAMES") || !PlayerPrefs.HasKey("CATALOG_URLSPIX") || !PlayerPrefs.HasKey("CATALOG_URLSMARKET") || !PlayerPrefs.HasKey("CATALOG_DESCRIPTIONS"))
			return;
			
		string[] urls = PlayerPrefs.GetString("CATALOG_URLSPIX").Split('|');
		string[] urlsMarket = PlayerPrefs.GetString("CATALOG_URLSMARKET").Split('|');
		string[] names = PlayerPrefs.GetString("CATALOG_NAMES").Split('|');
		string[] descriptions = PlayerPrefs.GetString("CATALOG_DESCRIPTIONS").Split('|');
		
		// The four lists must have as many entries each.
		if(urls.Length != names.Length || urlsMarket.Length != names.Length || descriptions.Length != names.Length)
		{
			Debug.Log("BuildCatalog WRONG COUNT");
			Debug.Log(PlayerPrefs.GetString("CATALOG_URLSPIX"));
			Debug.Log(PlayerPrefs.GetString("CATALOG_URLSMARKET"));
			Debug.Log(PlayerPrefs.GetString("CATALOG_NAMES"));
			Debug.Log(PlayerPrefs.GetString("CATALOG_DESCRIPTIONS"));
			return;
		}
		
		catalog = new List<CatalogItem>();
		// Split never returns an empty array, so an empty stored string still yields one item with
		// empty fields.
		if( urls.Length > 0 ){
			for(int i=0; i<names.Length; i++)
			{
				CatalogItem item = new CatalogItem();
				item.name = names[i];
				item.urlMarket = urlsMarket[i];
				item.description = descriptions[i];
				item.urlPix = urls[i];
				catalog.Add(item);
			}
		}
		
		
		// Set even when the cached lists are present but hold no real entries.
		catalogRequestOver = true;
		
		LoadTexturesFromFiles();
	}
	
	/**
	 * Get pictures of catalog on the net
	 */
	void FetchPicturesIfNotPresent ()
	{
		// Reads the lists just written by FeedCatalog, so this must run after the PlayerPrefs
		// writes.
		string[] urls = PlayerPrefs.GetString("CATALOG_URLSPIX").Split('|');
		string appDocumentsFolder = this.appDocumentsFolder;
		
		for(int i=0; i<urls.Length; i++)
		{
			string[] urlSplit = urls[i].Split('/');
			string fileName = urlSplit[urlSplit.Length-1].Split('.')[0];
			
			string localImagePath = appDocumentsFolder+"/"+fileName+".png";
			// A file already on disk is never refreshed, even if the picture behind the same file
			// name changed.
			if(!System.IO.File.Exists(localImagePath))
			{
				GameObject go = (GameObject)Instantiate(goFetchPicture);
				FetchPicture fetchPicture = go.GetComponent(typeof(FetchPicture)) as FetchPicture;
				fetchPicture.url = urls[i];
			}
		}
	}
	
	/**
	 * Feed the catalog from xml and resources
	 */
	void FeedCatalog (string xml)
	{
		// Bodies without the root marker are ignored, leaving the previous cache and catalog
		// untouched.
		if(!xml.Contains("<GARLEZO>")) return;
		
		TinyXmlParser.XmlDocument xDoc = new TinyXmlParser.XmlDocument();
		xDoc.LoadXml(xml);
		
		string names = string.Empty;
		string urlPix = string.Empty;
		string urlMarket = string.Empty;
		string descriptions = string.Empty;
		
		// Only the first top-level node's children are read; an attribute missing from a child
		// throws KeyNotFoundException.
		foreach (TinyXmlParser.XmlNode childItem in xDoc.FirstChild.ChildNodes)
		{
			// A value containing '|' would split into extra fields and shift every later item in
			// that list.
			if(names.Length == 0)
				names += childItem.Attributes["FriendlyName"];
			else
				names += "|"+childItem.Attributes["FriendlyName"];
				
			if(urlPix.Length == 0)
				urlPix += childItem.Attributes["UrlPicture"];
			else
				urlPix += "|"+childItem.Attributes["UrlPicture"];
				
			if(urlMarket.Length == 0)
				urlMarket += childItem.Attributes["UrlMarket"];
			else
				urlMarket += "|"+childItem.Attributes["UrlMarket"];
				
			if(descriptions.Length == 0)
				descriptions += childItem.Attributes["Description"];
			else
				descriptions += "|"+childItem.Attributes["Description"];
		}
		
		PlayerPrefs.SetString("CATALOG_NAMES", names);
		PlayerPrefs.SetString("CATALOG_URLSPIX", urlPix);
		PlayerPrefs.SetString("CATALOG_URLSMARKET", urlMarket);
		PlayerPrefs.SetString("CATALOG_DESCRIPTIONS", descriptions);
		
		FetchPicturesIfNotPresent();
		
		// BuildCatalog runs right after the downloads start, so freshly fetched pictures are
		// usually not on disk yet and those items show text until the popup reloads them.
		BuildCatalog();
	}



}
