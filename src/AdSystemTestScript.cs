/*
 * Test screen for the ad system. Buttons cycle which one of the assigned Ad objects is active,
 * replace AdManager's provider cascade with a single provider, or show an interstitial. Labels
 * show the current provider and the active placement, and Escape quits. Activating an Ad's
 * GameObject runs its enable or start display path, and deactivating it runs its hide path.
 * Because of that, SwitchActiveAd is what drives the banners here.
 */
using UnityEngine;

public class AdSystemTestScript : MonoBehaviour_CustomBase {

	// === fields ===
	protected int currentIndex;
	public Ad[] ads;
	public AdIntersticiel adInterstitialTest;

	// === custom Mono methods ===
	protected void Awake() {
		// Starting at -1 makes the first switch select index 0; with no ads it stays -1 and the
		// placement label stays empty.
		this.currentIndex = -1;
		this.SwitchActiveAd();
	}

	protected void OnGUI() {
		// Each button is 20% of the screen in both dimensions, centred on a relative point;
		// centred at 0.25 on a 1000-pixel width, it spans x 150 to 350.
		Vector2 buttonRelativeSize = new Vector2(0.2f, 0.2f);
		// The four corner buttons, centred at 0.25 and 0.75 on each axis, all perform the same
		// switch.
		if (GUI.Button(new Rect(
			Screen.width * (0.25f - buttonRelativeSize.x * 0.5f),
			Screen.height * (0.25f - buttonRelativeSize.y * 0.5f),
			Screen.width * buttonRelativeSize.x,
			Screen.height * buttonRelativeSize.y),
			"SwitchActiveAd")) {
			this.SwitchActiveAd();
		}
		if (GUI.Button(new Rect(
			Screen.width * (0.75f - buttonRelativeSize.x * 0.5f),
			Screen.height * (0.25f - buttonRelativeSize.y * 0.5f),
			Screen.width * buttonRelativeSize.x,
			Screen.height * buttonRelativeSize.y),
			"SwitchActiveAd")) {
			this.SwitchActiveAd();
		}
		if (GUI.Button(new Rect(
			Screen.width * (0.25f - buttonRelativeSize.x * 0.5f),
			Screen.height * (0.75f - buttonRelativeSize.y * 0.5f),
			Screen.width * buttonRelativeSize.x,
			Screen.height * buttonRelativeSize.y),
			"SwitchActiveAd")) {
			this.SwitchActiveAd();
		}
		if (GUI.Button(new Rect(
			Screen.width * (0.75f - buttonRelativeSize.x * 0.5f),
			Screen.height * (0.75f - buttonRelativeSize.y * 0.5f),
			Screen.width * buttonRelativeSize.x,
			Screen.height * buttonRelativeSize.y),
			"SwitchActiveAd")) {
			this.SwitchActiveAd();
		}
		// Provider buttons sit in a row at mid-height, centred at 0.2, 0.4, 0.6 and 0.8, so with
		// 0.2 width they touch edge to edge. Each hides the banner from the most recent request,
		// then replaces the cascade with that one provider.
		if (GUI.Button(new Rect(
			Screen.width * (0.2f - buttonRelativeSize.x * 0.5f),
			Screen.height * (0.5f - buttonRelativeSize.y * 0.5f),
			Screen.width * buttonRelativeSize.x,
			Screen.height * buttonRelativeSize.y),
			"ADMOB")) {
			AdManager.manager.HideBannerAd(AdManager.manager.lastAdRequestFrom);
            AdManager.manager.adProviderCascade.Clear();
			AdManager.manager.adProviderCascade.Add(AdManager.AdProviderType.ADMOB);
		}
        if (GUI.Button(new Rect(
            Screen.width * (0.4f - buttonRelativeSize.x * 0.5f),
            Screen.height * (0.5f - buttonRelativeSize.y * 0.5f),
            Screen.width * buttonRelativeSize.x,
            Screen.height * buttonRelativeSize.y),
            "INMOBI")) {
            AdManager.manager.HideBannerAd(AdManager.manager.lastAdRequestFrom);
            AdManager.manager.adProviderCascade.Clear();
            AdManager.manager.adProviderCascade.Add(AdManager.AdProviderType.INMOBI);
        }
        if (GUI.Button(new Rect(
            Screen.width * (0.6f - buttonRelativeSize.x * 0.5f),
            Screen.height * (0.5f - buttonRelativeSize.y * 0.5f),
            Screen.width * buttonRelativeSize.x,
            Screen.height * buttonRelativeSize.y),
            "LANDINGFACTORY")) {
            AdManager.manager.HideBannerAd(AdManager.manager.lastAdRequestFrom);
            AdManager.manager.adProviderCascade.Clear();
            AdManager.manager.adProviderCascade.Add(AdManager.AdProviderType.LANDINGFACTORY);
        }
        if (GUI.Button(new Rect(
            Screen.width * (0.8f - buttonRelativeSize.x * 0.5f),
            Screen.height * (0.5f - buttonRelativeSize.y * 0.5f),
            Screen.width * buttonRelativeSize.x,
            Screen.height * buttonRelativeSize.y),
            "SamsungAdHub")) {
            AdManager.manager.HideBannerAd(AdManager.manager.lastAdRequestFrom);
            AdManager.manager.adProviderCascade.Clear();
            AdManager.manager.adProviderCascade.Add(AdManager.AdProviderType.SAMSUNGADHUB);
        }
        if (GUI.Button(new Rect(
            Screen.width * (0.5f - buttonRelativeSize.x * 0.5f),
            Screen.height * (0.7f - buttonRelativeSize.y * 0.5f),
            Screen.width * buttonRelativeSize.x,
            Screen.height * buttonRelativeSize.y),
            "Display Interstitial")) {
            // The interstitial is requested directly on AdManager, without going through the
            // component's own enable path.
            AdManager.manager.HideBannerAd(AdManager.manager.lastAdRequestFrom);
            if (this.adInterstitialTest != null) {
                AdManager.manager.DisplayInterstitialAd(this.adInterstitialTest);
            }
        }
		GUILayout.Label("Current AdProvider : " + AdManager.manager.currentProviderType.ToString());
		// The array is read only when currentIndex is at least 0.
		GUILayout.Label("Displaying ad : " + (this.currentIndex >= 0 ? this.ads[this.currentIndex].adPlacementName : string.Empty));
	}

	protected void SwitchActiveAd() {
		if (this.ads != null && this.ads.Length > 0) {
			// The index wraps around; with three ads, index 2 moves to 0.
			this.currentIndex = (this.currentIndex + 1) % this.ads.Length;
			// Deactivating every ad before activating the chosen one leaves exactly one active.
			// With a single ad, each switch hides it and then shows it again.
			for (int i = 0; i < this.ads.Length; i++) {
				this.ads[i].gameObject.SetActive(false);
			}
			this.ads[this.currentIndex].gameObject.SetActive(true);
		}
	}

	// Update is called once per frame
	protected void Update() {
		// Quit the app when the escape key is pressed
		if (Input.GetKey(KeyCode.Escape)) {
			// GetKey is true on every frame the key is held, so this runs each of those frames.
			Application.Quit();
		}
	}
}
