// Stand-in for the Prime31 Google in-app billing plugin (GoogleIAB calls, GoogleIABManager events,
// GooglePurchase, GoogleSkuInfo), written from StoreKitCustomManager and StoreKitANDROIDCustomManager.
// Billing is not rebuilt: every purchase and restore is answered unpaid (failed), at once, through the
// GoogleIABManager events. Only a test's own `GoogleIAB.testPays = true` makes it pay; it then answers
// with a GooglePurchase for the asked product.
using System;
using UnityEngine;

public class GooglePurchase
{
	public string productId;
	public string developerPayload;
}

public class GoogleSkuInfo
{
	public string price;
}

public static class GoogleIABManager
{
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action restoreTransactionsSucceededEvent;
	public static event Action<string> restoreTransactionsFailedEvent;

	internal static void PurchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }
	internal static void PurchaseFailed(string productId, string error) { purchaseFailedEvent?.Invoke(productId, error); }
	internal static void RestoreTransactionsSucceeded() { restoreTransactionsSucceededEvent?.Invoke(); }
	internal static void RestoreTransactionsFailed(string error) { restoreTransactionsFailedEvent?.Invoke(error); }
}

public static class GoogleIAB
{
	// For tests only: nothing in the game or the example sets it.
	public static bool testPays;

	public static void purchaseProduct(string productId)
	{
		Debug.Log("GoogleIAB.purchaseProduct " + productId + (testPays ? " (test pays)" : " (unpaid)"));
		if (testPays)
			GoogleIABManager.PurchaseSucceeded(new GooglePurchase { productId = productId, developerPayload = string.Empty });
		else
			GoogleIABManager.PurchaseFailed(productId, "billing stand-in: not paid");
	}

	public static void restoreTransactions()
	{
		Debug.Log("GoogleIAB.restoreTransactions" + (testPays ? " (test pays)" : " (unpaid)"));
		if (testPays)
			GoogleIABManager.RestoreTransactionsSucceeded();
		else
			GoogleIABManager.RestoreTransactionsFailed("billing stand-in: nothing restored");
	}
}
