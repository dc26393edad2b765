/*
 * Survives scene loads and, if AdManager exists at Start, sends a request to AdManager's
 * click-tracking URL for each reported ad click while the network is reachable.
 */
using UnityEngine;

public class AdClickTracker_DALTELIX : MonoBehaviour_CustomBase {

	// === custom Mono methods ===
	protected void Awake() {
		// set expected behaviour
		DontDestroyOnLoad(this.gameObject);
	}

	// Use this for initialization
	protected void Start() {
		if (AdManager.manager != null) {
			AdManager.manager.OnAdClicked += this.TrackAdClick;
		}
	}

	// === ad Tracker methods ===
	protected void TrackAdClick() {
		if (Application.internetReachability != NetworkReachability.NotReachable
			&& AdManager.manager != null) {
			string trackingRequestUrl = AdManager.manager.GetAdClickTrackServerRequest();
			AdManager.DebugLog(
				"Ad click tracking request url (" + trackingRequestUrl.Length + ") : " + trackingRequestUrl,
				this, AdManager.DebugType.LOG);
			// The response is never read; creating the WWW object is enough to send the request.
			new WWW(trackingRequestUrl);
		}
	}
}
