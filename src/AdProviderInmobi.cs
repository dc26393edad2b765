/*
 * Inmobi provider that serves no ads: each display request reports failure to AdManager at once.
 * Awake keeps a single instance alive across scenes and rejects duplicates.
 */
using UnityEngine;

/// <summary>
/// Ad provider Inmobi.
/// </summary>
public class AdProviderInmobi : IAdProvider {

	// Singleton
	private static AdProviderInmobi _manager;
	public static AdProviderInmobi manager {
		get { return _manager; }
		private set { _manager = value; }
	}


	#region Variables
	public bool debug = false;
	#endregion Variables

	#region Methods
	public override void DisplayInterstitialAd () {
		OnIntersticialAd_Fail();
	}

	public override void DisplayBannerAd () {
		OnBannerAd_Fail();
	}

	public override void HideBannerAd () {
	}

	protected override void Awake () {
		if (manager == null) {
			manager = this;
		} else {
			Debug.LogError ("More than one AdProviderInmobi, destroying this one.");
			// Removes only this component, not its GameObject, and returns before base.Awake, so
			// the duplicate's object is not kept across scene loads.
			Destroy (this);
			return;
		}

		// Shared between scenes
		base.Awake();
	}
	#endregion Methods

	// IAdProvider abstract methods override
	protected override AdManager.AdProviderType GetAdProviderType() {
		return AdManager.AdProviderType.INMOBI;
	}
}
