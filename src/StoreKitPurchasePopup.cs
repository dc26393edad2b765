/*
 * Purchase popup that shows one child GameObject per state. SetState first deactivates every
 * assigned state object, then activates the one matching the new state. This keeps at most one
 * visible, and unassigned slots are simply skipped. StoreKitCustomManager instantiates the popup,
 * switches its state from the store callbacks, and removes it through DestroyPopup.
 */
using UnityEngine;

public class StoreKitPurchasePopup : MonoBehaviour_CustomBase {
	
	/// <summary>
	/// Set only by the first popup's Awake; nothing in this class clears it, so later popups leave
	/// it pointing at the first one.
	/// </summary>
	public static StoreKitPurchasePopup manager;
	
	public GameObject PURCHASE_SUCCESSFUL_GO;
	public GameObject PURCHASE_FAILED_GO;
	public GameObject PURCHASE_CANCELED_GO;
	public GameObject RESTORING_PURCHASES_FAILED_GO;
	public GameObject PURCHASE_INITIATED_GO;
	public GameObject RESTORING_PURCHASES_GO;

    /// <summary>
    /// Each value has a same-named _GO field holding the object shown for that state.
    /// </summary>
    public enum StoreKitPurchasePopupState
    {
        PURCHASE_SUCCESSFUL,
        PURCHASE_FAILED,
        PURCHASE_CANCELED,
        RESTORING_PURCHASES_FAILED,
        PURCHASE_INITIATED,
        RESTORING_PURCHASES
    }

    public void SetState(StoreKitPurchasePopupState newState)
    {
        if (PURCHASE_SUCCESSFUL_GO != null)
        {
            PURCHASE_SUCCESSFUL_GO.SetActive(false);
        }
        if (PURCHASE_FAILED_GO != null)
        {
            PURCHASE_FAILED_GO.SetActive(false);
        }
        if (PURCHASE_CANCELED_GO != null)
        {
            PURCHASE_CANCELED_GO.SetActive(false);
        }
        if (RESTORING_PURCHASES_FAILED_GO != null)
        {
            RESTORING_PURCHASES_FAILED_GO.SetActive(false);
        }
        if (PURCHASE_INITIATED_GO != null)
        {
            PURCHASE_INITIATED_GO.SetActive(false);
        }
        if (RESTORING_PURCHASES_GO != null)
        {
            RESTORING_PURCHASES_GO.SetActive(false);
        }

        // A value outside the enum falls to default, leaving every state object hidden.
        switch (newState)
        {
            case StoreKitPurchasePopupState.PURCHASE_SUCCESSFUL:
                if (PURCHASE_SUCCESSFUL_GO != null)
                {
                    PURCHASE_SUCCESSFUL_GO.SetActive(true);
                }
                break;
            case StoreKitPurchasePopupState.PURCHASE_FAILED:
                if (PURCHASE_FAILED_GO != null)
                {
                    PURCHASE_FAILED_GO.SetActive(true);
                }
                break;
            case StoreKitPurchasePopupState.PURCHASE_CANCELED:
                if (PURCHASE_CANCELED_GO != null)
                {
                    PURCHASE_CANCELED_GO.SetActive(true);
                }
                break;
            case StoreKitPurchasePopupState.RESTORING_PURCHASES_FAILED:
                if (RESTORING_PURCHASES_FAILED_GO != null)
                {
                    RESTORING_PURCHASES_FAILED_GO.SetActive(true);
                }
                break;
            case StoreKitPurchasePopupState.PURCHASE_INITIATED:
                if (PURCHASE_INITIATED_GO != null)
                {
                    PURCHASE_INITIATED_GO.SetActive(true);
                }
                break;
            case StoreKitPurchasePopupState.RESTORING_PURCHASES:
                if (RESTORING_PURCHASES_GO != null)
                {
                    RESTORING_PURCHASES_GO.SetActive(true);
                }
                break;
            default:
                break;
        }

	}
	
	void Awake()
	{
        if(!manager){
            manager = this;
        }
	} 

    public void DestroyPopup(float delay)
    {
        // Destroys the whole popup after delay seconds; held references then compare equal to
        // null.
        Destroy(gameObject, delay);
    }
}
