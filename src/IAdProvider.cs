using UnityEngine;

/// <summary>
/// Derived class design pattern : replaces partial classes for AdManager avoiding compilation errors
/// </summary>
public abstract class IAdProvider : MonoBehaviour_CustomBase {
	
	public abstract void DisplayInterstitialAd();
	public abstract void DisplayBannerAd();
	public abstract void HideBannerAd();
	protected abstract AdManager.AdProviderType GetAdProviderType();


	/// <summary>
	/// Makes the whole GameObject persist across scene loads. Overrides must call base.Awake to
	/// keep this.
	/// </summary>
	protected virtual void Awake() {
		// Shared between scenes
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void Init()
	{}
	
	/// <summary>
	/// Cancels the interstitial ad. Currently does not exist to other providers. 
	/// </summary>
	/// <remarks>Use it while ad is online...</remarks>
	public virtual void CancelInterstitialAd()
	{}
	
	
	// ------------------------------------------------------------
	// Services offerd by this class to all derived class
	// ------------------------------------------------------------
	protected void OnIntersticialAd_Success() {
		// Every callback below dereferences AdManager.manager, which must be set before any
		// provider reports.
		AdManager.manager.AdDisplaySuccess(GetAdProviderType());
	}
	
	/// <summary>
	/// Successes from both ad kinds go to AdDisplaySuccess; only failures are split, with
	/// interstitials reporting through AdIntersticielDisplayFail.
	/// </summary>
	protected void OnIntersticialAd_Fail() {
		AdManager.manager.AdIntersticielDisplayFail(GetAdProviderType());
	}
	
	protected void OnIntersticialAd_Done() {
		AdManager.manager.AdDisplayDone(GetAdProviderType());
	}
		
	protected void OnBannerAd_Success() {
		AdManager.manager.AdDisplaySuccess(GetAdProviderType());
	}
	
	protected void OnBannerAd_Fail() {
		AdManager.manager.AdDisplayFail(GetAdProviderType());
	}

	protected void OnBannerAd_Done() {
		AdManager.manager.AdDisplayDone(GetAdProviderType());
	}

	protected void OnAd_Clicked() {
		AdManager.manager.AdClicked(GetAdProviderType());
	}
}
