/*
 * Base in-app purchase manager that maps inspector-configured products between game codes and
 * store codes and drives a single purchase popup. StartPurchasing opens the popup and returns the
 * product for the store-specific caller to buy. The store then calls back the purchase or restore
 * methods, each of which sets the popup state and schedules its destruction three seconds later. A
 * successful purchase also records non-consumables, notifies tracking, Flurry and the ad manager
 * when present, and raises onSuccessfulPurchaseEvent.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class StoreKitCustomManager : MonoBehaviour {

# region PRODUCT_CLASS
	
	[Serializable]
	public class PRODUCT {
		public string code;
		public string storeCode;
		public int gain;
		public CONSO_TYPE conso;
        [HideInInspector]
        public GooglePurchase googlePurchaseProduct;
        [HideInInspector]
        public GoogleSkuInfo skuInfo;
		
		/// <summary>
		/// Null until skuInfo has been filled, so callers must handle a missing price.
		/// </summary>
		public string GetPrice()
		{
			if(skuInfo!=null)
				return skuInfo.price;
			else
				return null;
		}
		
	}

	public enum CONSO_TYPE {
		consommable,
		nonConsommable
	}

	public List<PRODUCT> products = new List<PRODUCT>();

    public string[] storeCodes
    {
        get
        {
            return products.Select(product => product.storeCode).ToArray();
        }
    }

    public PRODUCT GetProdFromCode(string prodCode)
    {
		// Returns the first product whose code matches, or null if none does.
		return products.Find(delegate(PRODUCT p){
            return p.code.Equals(prodCode);
        });
    }

    public PRODUCT GetProdFromStoreCode(string prodStoreCode)
    {
		return products.Find(delegate(PRODUCT p){
            return p.storeCode.Equals(prodStoreCode);
        });
    }

	
# endregion
	
	
	
	// Singleton
	public static StoreKitCustomManager manager;
	public virtual void Awake()
	{
        // The first instance becomes the persistent singleton; a later one destroys only its own
        // component, not its GameObject.
        if (!manager)
        {
            manager = this;
            DontDestroyOnLoad(gameObject);
        }
        else
            Destroy(this);
	}
	
	/// <summary>
	/// Always true here; StoreKitIPHONECustomManager overrides it.
	/// </summary>
	public virtual bool canBuy
	{
		get{ return true; }
	}
	
	public GameObject purchasePopupGOPrefab;
	protected StoreKitPurchasePopup purchasePopup;

    public delegate void PurchaseSuccessfulEvent(string productCode, int gain);
    public PurchaseSuccessfulEvent onSuccessfulPurchaseEvent;
	
	/**
		THIS FUNCTION IS CALLED	AFTER A SUCCESSFUL PURCHASE
	**/
	public void PurchaseSuccessful( string productIdentifier, string developerPayload )
	{
		// The store reports its own identifier, so the lookup is by storeCode; an unknown
		// identifier does nothing and leaves the popup open.
		PRODUCT p = GetProdFromStoreCode(productIdentifier);
        if (p != null)
        {
            if (p.conso == CONSO_TYPE.nonConsommable)
            {
                NonConsumableProductsManager.manager.PurchaseNonConsumableProduct(p.code);
            }

            // Requires a popup opened by StartPurchasing or RestoreAllTransactions.
            purchasePopup.SetState(StoreKitPurchasePopup.StoreKitPurchasePopupState.PURCHASE_SUCCESSFUL);
            // Once destroyed, Unity's overloaded == makes purchasePopup equal null, which lets
            // StartPurchasing open a new popup.
            purchasePopup.DestroyPopup(3.0f);

            if (InAppPurchaseTracking.manager)
            {
                InAppPurchaseTracking.manager.TrackInAppBuy(p.code, p.gain);
            }

            if (FlurryCustomManager.manager)
            {
                FlurryCustomManager.manager.LogInAppAchieved(p.code, p.gain);
            }

            if (AdManager.manager)
            {
                AdManager.manager.NoMorePubs();
            }

            if (onSuccessfulPurchaseEvent != null)
            {
                onSuccessfulPurchaseEvent(p.code,p.gain);
            }
        }
	}
	
	/**
		THIS FUNCTION IS CALLED	AFTER A FAILED PURCHASE
	**/
	public void PurchaseFailed(string productIdentifier, string developerPayload)
	{
		purchasePopup.SetState(StoreKitPurchasePopup.StoreKitPurchasePopupState.PURCHASE_FAILED);
		purchasePopup.DestroyPopup(3.0f);
        
		UnityEngine.Debug.Log("StoreKitCustomManager PurchaseFailed: product = " + productIdentifier + "  developerPayload = " + developerPayload);
	}
	
	/**
		THIS FUNCTION IS CALLED	AFTER A CANELED PURCHASE
	**/
	public void PurchaseCanceled( string productIdentifier, string developerPayload )
	{		
		purchasePopup.SetState(StoreKitPurchasePopup.StoreKitPurchasePopupState.PURCHASE_CANCELED);
		purchasePopup.DestroyPopup(3.0f);
	}
	
	
	/**
		THIS FUNCTION IS CALLED	IF A PROBLEM OCCURS DURING THE RESTORE
	**/
	public void RestoreTransactionsFailed( string error ) 
	{
		purchasePopup.SetState(StoreKitPurchasePopup.StoreKitPurchasePopupState.RESTORING_PURCHASES_FAILED);
		purchasePopup.DestroyPopup(3.0f);
	}
	
	/**
		THIS FUNCTION IS CALLED	AFTER A SUCCESSFUL RESTORE
	**/
	public void RestoreTransactionsSucceeded() 
	{
        Debug.Log("RestoreTransactionsSucceeded");
		// Leaves the popup in its current state, RESTORING_PURCHASES when opened by
		// RestoreAllTransactions, and closes it after three seconds.
		purchasePopup.DestroyPopup(3.0f);
	}
	
	
	internal IEnumerator EditorTestPurchaseSuccessful( string productIdentifier )
	{
		// Simulates a store round trip: it waits two seconds, then reports success with an empty
		// payload, so productIdentifier must be a store code.
		yield return new WaitForSeconds(2.0f);
		PurchaseSuccessful(productIdentifier,string.Empty);
	}
	
	/*
	 * DISPLAY<>STORETHINGS
	 */
	internal void DisplayPurchasePopup()
	{
        GameObject go = Instantiate(purchasePopupGOPrefab) as GameObject;
		purchasePopup = go.GetComponent<StoreKitPurchasePopup>();
		
		// Prefers a scene placeholder, snapping the popup to its origin; otherwise it places the
		// popup one unit in front of the CameraGUI camera, or at (0,0,-5).
		StoreKitPurchasePopupPlaceHolder place = FindObjectOfType(typeof(StoreKitPurchasePopupPlaceHolder)) as StoreKitPurchasePopupPlaceHolder;
		
		if(place != null)
		{
			purchasePopup._transform.parent = place._transform;
			purchasePopup._transform.localPosition = Vector3.zero;
			purchasePopup._transform.localEulerAngles = Vector3.zero;
			purchasePopup._transform.localScale = Vector3.one;
		}
		else
		{
			GameObject camGO = GameObject.Find("CameraGUI");
			Camera cam = camGO ? camGO.camera : null;
			if(cam)
				purchasePopup._transform.position = cam.transform.position + cam.transform.forward;
			else
				purchasePopup._transform.position = new Vector3(0,0,-5);
		}
	}

    public virtual PRODUCT StartPurchasing(string productCode)
    {
        // Only one purchase runs at a time: with a popup already open, the request fails and that
        // existing popup shows the failure and closes.
        if (purchasePopup == null)
        {
            UnityEngine.Debug.Log("StartPurchasing " + productCode);
            PRODUCT p = GetProdFromCode(productCode);
            // Opened before validation so the failure paths have a popup to switch to the failed
            // state.
            DisplayPurchasePopup();
            purchasePopup.SetState(StoreKitPurchasePopup.StoreKitPurchasePopupState.PURCHASE_INITIATED);
            // A non-null return means the caller may proceed with the store purchase; every
            // failure returns null.
            if (p != null)
            {
                if (!canBuy)
                {
                    PurchaseFailed(p.storeCode, "canBuy is false");
                    return null;
                }
                else
                    return p;
            }
            else
            {
                UnityEngine.Debug.LogError("StartPurchasing No product with code : " + productCode);
                PurchaseFailed(productCode, "No product with code : " + productCode);
                return null;
            }
        }
        else
        {
            PurchaseFailed(productCode,"Purchase popup already present");
            return null;
        }
    }
	
	public virtual void RestoreAllTransactions() 
	{
        UnityEngine.Debug.Log("RestoreAllTransactions");
        // Reuses an open popup instead of failing, so a restore can take over a popup left from a
        // purchase.
        if (purchasePopup == null)
        {
            DisplayPurchasePopup();
        }
        purchasePopup.SetState(StoreKitPurchasePopup.StoreKitPurchasePopupState.RESTORING_PURCHASES);
    }
}
