/// <summary>
/// Base of the ad providers that use a NeatPlug native plugin.
/// Derived class design pattern : this class does the IAdProvider work and turns the plugin's events
/// into IAdProvider answers; the derived class only calls its plugin through the _Derived methods.
/// </summary>

using UnityEngine;

/// <summary>
/// A derived class implements the plugin calls below and links its plugin's events to the protected
/// handlers further down. Those handlers turn each event into an IAdProvider callback such as
/// OnBannerAd_Success or OnIntersticialAd_Done.
/// </summary>
public abstract class AdProviderNeatPlug : IAdProvider {

	/// <summary>
	/// The provider's own banner sizes; GetBannerAdType maps AdManager.BannerAdType onto them.
	/// </summary>
	public enum BannerAdType {Universal_SmartBanner, Universal_Banner_320x50, Tablets_IAB_MRect_300x250, Tablets_IAB_Banner_468x60, Tablets_IAB_LeaderBoard_728x90, Tablets_IAB_SkyScraper_160x600}

	// === fields ===
	protected bool initialized;
	/// <summary>
	/// True only from OnReceiveAd until the next load or failure; together with loadedBannerAdType
	/// it lets DisplayBannerAd reuse a banner instead of loading it again.
	/// </summary>
	protected bool bannerLoaded;
	/// <summary>
	/// Set when a load starts, not when it succeeds, so while bannerLoaded is false it names the
	/// banner still being requested.
	/// </summary>
	protected BannerAdType loadedBannerAdType;

	// ------------------------------------------------------------
	// Plugin access, done by the derived class
	// ------------------------------------------------------------
	protected abstract bool IsBannerAdTypeAvailable(BannerAdType bannerAdType);
	protected abstract void LoadInterstitialAd_Derived(bool hide = false);
	protected abstract void ShowInterstitialAd_Derived();
	protected abstract void Init_Derived();
	protected abstract void SubscribeToPluginsEvents();
	protected abstract void UnsubscribeToPluginsEvents();
	protected abstract void LoadBannerAd_Derived(BannerAdType adType, AdManager.BannerAdPositionLayout layout, int offsetX = 0, int offsetY = 0, bool hide = false);
	protected abstract void ShowBannerAd_Derived();
	protected abstract void HideBannerAd_Derived();
	protected abstract bool RepositionBannerAd_Derived(AdManager.BannerAdPositionLayout layout, int offsetX = 0, int offsetY = 0);

	// ------------------------------------------------------------
	// IAdProvider
	// ------------------------------------------------------------
	public override void Init() {
		// The plugin is set up before its events are subscribed, and initialized is set last, so
		// OnDestroy unsubscribes only after a full Init.
		this.Init_Derived();
		this.SubscribeToPluginsEvents();
		this.initialized = true;
	}

	/// <summary>
	/// Clears initialized first, so a second call does nothing.
	/// </summary>
	protected virtual void OnDestroy() {
		if (this.initialized) {
			this.initialized = false;
			this.UnsubscribeToPluginsEvents();
		}
	}

	/// <summary>
	/// Returns before any answer: success or failure comes later through OnReceiveAdInterstitial or
	/// OnFailedToReceiveAdInterstitial.
	/// </summary>
	public override void DisplayInterstitialAd() {
		// Loaded hidden, then shown when received (OnReceiveAdInterstitial)
		this.LoadInterstitialAd_Derived(true);
	}

	public override void DisplayBannerAd() {
		// The placement is read from the Ad that made the request
		Ad ad = AdManager.manager.lastAdRequestFrom;
		// If lastAdRequestFrom is null, reading preferredBannerType here throws a
		// NullReferenceException.
		BannerAdType bannerAdType = this.GetBannerAdType(ad.preferredBannerType);
		// The int casts below truncate the offset to whole pixels, so 12.7 becomes 12 and -3.9
		// becomes -3.
		Vector2 offset = ad.GetPixelOffset();

		// Only a banner of the same type that has already been received is reused, and then
		// success is reported at once; every other case waits for OnReceiveAd or
		// OnFailedToReceiveAd.
		if (this.bannerLoaded && this.loadedBannerAdType == bannerAdType) {
			// The same banner is already loaded: move it and show it again
			this.RepositionBannerAd_Derived(ad.bannerAdPositionLayout, (int)offset.x, (int)offset.y);
			this.ShowBannerAd_Derived();
			this.OnBannerAd_Success();
		} else {
			this.bannerLoaded = false;
			this.loadedBannerAdType = bannerAdType;
			// hide is false, so the banner shows as soon as the plugin receives it.
			this.LoadBannerAd_Derived(bannerAdType, ad.bannerAdPositionLayout, (int)offset.x, (int)offset.y, false);
		}
	}

	public override void HideBannerAd() {
		this.HideBannerAd_Derived();
	}

	/// <summary>
	/// Example: Tablets_IAB_LeaderBoard_728x90 maps to the same name here, but if
	/// IsBannerAdTypeAvailable rejects it the result is Universal_SmartBanner. Any AdManager type
	/// without a case also becomes Universal_SmartBanner.
	/// </summary>
	protected BannerAdType GetBannerAdType(AdManager.BannerAdType preferredBannerType) {
		BannerAdType bannerAdType;
		switch (preferredBannerType) {
		case AdManager.BannerAdType.Universal_Banner_320x50 :
			bannerAdType = BannerAdType.Universal_Banner_320x50;
			break;
		case AdManager.BannerAdType.Tablets_IAB_MRect_300x250 :
			bannerAdType = BannerAdType.Tablets_IAB_MRect_300x250;
			break;
		case AdManager.BannerAdType.Tablets_IAB_Banner_468x60 :
			bannerAdType = BannerAdType.Tablets_IAB_Banner_468x60;
			break;
		case AdManager.BannerAdType.Tablets_IAB_LeaderBoard_728x90 :
			bannerAdType = BannerAdType.Tablets_IAB_LeaderBoard_728x90;
			break;
		case AdManager.BannerAdType.Tablets_IAB_SkyScraper_160x600 :
			bannerAdType = BannerAdType.Tablets_IAB_SkyScraper_160x600;
			break;
		default :
			bannerAdType = BannerAdType.Universal_SmartBanner;
			break;
		}

		// Not served by this provider: smart banner
		if (!this.IsBannerAdTypeAvailable(bannerAdType)) {
			// The smart banner itself is not checked for availability.
			bannerAdType = BannerAdType.Universal_SmartBanner;
		}
		return bannerAdType;
	}

	// ------------------------------------------------------------
	// Plugin events : banner
	// ------------------------------------------------------------
	protected void OnReceiveAd() {
		AdManager.DebugLog("NeatPlug OnReceiveAd", this, AdManager.DebugType.LOG);
		// Marks the banner as reusable by DisplayBannerAd.
		this.bannerLoaded = true;
		this.OnBannerAd_Success();
	}

	protected void OnFailedToReceiveAd(string err) {
		AdManager.DebugLog("NeatPlug OnFailedToReceiveAd : " + err, this, AdManager.DebugType.LOG);
		// Cleared so the next DisplayBannerAd loads again rather than reusing.
		this.bannerLoaded = false;
		this.OnBannerAd_Fail();
	}

	protected void OnPresentScreen() {
		// The user tapped the banner
		AdManager.DebugLog("NeatPlug OnPresentScreen", this, AdManager.DebugType.LOG);
		this.OnAd_Clicked();
	}

	protected void OnDismissScreen() {
		AdManager.DebugLog("NeatPlug OnDismissScreen", this, AdManager.DebugType.LOG);
	}

	protected void OnLeaveApplication() {
		AdManager.DebugLog("NeatPlug OnLeaveApplication", this, AdManager.DebugType.LOG);
	}

	// ------------------------------------------------------------
	// Plugin events : interstitial
	// ------------------------------------------------------------
	protected void OnReceiveAdInterstitial() {
		AdManager.DebugLog("NeatPlug OnReceiveAdInterstitial", this, AdManager.DebugType.LOG);
		// The interstitial was loaded hidden, so it is shown here before success is reported.
		this.ShowInterstitialAd_Derived();
		this.OnIntersticialAd_Success();
	}

	protected void OnFailedToReceiveAdInterstitial(string err) {
		AdManager.DebugLog("NeatPlug OnFailedToReceiveAdInterstitial : " + err, this, AdManager.DebugType.LOG);
		// Nothing retries; the next DisplayInterstitialAd starts a new load.
		this.OnIntersticialAd_Fail();
	}

	protected void OnPresentScreenInterstitial() {
		AdManager.DebugLog("NeatPlug OnPresentScreenInterstitial", this, AdManager.DebugType.LOG);
	}

	protected void OnDismissScreenInterstitial() {
		// The user closed the interstitial
		AdManager.DebugLog("NeatPlug OnDismissScreenInterstitial", this, AdManager.DebugType.LOG);
		// Done is reported only here, when the interstitial closes, not when it is shown.
		this.OnIntersticialAd_Done();
	}

	protected void OnLeaveApplicationInterstitial() {
		// The user tapped the interstitial
		AdManager.DebugLog("NeatPlug OnLeaveApplicationInterstitial", this, AdManager.DebugType.LOG);
		// Of the two interstitial screen events, only leaving the application counts as a click;
		// OnPresentScreenInterstitial only logs.
		this.OnAd_Clicked();
	}

	protected void OnAdShown() {
		AdManager.DebugLog("NeatPlug OnAdShown", this, AdManager.DebugType.LOG);
	}

	protected void OnAdHidden() {
		AdManager.DebugLog("NeatPlug OnAdHidden", this, AdManager.DebugType.LOG);
	}
}
