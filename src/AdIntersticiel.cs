/*
 * Full-screen variant of Ad that shows through AdManager's interstitial call and raises
 * onInterstitialDone when AdManager reports the display done or failed. It subscribes to those
 * events once, tracked by registered, and unsubscribes on hide. With no AdManager present, done is
 * still raised at the end of the frame so listeners can carry on.
 */
using UnityEngine;
using System.Collections;

public class AdIntersticiel : Ad {

	// === fields ===
	protected bool registered;
	public event System.Action onInterstitialDone;

	// === methods ===
	public override Vector2 GetPixelSize() {
		return new Vector2(Screen.width, Screen.height);
	}

	public override Vector2 GetPixelOffset() {
		return Vector2.zero;
	}

	public override void ForceResendAdRequest() {
		if (AdManager.manager != null) {
			AdManager.DebugLog(this.name + " ForceResendAdRequest", null, AdManager.DebugType.LOG);
			this.displaying = true;
			AdManager.manager.DisplayInterstitialAd(this);
		}
	}

	// === custom Ad methods ===
	protected override void DisplayAd() {
		if (AdManager.manager != null) {
			if (!this.registered) {
				this.registered = true;
				AdManager.manager.OnAdDisplayFail += this.InterstitialDone;
				AdManager.manager.OnAdDisplayDone += this.InterstitialDone;
			}
			if (!this.displaying) {
				this.displaying = true;
				AdManager.manager.DisplayInterstitialAd(this);
			}
		} else {
			// Interstitial done at the end of the frame
			this.StartCoroutine(this.InterstitialDoneAtFrameEnd_Coroutine());
		}
	}

	/// <summary>
	/// Sends no hide request to AdManager; it only clears the flags and drops the event
	/// subscriptions.
	/// </summary>
	protected override void HideAd() {
		if (this.displaying && AdManager.manager != null) {
			this.displaying = false;
		}
		if (this.registered && AdManager.manager != null) {
			this.registered = false;
			AdManager.manager.OnAdDisplayFail -= this.InterstitialDone;
			AdManager.manager.OnAdDisplayDone -= this.InterstitialDone;
		}
	}
	
	protected IEnumerator InterstitialDoneAtFrameEnd_Coroutine() {
		yield return new WaitForEndOfFrame();
		this.InterstitialDone();
	}

	/// <summary>
	/// Subscribed to both the done and fail events, so listeners cannot tell success from failure.
	/// </summary>
	protected virtual void InterstitialDone() {
		if (this.onInterstitialDone != null) {
			this.onInterstitialDone();
		}
	}
}
