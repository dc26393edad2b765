/*
 * Persistent singleton recording non-consumable purchases as PlayerPrefs ints under
 * NonConsumablePurchase_<code>, where 1 means purchased.
 */
using UnityEngine;

public class NonConsumableProductsManager : MonoBehaviour_CustomBase {
	
	protected static NonConsumableProductsManager _manager = null;
	public static NonConsumableProductsManager manager
	{
		get{
			// Accessing manager creates it on demand: AddComponent runs Awake immediately, which
			// assigns _manager before the return.
			if (_manager == null){
				new GameObject("NonConsumableProductsManager (AutoInstantiated)").AddComponent<NonConsumableProductsManager>();
			}
			return _manager;
		}
		protected set{
			_manager = value;
		}
	}
	
	void Awake() {
		if (!_manager) {
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// Removes only this component, leaving the duplicate's GameObject alive.
			Destroy (this);
		}
	}
	
	public const string NonConsumableProducts_PLAYERPREFS_PREFIX = "NonConsumablePurchase_";	
	public bool IsNonConsumableProductPurchased(string productCode)
	{
		if  (!PlayerPrefs.HasKey (NonConsumableProducts_PLAYERPREFS_PREFIX + productCode)) {
			PlayerPrefs.SetInt (NonConsumableProducts_PLAYERPREFS_PREFIX + productCode, 0);
		}
		return PlayerPrefs.GetInt (NonConsumableProducts_PLAYERPREFS_PREFIX + productCode, 0)==1;
	}
    
    public void PurchaseNonConsumableProduct(string productCode)
    {
		// Purchasing twice only logs a warning, and nothing here sets the flag back to 0.
		if (IsNonConsumableProductPurchased (productCode)) {
			Debug.LogWarning ("Product " + productCode + " is already purchased.");
		} else {
			PlayerPrefs.SetInt (NonConsumableProducts_PLAYERPREFS_PREFIX + productCode, 1);
		}
    }
}
