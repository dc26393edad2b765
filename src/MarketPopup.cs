/*
 * Drives the purchase popup: it shows the ball stock, spawns a floating "+gain" label when the
 * stock changes, and sends product codes to the store manager. Start subscribes to the store's
 * purchase-success event and the stock-change event, and OnDestroy removes both handlers. A
 * successful UNLOCK_LEVELS purchase raises reachedLevel to the last level and sets the unlock
 * achievements; any other product code adds its gain to ballsInStock.
 */
using UnityEngine;

public class MarketPopup : MonoBehaviour 
{
	public static MarketPopup manager = null; // singleton
	
	public SpriteText sprTxtBalls;
	public GameObject buttonUnlockLevelsGO;
	public GameObject buttonRestoreTransactionGO;
		
	public GameObject slidingGainGOPrefab;
	public Vector3 offsetPosSlidingGain;
	
	private void Awake()
	{
        // Only the first instance becomes manager; a later one stays alive but does not replace
        // it.
        if(!manager) 
		{
            manager = this;
		}
	}
	
	public void BallsInStockChanged(int value, int delta)
	{
		SetBallsText(value);
		DisplaySlidingGain(delta);		
	}
	
	private void SetBallsText(int value)
	{
		sprTxtBalls.Text = value.ToString("N0", LANG.manager.cultureInfo);
	}
	
	private void ResetUnlockLevelsButton()
	{
		// Hidden once everything is unlocked: with 5 levels, when reachedLevel is 4.
		buttonUnlockLevelsGO.SetActive(LevelManager.manager.reachedLevel != LevelManager.manager.levels.Count-1);
		buttonRestoreTransactionGO.SetActive(false);
	}
	
	private void Start()
	{
		StoreKitCustomManager.manager.onSuccessfulPurchaseEvent += PurchaseSuccessful;
		GameParameters.manager.onBallsInStockChanged += BallsInStockChanged;
		
		// on init la valeur affiché avec le nombre de billes dispos
		SetBallsText(GameParameters.manager.ballsInStock);
		ResetUnlockLevelsButton();
	}
	
	private void OnDestroy()
	{
		// Removing the handlers keeps the store and stock managers from calling back into a
		// destroyed popup.
		StoreKitCustomManager.manager.onSuccessfulPurchaseEvent -= PurchaseSuccessful;
		GameParameters.manager.onBallsInStockChanged -= BallsInStockChanged;
	}
	
	private void DisplaySlidingGain(int gain)
	{
		GameObject slidingGain = Instantiate(slidingGainGOPrefab) as GameObject;
		slidingGain.transform.parent = transform;
		// Subtracting Vector3.forward puts the label 0.2 units lower on z than the ball text;
		// being parented, it is destroyed with the popup.
		slidingGain.transform.position = sprTxtBalls.transform.position - Vector3.forward*0.2f;
		slidingGain.GetComponent<SpriteText>().Text = "+" + gain.ToString("N0", LANG.manager.cultureInfo);
	}
	
	private void PurchaseSuccessful(string productCode, int gain)
	{
		switch(productCode)
		{
		case "UNLOCK_LEVELS":
			// The gain argument is ignored for this product.
			LevelManager.manager.reachedLevel = LevelManager.manager.levels.Count - 1;
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_STREET_UNLOCKED", true, false); 
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_GARAGE_UNLOCKED", true, false); 
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_ARENA_UNLOCKED", true, false); 
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_MOON_UNLOCKED", true, false); 
			AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_UNLOCKED", true, false); 
			ResetUnlockLevelsButton();
			break;
		default:
			GameParameters.manager.ballsInStock += gain;
			break;
		}
	}
	
	private void BackButtonHasBeenHit()
	{
		Destroy(gameObject);
	}

	private void UnlockLevelsHasBeenHit()
	{
		// Only UNLOCK_LEVELS has its own case in PurchaseSuccessful; the BALLS codes fall to its
		// default branch.
		StoreKitCustomManager.manager.StartPurchasing("UNLOCK_LEVELS");
	}
	
	private void Balls1HasBeenHit()
	{
		StoreKitCustomManager.manager.StartPurchasing("BALLS1");
	}
	
	private void Balls2HasBeenHit()
	{
		StoreKitCustomManager.manager.StartPurchasing("BALLS2");
	}
	
	private void Balls3HasBeenHit()
	{
		StoreKitCustomManager.manager.StartPurchasing("BALLS3");
	}
	
	private void Balls4HasBeenHit()
	{
		StoreKitCustomManager.manager.StartPurchasing("BALLS4");
	}
	
	private void Balls5HasBeenHit()
	{
		StoreKitCustomManager.manager.StartPurchasing("BALLS5");
	}
	
	private void Balls6HasBeenHit()
	{
		StoreKitCustomManager.manager.StartPurchasing("BALLS6");
	}
	
	private void RestoreTransactionHasBeenHit()
	{
		StoreKitCustomManager.manager.RestoreAllTransactions();
	}
}
