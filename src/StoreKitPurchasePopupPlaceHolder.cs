/*
 * Empty marker whose transform, when present in a scene, becomes the parent of the purchase popup.
 */
using UnityEngine;

public class StoreKitPurchasePopupPlaceHolder : MonoBehaviour_CustomBase {}
