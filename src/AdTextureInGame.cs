/*
 * Downloads an in-game ad in two stages and exposes it as a texture. LoadAd starts an XML request,
 * and Update polls it every requestCheckPeriod seconds. ParseXmlResponse reads the Ad element's
 * fields and starts the picture request, then LoadTextureFromResponse fills adTexture, sets READY
 * and raises OnLoadSuccess. A failure or the shared timeout goes through LoadFailed, which clears
 * both requests and resets everything to INACTIVE before raising OnLoadFail. While the state is
 * DISPLAY, Update moves it to DONE once displayDuration is exceeded.
 */
using UnityEngine;
using System.Xml;

public class AdTextureInGame : MonoBehaviour_CustomBase
{
	
	
	
	// VARS
	
	// States
	public enum AdState
	{
		INACTIVE,
		LOADING_XML,
		LOADING_PICTURE,
		READY,
		DISPLAY,
		DONE
	}
	
	
	// Control
	public int adWidth = 128;
	public int adHeight = 128;
	/// <summary>
	/// With 0.1, isDone is tested at most ten times per second, whatever the frame rate.
	/// </summary>
	protected float requestCheckPeriod = 0.1f; // Time between http request isDone test
	/// <summary>
	/// Starting far in the past makes the first poll after a new request happen on the very next
	/// Update.
	/// </summary>
	protected float nextTimeRequestCheck = -100f; // Next time to test Http requests isDone
	protected float loadingTimeForTimeOut = -100f; // Res=set when new ad request but changed when finished loading or timing out to retry de prevent infinite loading
	/// <summary>
	/// One budget covers both stages: the deadline is set once in LoadAd and not renewed when the
	/// picture request starts. With 5, the XML and the picture together must arrive within 5
	/// seconds.
	/// </summary>
	protected float loadingTimeOut = 5f; // 5 secs by default // Never tested with another value
	
	// Request urls
	protected string pictureUrl = string.Empty;
	protected string clickUrl = string.Empty;
	
	// Ui
	protected string adText = string.Empty;
	protected string adTarget = string.Empty;
	protected string adError = string.Empty;
	
	// System
	protected WWW xmlRequest = null, pictureRequest = null;
	protected Texture2D adTexture = null;
	
	
	// Display timing
	protected float displayStartTime = -100f;
	/// <summary>
	/// Not touched by ResetData, so an ad whose XML lacks a valid DispTime keeps the previous ad's
	/// duration.
	/// </summary>
	protected float _displayDuration = 5f; // To avoid wrong xml value. Normal to be tested in time shorter than lifetime
	protected AdState _adState = AdState.INACTIVE;
	
	
	// Events
	public event System.Action<AdTextureInGame> OnLoadSuccess;
	public event System.Action<AdTextureInGame> OnLoadFail;
	public event System.Action<AdTextureInGame> OnDisplayDone;
	public event System.Action<AdTextureInGame> OnClicked;
	
	
	
	
	
	
	// Start Loading and Load
	public void StartLoadingAd()
	{
		// Without an AdManager nothing happens, and no OnLoadFail is raised either.
		if (AdManager.manager != null)
		{
			LoadAd(AdManager.manager.GetInGameAdSpecificServerRequest(adWidth, adHeight));
		}
	}
	
	public void LoadAd(string url)
	{
		// The deadline is absolute; for example, Time.time 12 with a 5 second timeout gives 17.
		this.loadingTimeForTimeOut = Time.time + this.loadingTimeOut;
		
		this.xmlRequest = null;
		this.pictureRequest = null;
		
		// This replaces adTexture with a fresh placeholder and sets INACTIVE, so GetAdTexture
		// stops returning the previous ad's picture.
		this.ResetData();
		
		AdManager.DebugLog("Ad request url (" + url.Length + ") : " + url, this, AdManager.DebugType.LOG);
		
		this.xmlRequest = new WWW(url);
		
		if (this.xmlRequest == null) // Max reached
		{
			AdManager.DebugLog("... xmlRequest WWW NULL ...", this, AdManager.DebugType.LOG);
			LoadFailed();
		}
		else
		{
			AdManager.DebugLog("... xmlRequest WWW NOT NULL ...", this, AdManager.DebugType.LOG);
			this.adState = AdState.LOADING_XML;
		}
	}
	
	/// <summary>
	/// Requests are cleared before OnLoadFail is raised, so a handler that calls LoadAd again keeps
	/// its new requests instead of having them wiped afterwards.
	/// </summary>
	protected void LoadFailed()
	{
		StopLoading();
		
		if (this.OnLoadFail != null)
			this.OnLoadFail(this);
	}
	
	/// <summary>
	/// With both requests null, Update_CheckRequests stops polling and no timeout can fire.
	/// </summary>
	public void StopLoading()
	{
		this.xmlRequest = null;
		this.pictureRequest = null;

		this.ResetData();
	}
	
	
	
	
	/// <summary>
	/// Takes effect at the next LoadAd, because that is where the deadline is computed.
	/// </summary>
	public void SetTimeOut(float newTimeOut)
	{
		this.loadingTimeOut = newTimeOut;
	}
	
	// Update
	protected void Update_CheckRequests()
	{
		// Request available and time to test
		if (this.xmlRequest != null || this.pictureRequest != null)
		{
			// TIMED OUT ?
			if (this.loadingTimeForTimeOut < Time.time)
			{
				// The timeout is checked before completion, so a passed deadline fails the load
				// even if a request has just finished.
				AdManager.DebugLog("Ad request timed out ERROR (" + 
								   "xmlRequest : " + (this.xmlRequest != null ? this.xmlRequest.url : "null") + " ; " +
								   "pictureRequest : " + (this.pictureRequest != null ? this.pictureRequest.url : "null") + " ; " +
									"loadingTimeForTimeOut : " + this.loadingTimeForTimeOut + " ; " +
									"Time.time : " + Time.time +
									" )", this, AdManager.DebugType.LOG);
				LoadFailed();
			}
			// Time to test
			else if (this.nextTimeRequestCheck < Time.time)
			{
				// TEST == Increase test time
				this.nextTimeRequestCheck = Time.time + this.requestCheckPeriod;

				// TEST Ad request
				if (this.xmlRequest != null && this.xmlRequest.isDone == true)
				{
					// On success this nulls xmlRequest and starts pictureRequest, so later checks
					// poll only the picture. On failure both are null and polling ends.
					ParseXmlResponse();
				}
			
			
				// TEST Pictrure request
				if (this.pictureRequest != null && this.pictureRequest.isDone == true)
				{
					LoadTextureFromResponse();
				}
			}
		}
	}
	
	protected void ParseXmlResponse()
	{
		AdManager.DebugLog("... xmlRequest WWW returned..." +
						   ((this.xmlRequest != null && string.IsNullOrEmpty(this.xmlRequest.error) == true && string.IsNullOrEmpty(this.xmlRequest.text) == false) ?
						   this.xmlRequest.text : "Chaine nulle ou vide"),
						   this, AdManager.DebugType.LOG);


		// Check response for XML missing or errors
		if (this.xmlRequest != null && this.xmlRequest.isDone == true && string.IsNullOrEmpty(this.xmlRequest.error) == true && this.xmlRequest.text.Contains("<Ad>"))
		{
			AdManager.DebugLog("Ad request NO ERROR: " + this.xmlRequest.text, this, AdManager.DebugType.LOG);
			
			XmlDocument xmlDoc = new XmlDocument();
			// A reply that is not well-formed counts as no document.
			try { xmlDoc.LoadXml(this.xmlRequest.text); } catch (XmlException) { xmlDoc = null; }
			if (xmlDoc != null)
			{
				// Server response XML contains Ad
				XmlNode node_Ad = xmlDoc.LastChild;
				// LastChild is used, so the Ad element must be the document's last top-level node,
				// or the load fails.
				if (node_Ad.Name == "Ad")
				{
					for (int i = 0; i < node_Ad.ChildNodes.Count; i++)
					{
						XmlNode subNode = node_Ad.ChildNodes[i];
						if (subNode != null)
						{
							// InnerText has already decoded entities, so this catches doubly
							// escaped text; for example, a&amp;amp;b in the XML becomes a&amp;b,
							// then a&b.
							string nodeValue = subNode.InnerText.Replace("&amp;", "&");
							switch (subNode.Name)
							{
							case "DispTime" :
								{
									float displayDurationValue = 0;
									// A negative value is clamped to 0, while unparsable text
									// leaves displayDuration unchanged.
									if (float.TryParse(nodeValue, out displayDurationValue) == true)
										this.displayDuration = displayDurationValue < 0 ? 0f : displayDurationValue;
								}
								break;
							// NxtAdTime and MaxScale are recognized but ignored, which keeps them
							// out of the unknown-node log.
							case "NxtAdTime" :
								break;
							case "Text" :
								this.adText = nodeValue;
								break;
							case "CreaURL" :
								{
									// The test is case-insensitive and matches anywhere in the
									// URL, for example a .Png inside a query string. A URL without
									// these extensions leaves pictureUrl empty, which fails below.
									string nodeValueUpperCase = nodeValue.ToUpper(); // For picture extention test
									if ( nodeValueUpperCase.Contains(".PNG")  == true ||
										nodeValueUpperCase.Contains(".JPG")  == true ||
										nodeValueUpperCase.Contains(".JPEG") == true)
										this.pictureUrl = nodeValue;
								}
								break;
							case "MaxScale" :
								break;
							case "ClickURL" :
								this.clickUrl = nodeValue;
								break;
							case "Target" :
								this.adTarget = nodeValue;
								break;
							case "Error" :
								this.adError = nodeValue;
								break;
							default :
								AdManager.DebugLog("Unknown node in XML : name => " + subNode.Name + " ; value : " + nodeValue, this, AdManager.DebugType.LOG);
								break;
							}
						}
					}
					
					
					// Check for ad request Error value
					if (string.IsNullOrEmpty(this.adError) == false) // needed ?
					{
						// A non-empty Error node fails the load even when a picture URL was given,
						// because it is checked first.
						AdManager.DebugLog("Ad XML contains ERROR: " + this.adError, this, AdManager.DebugType.LOG);
						if (string.IsNullOrEmpty(this.xmlRequest.text) == false)
							AdManager.DebugLog("Ad request ERROR : XML contains error " + this.xmlRequest.text, this, AdManager.DebugType.LOG);
						
						LoadFailed();
					}
					// Check Picture url missing
					else if (string.IsNullOrEmpty(this.pictureUrl) == true)
					{
						// Reached both when CreaURL is absent and when its extension test rejected
						// it.
						AdManager.DebugLog("Ad XML does not contains pictureUrl ERROR", this, AdManager.DebugType.LOG);
						if (string.IsNullOrEmpty(this.xmlRequest.text) == false)
							AdManager.DebugLog("Ad request ERROR : XML contains error " + this.xmlRequest.text, this, AdManager.DebugType.LOG);
						
						LoadFailed();
					}
					// No Error
					else
					{
						// Clean and available XML for next tests
						this.xmlRequest = null;
					
						// xmlRequest was nulled just above, so the next poll does not parse the
						// same reply again.
						AdManager.DebugLog("pictureUrl : " + this.pictureUrl, this, AdManager.DebugType.LOG);
						this.pictureRequest = new WWW(this.pictureUrl);
					
						if (this.pictureRequest == null)
						{
							AdManager.DebugLog("... pictureRequest WWW NULL ...", this, AdManager.DebugType.LOG);
							LoadFailed();
						}
						else
						{
							AdManager.DebugLog("... pictureRequest WWW NOT NULL ...", this, AdManager.DebugType.LOG);
							this.adState = AdState.LOADING_PICTURE;
						}
					}
				}
				// Error : no Ad node found
				else
				{
					if (string.IsNullOrEmpty(this.xmlRequest.text) == false)
						AdManager.DebugLog("Ad request ERROR : no Ad node found in " + this.xmlRequest.text, this, AdManager.DebugType.LOG);
					
					LoadFailed();
				}
			}
			// Error : no xmlDoc
			else
			{
				if (string.IsNullOrEmpty(this.xmlRequest.text) == false)
					AdManager.DebugLog("Ad request ERROR xmlDoc == null : text = " + this.xmlRequest.text, this, AdManager.DebugType.LOG);
				LoadFailed();
			}
		}
		// Check for request error or empty returned text
		else
		{
			if (this.xmlRequest != null && this.xmlRequest.isDone == true)
				AdManager.DebugLog("Ad request ERROR: error = " + this.xmlRequest.error, this, AdManager.DebugType.LOG);
			LoadFailed();
		}
		
	}
	
	protected void LoadTextureFromResponse()
	{
		// Each side must exceed 8 pixels: 9x9 passes, 8x100 fails.
		if (this.pictureRequest != null && this.pictureRequest.isDone == true && string.IsNullOrEmpty(this.pictureRequest.error) == true && this.pictureRequest.texture != null && this.pictureRequest.texture.width > 8 && this.pictureRequest.texture.height > 8) // Picture size should be server checked not here ?
		{
			AdManager.DebugLog("Ad Pix NO ERROR: " + "width = " + this.pictureRequest.texture.width + "" + " height = " + this.pictureRequest.texture.height, this, AdManager.DebugType.LOG);
			// Unity's LoadImageIntoTexture replaces the 2x2 placeholder created by ResetData with
			// the downloaded image at its own size.
			this.pictureRequest.LoadImageIntoTexture(this.adTexture);
			AdProviderDALTELIX.SavePictureInCache(this.pictureRequest.url, this.adTexture);
			AdProviderDALTELIX.StorePixSavingDate(this.pictureRequest.url);
			
			AdManager.DebugLog("adTexture : " + this.adTexture.ToString() +
								"\npictureRequest.url : " + this.pictureRequest.url +
								"\nadTexture.name : " + this.adTexture.name +
								"\nadTexture.width : " + this.adTexture.width +
								"\nadTexture.height : " + this.adTexture.height +
								"\nadTexture.texelSize : " + this.adTexture.texelSize,
								this, AdManager.DebugType.LOG);
			// Apply uploads the new pixels to the GPU so the texture can be drawn.
			this.adTexture.Apply();

			// With both requests now null, polling stops before READY is announced.
			this.pictureRequest = null;
			
			this.adState = AdState.READY;
			if (this.OnLoadSuccess != null)
				this.OnLoadSuccess(this);
		}
		// Check for request error or empty returned text
		else
		{
			if (this.pictureRequest != null && this.pictureRequest.isDone == true)
				AdManager.DebugLog("Ad picture request ERROR : error = " + this.pictureRequest.error, this, AdManager.DebugType.LOG);
			LoadFailed();
		}
	}
	
	protected void ResetData()
	{
		this.pictureUrl = string.Empty;
		this.clickUrl = string.Empty;
		// Each reset allocates a new placeholder and drops the reference to the old texture, just
		// before UnloadUnusedAssets runs.
		this.adTexture = new Texture2D(2, 2, TextureFormat.RGB24, false);
		this.adText = string.Empty;
		this.adTarget = string.Empty;
		this.adError = string.Empty;
		
		this.adState = AdState.INACTIVE;
		Resources.UnloadUnusedAssets();
	}
	
	
	
	
	
	
	
	
	
	// Accesors
	public AdState adState
	{
		get { return this._adState; }
		protected set { this._adState = value; }
	}
	
	public Texture2D GetAdTexture()
	{
		// While loading, this returns null even though adTexture holds a placeholder.
		if(this.adState == AdState.READY
		|| this.adState == AdState.DISPLAY
		|| this.adState == AdState.DONE)
			return this.adTexture;
		
		return null;
	}
	
	public float displayDuration
	{
		get { return this._displayDuration; }
		protected set { this._displayDuration = value < 0 ? 0 : value; }
	}
	
	public float lifeTime
	{
		// Outside DISPLAY this is 0, so Update's done check can fire only in DISPLAY. For example,
		// a start at 10 and a current time of 16 give 6, which exceeds 5 and ends the display.
		get { return this.adState == AdState.DISPLAY ? Time.time - this.displayStartTime : 0; }
	}
	
	
	
	
	// Debug
	public string GetDebugString()
	{
		// The 00.00 format pads and rounds, so 3.456 prints as 03.46.
		return gameObject.name +
			   " : lifetime : " + this.lifeTime.ToString("00.00") + 
			   " ; state : " + adState.ToString();
	}
	
	
	
	
	public void Clicked()
	{
		// OnClicked is raised first, even when there is no click URL to open.
		if (this.OnClicked != null)
			this.OnClicked(this);
		
		if (string.IsNullOrEmpty(this.clickUrl) == false)
		{
			Application.OpenURL(this.clickUrl);
		}
	}
	
	protected void Update()
	{
		// Requests are polled every frame, before the display timing check.
		this.Update_CheckRequests();
		
		// Display done
		if (this.lifeTime > this.displayDuration && this.adState == AdState.DISPLAY)
		{
			this.adState = AdState.DONE;
			
			if (this.OnDisplayDone != null)
				this.OnDisplayDone(this);
		}
	}
}
