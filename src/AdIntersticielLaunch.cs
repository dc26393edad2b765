/*
 * When the launch interstitial finishes or fails, starts an asynchronous load of the next scene in
 * build order.
 */
using UnityEngine;

public class AdIntersticielLaunch : AdIntersticiel {

	// === custom AdIntersticiel methods ===
	protected override void InterstitialDone() {
		base.InterstitialDone();

		AdManager.DebugLog("AdManager LoadNextLevel at time " + Time.time, this, AdManager.DebugType.LOG);

		Application.LoadLevelAsync(Application.loadedLevel + 1);
	}
}
