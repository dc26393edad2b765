/*
 * Android side of the store manager. The base class returns the product, this class asks the
 * GoogleIAB plugin to buy or restore, and the plugin's events are passed back into the base's
 * PurchaseSuccessful, PurchaseFailed and restore handlers. The events are listened to only while
 * the component is enabled.
 */
using UnityEngine;

public class StoreKitANDROIDCustomManager : StoreKitCustomManager {
	
	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += BillingPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += BillingPurchaseFailed;
		GoogleIABManager.restoreTransactionsSucceededEvent += BillingRestoreSucceeded;
		GoogleIABManager.restoreTransactionsFailedEvent += BillingRestoreFailed;
	}
	
	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= BillingPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= BillingPurchaseFailed;
		GoogleIABManager.restoreTransactionsSucceededEvent -= BillingRestoreSucceeded;
		GoogleIABManager.restoreTransactionsFailedEvent -= BillingRestoreFailed;
	}
	
	public override PRODUCT StartPurchasing(string productCode)
	{
		PRODUCT p = base.StartPurchasing(productCode);
		// The plugin is asked for the store code, not the game's product code; a null product from
		// the base skips the purchase.
		if (p != null)
			GoogleIAB.purchaseProduct(p.storeCode);
		return p;
	}
	
	public override void RestoreAllTransactions()
	{
		base.RestoreAllTransactions();
		GoogleIAB.restoreTransactions();
	}
	
	void BillingPurchaseSucceeded(GooglePurchase purchase)
	{
		PurchaseSuccessful(purchase.productId, purchase.developerPayload);
	}
	
	void BillingPurchaseFailed(string productId, string error)
	{
		PurchaseFailed(productId, error);
	}
	
	void BillingRestoreSucceeded()
	{
		RestoreTransactionsSucceeded();
	}
	
	void BillingRestoreFailed(string error)
	{
		RestoreTransactionsFailed(error);
	}
}
