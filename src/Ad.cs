/*
 * Banner ad component that asks the shared AdManager to show it when the object first starts or is
 * re-enabled, and to hide it when it is disabled or destroyed. The displaying flag pairs each
 * display request with one hide request. The started flag keeps OnEnable from requesting before
 * Start has run. Size and offset values with magnitude up to 1 are read as fractions of the
 * screen, and larger values as pixels.
 */
using UnityEngine;


public class Ad : MonoBehaviour_CustomBase {

	// === fields ===
	public string adPlacementName = string.Empty;
	public Vector2 adSize;
	public Vector2 adPositionOffset;
	public AdManager.BannerAdPositionLayout bannerAdPositionLayout;
	public AdManager.BannerAdType preferredBannerType;
	protected bool started;
	protected bool displaying;

	/// <summary>
	/// Static and set on quit, so disable and destroy callbacks during application teardown skip
	/// their hide requests.
	/// </summary>
	protected static bool isShuttingDown = false;      
	
	// === methods ===
	public virtual Vector2 GetPixelSize() {
		// For example, adSize (0.5, 50) on a 1080 by 1920 screen gives (540, 50); exactly 1 means
		// the full screen dimension.
		return new Vector2(Mathf.Abs(this.adSize.x) <= 1f ? this.adSize.x * Screen.width : this.adSize.x,
							Mathf.Abs(this.adSize.y) <= 1f ? this.adSize.y * Screen.height : this.adSize.y);
	}

	public virtual Vector2 GetPixelOffset() {
		return new Vector2(Mathf.Abs(this.adPositionOffset.x) <= 1f ? this.adPositionOffset.x * Screen.width : this.adPositionOffset.x,
							Mathf.Abs(this.adPositionOffset.y) <= 1f ? this.adPositionOffset.y * Screen.height : this.adPositionOffset.y);
	}

	public virtual void ForceResendAdRequest() {
		if (AdManager.manager != null) {
			AdManager.DebugLog(this.name + " ForceResendAdRequest", null, AdManager.DebugType.LOG);
			// Unlike DisplayAd, this ignores the displaying guard and always sends a new request.
			this.displaying = true;
			AdManager.manager.DisplayBannerAd(this);
		}
	}

	// === custom Mono methods ===
	protected virtual void Start() {
		this.started = true;
		this.DisplayAd();
	}

	protected void OnApplicationQuit() {
		isShuttingDown = true;
	}
	
	public virtual void OnDestroy() {       
		if (!isShuttingDown) {
			this.HideAd();
		}
	}

	protected virtual void OnEnable() {
		if (this.started) {
			this.DisplayAd();
		}          
	}

	protected virtual void OnDisable() {
		if (!isShuttingDown) {
			this.HideAd();
		}
	}

	// === custom Ad methods ===
	protected virtual void DisplayAd() {
		if (!this.displaying && AdManager.manager != null) {
			this.displaying = true;
			AdManager.manager.DisplayBannerAd(this);
		}
	}

	protected virtual void HideAd() {
		if (this.displaying && AdManager.manager != null) {
			this.displaying = false;
			AdManager.manager.HideBannerAd(this);
		}
	}
}
