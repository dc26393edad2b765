/*
 * Builds the environment-selection scroll list, darkening and locking entries past the reached
 * level, and launches the chosen one. Picking an entry sets the start level index, offset by the
 * level count when wind is on, then loads the next scene. The purchase callback, subscribed in
 * Start and removed in OnDestroy, marks every level reached and rebuilds the list. Wind on/off and
 * force live in PlayerPrefs, and the slider maps to the force through a quadratic that
 * ResolveFxEqualsA inverts when the list is built.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetupEnvironmentPanel : MonoBehaviour {
	
	public GameObject backButton;
	
	public GameObject beGoodOrInAppButton;
	public GameObject unlockAllButton;
	public GameObject restoreTransactionsButton;
	
	public UIStateToggleBtn windCheckBox;
	
	public UISlider windForceSlider;
	
	public static SetupEnvironmentPanel manager;
	
	[System.Serializable]
	public class VIGNETTE
	{
		public string labelLANGName;
		public Texture2D picture;
		public Vector3 labelPosition;
	}
	
	public List<VIGNETTE> vignettes = new List<VIGNETTE> ();
	public UIScrollList listVignettes;
	public GameObject environmentListItemPrefab;
	
	public bool debug;
	public int debugReachedLevel;

	/// <summary>
	/// With no saved key, reading first stores 0, so the getter returns false and the key exists
	/// afterwards.
	/// </summary>
	private bool activateWind
	{
		get
		{
			if ( !PlayerPrefs.HasKey("ACTIVATE_WIND") )
			{
				activateWind = false;
			}
			return PlayerPrefs.GetInt("ACTIVATE_WIND") == 1;
		}
		set
		{
			PlayerPrefs.SetInt("ACTIVATE_WIND", (value ? 1 : 0));
		}
	}
	
	/// <summary>
	/// A missing key is first saved as 1, so the default force coefficient is 1.
	/// </summary>
	private float windForceCoef
	{
		get
		{
			if ( !PlayerPrefs.HasKey("WIND_FORCE_COEF") )
			{
				windForceCoef = 1f;
			}
			return PlayerPrefs.GetFloat("WIND_FORCE_COEF");
		}
		set
		{
			PlayerPrefs.SetFloat("WIND_FORCE_COEF", value);
		}
	}
	
	public bool isInAppPurchasePopupDisplayed
	{
		get
		{
			return StoreKitPurchasePopup.manager != null;
		}
	}

	private void Awake()
	{
		if (manager == null)
			manager = this;
	}
	
	private void MenuButtonHasBeenHit()
	{
		// Clearing the flag makes WindForceHasBeenChanged skip its next call instead of saving it.
		canRefreshWindForceCoef = false;
	}
	
	private void EnvironmentListButtonHasBeenHit()
	{
		PlayerPrefs.SetInt("LEVEL_REACHED_FROM_MENU", 1);

		if ( windCheckBox.gameObject.activeSelf && activateWind )
		{
			// With wind on, the index lands one level count higher; e.g. with 4 levels, vignette 2
			// starts level index 6.
			LevelManager.manager.startLevelIndex = (int)listVignettes.SelectedItem.Data + LevelManager.manager.levels.Count;
		}
		else
		{
			LevelManager.manager.startLevelIndex = (int)listVignettes.SelectedItem.Data;
		}
		LevelManager.manager.currLevelIndex = LevelManager.manager.startLevelIndex;

		// The modulo maps a wind-offset index back to its base level to get the level name for
		// analytics.
		FlurryCustomManager.manager.LogPlayEvent((PlayersManager.GAMEDIFFICULTY)(PlayersManager.manager.currentDifficulty) + "", CharacterManager.manager.curShooter.ToString(), LevelManager.manager.levels[LevelManager.manager.currLevelIndex%LevelManager.manager.levels.Count].name, SoundsManager.manager.isSoundON);
		
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	
	public void DisplayBackButton()
	{
		backButton.SetActive(true);
	}
	
	public bool canRefreshWindForceCoef;
	
	private void UnlockButtonHasBeenHit()
	{
		backButton.SetActive(false);
		StoreKitCustomManager.manager.StartPurchasing ("UNLOCK_LEVELS");
	}
	
	private void RestoreTransactionsButtonHasBeenHit()
	{
		backButton.SetActive(false);
		StoreKitCustomManager.manager.RestoreAllTransactions ();
	}

	void PurchaseSuccessful (string productCode, int gain)
	{
		// Marking the last level as reached unlocks every entry when the list is rebuilt below.
		LevelManager.manager.reachedLevel = LevelManager.manager.levels.Count - 1;

		AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_STREET_UNLOCKED", true, false);
		AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_GARAGE_UNLOCKED", true, false);
		AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_ARENA_UNLOCKED", true, false);
		AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_LEVEL_MOON_UNLOCKED", true, false);
		AchievementManager.manager.SetBooleanAchievementProgress("GAMEPLAY_ALL_LEVELS_UNLOCKED", true, false);

		DisplayBackButton ();
		
		InitListVignettes();
	}
	
	public void InitListVignettes()
	{
		int reachedLevel = debug ? debugReachedLevel : LevelManager.manager.reachedLevel;
		Debug.Log ("SetupEnvironmentPanel InitListVignettes reachedLevel = " + reachedLevel);

		// Clears all the entries.
		listVignettes.ClearList( true );

		// Creates one entry per vignette:

		for ( int i=0; i<vignettes.Count; i++)
		{
			UIListItem itemX = listVignettes.CreateItem( environmentListItemPrefab, LANG.manager.TEXT(vignettes[i].labelLANGName)) as UIListItem;
			// The vignette index is stored as item data and read back when the entry is picked.
			itemX.data = i;
			
			Transform ts = itemX.GetComponent<Transform>();
			
			foreach( Transform t in ts)
			{
				if ( t.name.Equals("PictureQuad") )
				{
					// Works on a copy so darkening one picture leaves the material of other items
					// untouched.
					Material mat = new Material(t.renderer.material);
					mat.mainTexture = vignettes[i].picture;
					if ( i > reachedLevel )
					{
						Color col = mat.color;
						// Alpha is reset to 1 before dividing, so every channel, alpha included,
						// ends at an eighth, alpha at 0.125.
						col = new Color(col.r, col.g, col.b);
						col /= 8;
						mat.color = col;
					}
					t.renderer.material = mat;
				}
				// level locked
				else if ( t.name.Equals("lock") )
				{
					Debug.Log ("LOCK");
					if ( i <= reachedLevel )
					{
						Destroy(t.gameObject);
					}
				}
				// button to unlock level
				else if ( t.name.Equals("Unlockbutton") )
				{
					Debug.Log ("UnlockButton");
					if ( i <= reachedLevel )
					{
						Destroy(t.gameObject);
					}
					else
					{
						UIButton btn = t.GetComponent(typeof(UIButton)) as UIButton;
						btn.methodToInvoke = "UnlockButtonHasBeenHit";
						btn.scriptWithMethodToInvoke = this;
					}
				}
				
				// level accessible...
				if ( i <= reachedLevel )
				{
					itemX.scriptWithMethodToInvoke = this;
					itemX.methodToInvoke = "EnvironmentListButtonHasBeenHit";
				}
			}
		}
		
		// End displaying Unlock buttons
		if ( reachedLevel == LevelManager.manager.levels.Count - 1 )
		{
			Destroy(beGoodOrInAppButton);
			Destroy(unlockAllButton);
			Destroy(restoreTransactionsButton);
		}
		
		windCheckBox.gameObject.SetActive(reachedLevel == LevelManager.manager.levels.Count - 1);
		
		if ( windCheckBox.gameObject.activeSelf )
		{
			// State 0 means wind on, state 1 off.
			windCheckBox.SetState(activateWind ? 0 : 1);
			windForceSlider.Value = ResolveFxEqualsA(windForceCoef);
		}
	}
	
	private void OnDestroy()
	{
		StoreKitCustomManager.manager.onSuccessfulPurchaseEvent -= PurchaseSuccessful;
	}
	
	private void Start ()
	{
		StoreKitCustomManager.manager.onSuccessfulPurchaseEvent += PurchaseSuccessful;

		InitListVignettes();
		// The restore button is removed right after the first list build.
		Destroy(restoreTransactionsButton);
	}
	
	private void WindCheckButtonHasBeenHit()
	{
		Debug.Log("WindCheckButtonHasBeenHit stateNum = " + windCheckBox.StateNum);
		
		// State 0 is saved as wind on, and the state is reapplied so the box and the saved flag
		// agree.
		activateWind = windCheckBox.StateNum == 0;
		windCheckBox.SetState(activateWind ? 0 : 1);
	}
	
	private float ResolveFxEqualsA(float value)
	{
		Debug.Log("ResolveFxEqualsA  input = " + value);

		// Example: value 1 gives coefA 0.25 + 2 = 2.25, square root 1.5, so x = (-0.5 + 1.5) / 2 =
		// 0.5, and f(0.5) = 0.25 + 0.25 + 0.5 = 1.
		float coefA = 0.25f - 4 * (0.5f - value); // solving x^2 + 0.5x + 0.5 = value;
		
		Debug.Log("ResolveFxEqualsA  output = " + (-0.5f + Mathf.Sqrt(coefA))/2f);
		return (-0.5f + Mathf.Sqrt(coefA))/2f;
	}
	
	private void WindForceHasBeenChanged()
	{
		// While the flag is false, one change is ignored and only re-arms it; the flag starts
		// false, so the first change is never saved.
		if (!canRefreshWindForceCoef)
		{
			canRefreshWindForceCoef = true;
			return;
		}

		// Slider value 0 gives 0.5 and value 1 gives 2, the inverse of ResolveFxEqualsA.
		windForceCoef = windForceSlider.Value * windForceSlider.Value + 0.5f * windForceSlider.Value + 0.5f;
		Debug.Log ("WindForceHasBeenChanged forceCoef = " + windForceCoef);
	}
}
