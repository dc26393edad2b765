/*
 * Routes banner and interstitial requests through an ordered list of ad providers and reports the
 * outcome through events. A request records who asked and which kind it is, then restarts the walk
 * at the first entry unless ads have been bought off. In that case the fail event fires at once.
 * Providers report back through the public answer methods. A failure moves the walk on only when
 * it matches the provider and kind currently awaited. The request state (index, current type,
 * kind, waiting flag) is shared by all callers, so a new request replaces one still in progress.
 * The class also builds the query strings for the click-tracking and in-game ad servers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Single ad broker. Ads ask it for a banner or an interstitial; it asks the providers of
/// adProviderCascade in order, moving to the next one when a provider fails, and raises its events
/// with the providers' answers. Kept between scenes.
/// </summary>
public class AdManager : MonoBehaviour_CustomBase {

	// ------------------------------------------------------------
	// Types
	// ------------------------------------------------------------
	public enum AdProviderType {ADMOB, INMOBI, LANDINGFACTORY, SAMSUNGADHUB}
	public enum BannerAdPositionLayout {Top_Left, Top_Centered, Top_Right, Middle_Left, Middle_Centered, Middle_Right, Bottom_Left, Bottom_Centered, Bottom_Right}
	public enum BannerAdType {Universal_SmartBanner, Universal_Banner_320x50, Tablets_IAB_MRect_300x250, Tablets_IAB_Banner_468x60, Tablets_IAB_LeaderBoard_728x90, Tablets_IAB_SkyScraper_160x600}
	public enum DebugType {LOG, WARNING, ERROR}

	// Kept across starts once ads have been bought off
	protected const string NO_MORE_PUBS_KEY = "NO_MORE_PUBS";

	// Singleton
	public static AdManager manager;
	/// <summary>
	/// Static, so it holds across instances. Awake loads it from PlayerPrefs and NoMorePubs sets
	/// it.
	/// </summary>
	public static bool noMorePubs = false;

	// === fields saved in prefabs ===
	public bool debug = false;
	/// <summary>
	/// The order of this list is the order in which providers are tried. A type listed twice is
	/// tried twice. An empty list makes every request fail at once.
	/// </summary>
	public List<AdProviderType> adProviderCascade = new List<AdProviderType>();
	public string urlAdClickTrackRequest = string.Empty;
	public string urlInGameAdRequest = string.Empty;
	public string applicationNameOnServer = string.Empty;
	public string applicationVersionOnServer = "1.0";

	// === fields ===
	public AdProviderType currentProviderType;
	/// <summary>
	/// This is only read for log text and for the hide call in NoMorePubs.
	/// </summary>
	public Ad lastAdRequestFrom;
	protected int currentProviderIndex;
	protected bool interstitialRequest;
	/// <summary>
	/// Set just before a provider is asked. It is cleared by a success from the current type or by
	/// a matching failure.
	/// </summary>
	protected bool waitingProviderAnswer;
	/// <summary>
	/// Ensures Init runs once per provider object over this manager's lifetime.
	/// </summary>
	protected List<IAdProvider> initializedProviders = new List<IAdProvider>();

	// === events ===
	public event System.Action OnAdDisplaySuccess;
	public event System.Action OnAdDisplayFail;
	public event System.Action OnAdDisplayDone;
	public event System.Action OnAdClicked;


	// ------------------------------------------------------------
	// Util
	// ------------------------------------------------------------
	public static void DebugLog(string debugString, Object context, DebugType debugType) {
		// Nothing is logged unless a manager exists with debug on. The time is formatted "00.00",
		// so 3.14159 prints as "03.14".
		if (manager != null && manager.debug) {
			string completeDebugString;
			if (context != null)
				completeDebugString = context.name + " " + Time.time.ToString("00.00") + ": " + debugString;
			else
				completeDebugString = "AdManager Static " + Time.time.ToString("00.00") + " : " + debugString;

			switch (debugType) {
			case DebugType.WARNING :
				Debug.LogWarning(completeDebugString);
				break;
			case DebugType.ERROR :
				Debug.LogError(completeDebugString);
				break;
			default :
				Debug.Log(completeDebugString);
				break;
			}
		}
	}


	// === custom Mono methods ===
	protected void Awake() {
		// The first instance wins. A later one removes only its own component, and the return
		// skips DontDestroyOnLoad and the PlayerPrefs read.
		if (manager == null) {
			manager = this;
		} else {
			Debug.LogError("More than one AdManager, destroying this one.");
			Destroy(this);
			return;
		}

		// Shared between scenes
		DontDestroyOnLoad(this.gameObject);

		// The flag is stored as int 1. A missing key defaults to 0, which reads as false.
		noMorePubs = PlayerPrefs.GetInt(NO_MORE_PUBS_KEY, 0) == 1;
		DebugLog("Awake, noMorePubs = " + noMorePubs, this, DebugType.LOG);
	}

	protected void OnDestroy() {
		// Only the live singleton clears the static field, so destroying a duplicate leaves it in
		// place.
		if (manager == this) {
			manager = null;
		}
	}


	// ------------------------------------------------------------
	// Requests from the Ads
	// ------------------------------------------------------------
	public void DisplayBannerAd(Ad ad) {
		this.lastAdRequestFrom = ad;
		this.interstitialRequest = false;
		this.StartCascade();
	}

	public void HideBannerAd(Ad ad) {
		DebugLog("HideBannerAd " + (ad != null ? ad.name : "null") + " with " + this.currentProviderType, this, DebugType.LOG);
		// Hides through the provider of the type asked last, which is not necessarily the one that
		// displayed. The ad argument only appears in the log.
		IAdProvider provider = this.GetProvider(this.currentProviderType);
		if (provider != null) {
			provider.HideBannerAd();
		}
	}

	public void DisplayInterstitialAd(AdIntersticiel ad) {
		this.lastAdRequestFrom = ad;
		this.interstitialRequest = true;
		this.StartCascade();
	}

	/// <summary>
	/// After a purchase: no more ads, now and at the next starts.
	/// </summary>
	public void NoMorePubs() {
		DebugLog("NoMorePubs", this, DebugType.LOG);
		noMorePubs = true;
		PlayerPrefs.SetInt(NO_MORE_PUBS_KEY, 1);
		this.HideBannerAd(this.lastAdRequestFrom);
	}


	// ------------------------------------------------------------
	// Provider cascade
	// ------------------------------------------------------------
	protected void StartCascade() {
		DebugLog((this.interstitialRequest ? "DisplayInterstitialAd " : "DisplayBannerAd ") + this.lastAdRequestFrom.name, this, DebugType.LOG);
		if (noMorePubs) {
			// No ad is shown, but the request still ends, so that the Ads waiting for it go on
			DebugLog("noMorePubs : no ad requested", this, DebugType.LOG);
			if (this.OnAdDisplayFail != null) {
				this.OnAdDisplayFail();
			}
			return;
		}
		this.currentProviderIndex = 0;
		this.RequestCurrentProvider();
	}

	protected void RequestCurrentProvider() {
		// The walk has reached the end of the list, or the list is empty, so the request fails.
		if (this.currentProviderIndex >= this.adProviderCascade.Count) {
			DebugLog("No provider left in the cascade : ad display failed", this, DebugType.LOG);
			if (this.OnAdDisplayFail != null) {
				this.OnAdDisplayFail();
			}
			return;
		}

		this.currentProviderType = this.adProviderCascade[this.currentProviderIndex];
		IAdProvider provider = this.GetProvider(this.currentProviderType);
		// Types with no provider component are skipped by recursing to the next index. The depth
		// is bounded by the list length.
		if (provider == null) {
			DebugLog("No provider component for " + this.currentProviderType + ", next provider", this, DebugType.LOG);
			this.currentProviderIndex++;
			this.RequestCurrentProvider();
			return;
		}

		if (!this.initializedProviders.Contains(provider)) {
			this.initializedProviders.Add(provider);
			provider.Init();
		}

		DebugLog("Asking " + this.currentProviderType + (this.interstitialRequest ? " for an interstitial" : " for a banner"), this, DebugType.LOG);
		// The flag is set before the call. If a provider reports a failure from inside that call,
		// NextProvider already sees the request as awaited.
		this.waitingProviderAnswer = true;
		if (this.interstitialRequest) {
			provider.DisplayInterstitialAd();
		} else {
			provider.DisplayBannerAd();
		}
	}

	/// <summary>
	/// ADMOB is searched for in the scene on each call, and INMOBI comes from its static manager.
	/// LANDINGFACTORY and SAMSUNGADHUB always give null, so the cascade always skips them.
	/// </summary>
	protected IAdProvider GetProvider(AdProviderType providerType) {
		switch (providerType) {
		case AdProviderType.ADMOB :
			return FindObjectOfType(typeof(AdProviderAdmob)) as IAdProvider;
		case AdProviderType.INMOBI :
			return AdProviderInmobi.manager;
		}
		// No provider class for the other types
		return null;
	}

	protected void NextProvider(AdProviderType provider, bool interstitial) {
		// Stale failures are ignored. These include a banner failure while an interstitial is
		// awaited, a failure from a type other than the current one, and any failure after a
		// success has cleared the flag.
		if (!this.waitingProviderAnswer || provider != this.currentProviderType || interstitial != this.interstitialRequest) {
			DebugLog(provider + " failed, but it is not serving the current request", this, DebugType.LOG);
			return;
		}
		this.waitingProviderAnswer = false;
		this.currentProviderIndex++;
		this.RequestCurrentProvider();
	}


	// ------------------------------------------------------------
	// Answers from the providers
	// ------------------------------------------------------------
	public void AdDisplaySuccess(AdProviderType provider) {
		DebugLog(provider + " : ad display success", this, DebugType.LOG);
		// A success from any provider raises the event, but only the current type clears the
		// waiting flag.
		if (provider == this.currentProviderType) {
			this.waitingProviderAnswer = false;
		}
		if (this.OnAdDisplaySuccess != null) {
			this.OnAdDisplaySuccess();
		}
	}

	public void AdDisplayFail(AdProviderType provider) {
		DebugLog(provider + " : banner display fail", this, DebugType.LOG);
		this.NextProvider(provider, false);
	}

	public void AdIntersticielDisplayFail(AdProviderType provider) {
		DebugLog(provider + " : interstitial display fail", this, DebugType.LOG);
		this.NextProvider(provider, true);
	}

	/// <summary>
	/// Done and clicked answers raise their events without touching the cascade state.
	/// </summary>
	public void AdDisplayDone(AdProviderType provider) {
		DebugLog(provider + " : ad display done", this, DebugType.LOG);
		if (this.OnAdDisplayDone != null) {
			this.OnAdDisplayDone();
		}
	}

	public void AdClicked(AdProviderType provider) {
		DebugLog(provider + " : ad clicked", this, DebugType.LOG);
		if (this.OnAdClicked != null) {
			this.OnAdClicked();
		}
	}


	// ------------------------------------------------------------
	// Server requests
	// ------------------------------------------------------------
	protected string GetCommonServerRequestParameters() {
		// Platform
		string platformName = "ANDROID";

		// For example, the name "game", version "1.0" and an English system language give
		// "g=game&V=V1.0&pf=ANDROID&c=ANDROID_game_V1.0_AAAMMM&lg=EN".
		return "g=" + this.applicationNameOnServer + "&" +
			"V=V" + this.applicationVersionOnServer + "&" +
			"pf=" + platformName + "&" +
			"c=" + platformName + "_" + this.applicationNameOnServer + "_V" + this.applicationVersionOnServer + "_AAAMMM&" +
			"lg=" + Application.systemLanguage.ToString().Substring(0, 2).ToUpper();
	}

	public string GetAdClickTrackServerRequest() {
		// The enum name is appended, such as "prov=ADMOB".
		return this.urlAdClickTrackRequest + "?" +
			GetCommonServerRequestParameters() + "&" +
			"prov=" + this.currentProviderType;
	}

	public string GetInGameAdSpecificServerRequest(int width, int height) {
		// The width and height are appended as integers, such as "w=320&h=50".
		return this.urlInGameAdRequest + "?" +
			GetCommonServerRequestParameters() + "&" +
			"w=" + width + "&" +
			"h=" + height;
	}
}
