// Stand-in for NeatPlug's AdMob plugin (AdmobAd and its AdmobAdAgent): no ad SDK, so no ad is ever served. A banner
// or interstitial load answers after answerTime, as a request to the ad network would, through the agent's
// OnFailedToReceiveAd / OnFailedToReceiveAdInterstitial events; show, hide and reposition have nothing to act on.
using System;
using UnityEngine;

public class AdmobAd
{
	public enum AdLayout
	{
		TopLeft,
		TopCenter,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		BottomCenter,
		BottomRight
	}

	public enum BannerAdType
	{
		Banner,
		SmartBanner,
		IABMRect,
		IABBanner,
		IABLeaderboard,
		IABSkyscraper
	}

	const float answerTime = 0.1f;

	static AdmobAd instance;
	AdmobAdAgent agent;

	public static AdmobAd Instance()
	{
		if (instance == null)
			instance = new AdmobAd();
		if (!instance.agent)
		{
			GameObject go = new GameObject("AdmobAdAgent");
			UnityEngine.Object.DontDestroyOnLoad(go);
			instance.agent = go.AddComponent<AdmobAdAgent>();
		}
		return instance;
	}

	public void LoadInterstitialAd(bool hide)
	{
		agent.Invoke("FailInterstitial", answerTime);
	}

	public void ShowInterstitialAd()
	{
	}

	public void LoadBannerAd(BannerAdType adType, AdLayout layout, Vector2 offset, bool hide)
	{
		agent.Invoke("FailBanner", answerTime);
	}

	public void ShowBannerAd()
	{
	}

	public void HideBannerAd()
	{
	}

	public void RepositionBannerAd(AdLayout layout, int offsetX, int offsetY)
	{
	}
}

// Only the two failure events are ever raised: no ad is served.
#pragma warning disable 0067
public class AdmobAdAgent : MonoBehaviour
{
	public static event Action OnReceiveAd;
	public static event Action<string> OnFailedToReceiveAd;
	public static event Action OnPresentScreen;
	public static event Action OnDismissScreen;
	public static event Action OnLeaveApplication;
	public static event Action OnReceiveAdInterstitial;
	public static event Action<string> OnFailedToReceiveAdInterstitial;
	public static event Action OnPresentScreenInterstitial;
	public static event Action OnDismissScreenInterstitial;
	public static event Action OnLeaveApplicationInterstitial;
	public static event Action OnAdShown;
	public static event Action OnAdHidden;
#pragma warning restore 0067

	const string noAd = "No ad served (no ad SDK)";

	void FailBanner()
	{
		if (OnFailedToReceiveAd != null)
			OnFailedToReceiveAd(noAd);
	}

	void FailInterstitial()
	{
		if (OnFailedToReceiveAdInterstitial != null)
			OnFailedToReceiveAdInterstitial(noAd);
	}
}
