/// <summary>
/// Ad provider ADMOB.
/// Derived class design pattern : See SMS/Iphone plugin online example.
/// Base methods do not access any native plugins.
/// Each platform has a specialized class that will access their specific native plugin using partial private methods.
/// </summary>

using UnityEngine;

/// <summary>
/// Admob provider: converts the shared banner enums into the Admob plugin's own enums and forwards
/// each *_Derived call to the AdmobAd singleton. The agent's events are routed to handlers that
/// this class inherits rather than declares.
/// </summary>
public class AdProviderAdmob : AdProviderNeatPlug {
	
	// -----------------------------
	protected AdmobAd.AdLayout GetPluginAdLayout(AdManager.BannerAdPositionLayout bannerAdPositionLayout)
	{
		// Center is the fallback, so any layout value not matched by a case below yields a
		// centered banner rather than an error.
		AdmobAd.AdLayout adLayout = AdmobAd.AdLayout.Center;
		
		switch (bannerAdPositionLayout) {
		case AdManager.BannerAdPositionLayout.Bottom_Centered:
			adLayout = AdmobAd.AdLayout.BottomCenter;
			break;
		case AdManager.BannerAdPositionLayout.Bottom_Left:
			adLayout = AdmobAd.AdLayout.BottomLeft;
			break;
		case AdManager.BannerAdPositionLayout.Bottom_Right:
			adLayout = AdmobAd.AdLayout.BottomRight;
			break;
		case AdManager.BannerAdPositionLayout.Middle_Centered:
			adLayout = AdmobAd.AdLayout.Center;
			break;
		// The middle row maps to Admob's plain Left, Right and Center values, which carry no
		// Middle prefix.
		case AdManager.BannerAdPositionLayout.Middle_Left:
			adLayout = AdmobAd.AdLayout.Left;
			break;
		case AdManager.BannerAdPositionLayout.Middle_Right:
			adLayout = AdmobAd.AdLayout.Right;
			break;
		case AdManager.BannerAdPositionLayout.Top_Centered:
			adLayout = AdmobAd.AdLayout.TopCenter;
			break;
		case AdManager.BannerAdPositionLayout.Top_Left:
			adLayout = AdmobAd.AdLayout.TopLeft;
			break;
		case AdManager.BannerAdPositionLayout.Top_Right:
			adLayout = AdmobAd.AdLayout.TopRight;
			break;
		}

		return adLayout;
	}
	
	
	/// <summary>
	/// Any value not matched below falls back to SmartBanner, so this mapping never throws on an
	/// unexpected enum value.
	/// </summary>
	protected AdmobAd.BannerAdType GetPluginAdBannerType(AdProviderNeatPlug.BannerAdType bannerAdType)
	{
		switch (bannerAdType) {
		case AdProviderNeatPlug.BannerAdType.Universal_SmartBanner :
			return AdmobAd.BannerAdType.SmartBanner;
		case AdProviderNeatPlug.BannerAdType.Universal_Banner_320x50 :
			return AdmobAd.BannerAdType.Banner;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_MRect_300x250 :
			return AdmobAd.BannerAdType.IABMRect;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_Banner_468x60 :
			return AdmobAd.BannerAdType.IABBanner;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_LeaderBoard_728x90 :
			return AdmobAd.BannerAdType.IABLeaderboard;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_SkyScraper_160x600 :
			return AdmobAd.BannerAdType.IABSkyscraper;
		
		default :
			return AdmobAd.BannerAdType.SmartBanner;
		}
	}
		

	/// <summary>
	/// Returns true for exactly the six types that GetPluginAdBannerType maps explicitly, so no
	/// accepted type reaches that method's SmartBanner fallback; keep both switches in step when a
	/// type is added.
	/// </summary>
	protected override bool IsBannerAdTypeAvailable(AdProviderNeatPlug.BannerAdType bannerAdType)
	{
		switch (bannerAdType) {
		case AdProviderNeatPlug.BannerAdType.Universal_SmartBanner : 
		return true;
		case AdProviderNeatPlug.BannerAdType.Universal_Banner_320x50 :
		return true;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_MRect_300x250 :
		return true;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_Banner_468x60 :
		return true;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_LeaderBoard_728x90 :
		return true;
		case AdProviderNeatPlug.BannerAdType.Tablets_IAB_SkyScraper_160x600 :
		return true;
		}

		// Reached by any banner type without a case above.
		return false;
	}

	// -----------------------------
	protected override void LoadInterstitialAd_Derived (bool hide = false) {
		// The hide flag is forwarded unchanged to the plugin's load call.
		AdmobAd.Instance().LoadInterstitialAd(hide);
	}
	
	protected override void ShowInterstitialAd_Derived () {
		AdmobAd.Instance().ShowInterstitialAd();
	}

	// -----------------------------	
	protected override void Init_Derived () {
		// The returned instance is discarded; the call only obtains the singleton during init,
		// before any load or show call uses it.
		AdmobAd.Instance();
	}

	/// <summary>
	/// Every += here has a matching -= in UnsubscribeToPluginsEvents, and the two lists must stay
	/// identical. A handler subscribed twice runs twice per event, and a missed -= leaves this
	/// object attached to the agent.
	/// </summary>
	protected override void SubscribeToPluginsEvents () {
		AdmobAdAgent.OnReceiveAd 			+= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd 	+= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen 		+= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen 		+= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication 	+= OnLeaveApplication;
		
		// Interstitiel
		AdmobAdAgent.OnReceiveAdInterstitial 		+= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial+= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial 	+= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial 	+= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial += OnLeaveApplicationInterstitial;

		// Shown and hidden events are shared, not split into banner and interstitial variants.
		AdmobAdAgent.OnAdShown 						+= OnAdShown;
		AdmobAdAgent.OnAdHidden 					+= OnAdHidden;
	}

	protected override void UnsubscribeToPluginsEvents () {
		AdmobAdAgent.OnReceiveAd 			-= OnReceiveAd;
		AdmobAdAgent.OnFailedToReceiveAd 	-= OnFailedToReceiveAd;
		AdmobAdAgent.OnPresentScreen 		-= OnPresentScreen;
		AdmobAdAgent.OnDismissScreen 		-= OnDismissScreen;
		AdmobAdAgent.OnLeaveApplication 	-= OnLeaveApplication;
		
		// Interstitiel
		AdmobAdAgent.OnReceiveAdInterstitial 		-= OnReceiveAdInterstitial;
		AdmobAdAgent.OnFailedToReceiveAdInterstitial-= OnFailedToReceiveAdInterstitial;
		AdmobAdAgent.OnPresentScreenInterstitial 	-= OnPresentScreenInterstitial;
		AdmobAdAgent.OnDismissScreenInterstitial 	-= OnDismissScreenInterstitial;
		AdmobAdAgent.OnLeaveApplicationInterstitial -= OnLeaveApplicationInterstitial;
		AdmobAdAgent.OnAdShown 						-= OnAdShown;
		AdmobAdAgent.OnAdHidden 					-= OnAdHidden;
	}
	
	// -----------------------------
	// Banner (admob naming : BANNER. Or else specified)
	protected override void LoadBannerAd_Derived (AdProviderNeatPlug.BannerAdType adType, AdManager.BannerAdPositionLayout layout, int offsetX = 0, int offsetY = 0, bool hide = false) {
		// Both enums are translated before the call, and the integer offsets are packed into a
		// Vector2; for example offsetX 10 and offsetY -20 become (10, -20).
		AdmobAd.Instance().LoadBannerAd(GetPluginAdBannerType(adType), GetPluginAdLayout(layout), new Vector2(offsetX, offsetY), hide);
	}
	
	protected override void ShowBannerAd_Derived () {
		AdmobAd.Instance().ShowBannerAd();
	}
	
	protected override void HideBannerAd_Derived () {
		AdmobAd.Instance().HideBannerAd();
	}
	protected override bool RepositionBannerAd_Derived (AdManager.BannerAdPositionLayout layout, int offsetX = 0, int offsetY = 0) {
		// Unlike the load call, the offsets go to the plugin as two separate ints here.
		AdmobAd.Instance().RepositionBannerAd(GetPluginAdLayout(layout), offsetX, offsetY);
		// Reports success unconditionally, since no result from the plugin call is inspected.
		return true;
	}

	// -----------------------------
	protected override AdManager.AdProviderType GetAdProviderType() {
		// Tags every success, fail and done report this provider sends to AdManager.
		return AdManager.AdProviderType.ADMOB;
	}
}
