/*
 * Drives the level start screen: shows the level name and vignette, waits duration seconds before
 * revealing the start button and shot count, and pulses the in-app button's text. Pressing start
 * destroys the screen and hands the first shot to GameManager. The in-app button is hidden once
 * ads are off and refreshed after each successful purchase.
 */
using UnityEngine;

public class LevelInitialScreen : MonoBehaviour
{
	public static LevelInitialScreen manager;

	public float duration;
	public SpriteText levelName;
	public SpriteText text2;
	public SpriteText text1;
	public SpriteText textFreeApp;
	public SpriteText textInAppButton;
	public GameObject startButton;
	public GameObject inAppButton;
	public MeshRenderer vignetteRenderer;
	float timeStart;

	public GameObject marketPopupGOPrefab;

	public bool isInAppPurchasePopupDisplayed
	{
		get
		{
			// True while either purchase popup singleton exists.
			return (MarketPopup.manager != null) || (StoreKitPurchasePopup.manager != null);
		}
	}

	void AllowUserToStart()
	{
		text2.Text = string.Empty;
		if (ShooterManager.manager) { text1.Text = string.Format(LANG.manager.TEXT ("MANAGE_N_SHOTS"), ShooterManager.manager.shoots.Count); }
		startButton.SetActive(true);
	}

	void Awake()
	{
		manager = this;
	}

	void PurchaseSuccessful (string productCode, int gain)
	{
		InitInAppButton();
	}
    
    void OnDestroy()
    {
        // Unsubscribing here stops the store manager from calling back into a destroyed screen.
        StoreKitCustomManager.manager.onSuccessfulPurchaseEvent -= PurchaseSuccessful;
    }

	void Start ()
	{
		StoreKitCustomManager.manager.onSuccessfulPurchaseEvent += PurchaseSuccessful;
		startButton.SetActive(false);
		// A new material copy lets the vignette texture change only on this renderer.
		Material m = new Material(vignetteRenderer.material);
		m.mainTexture = LevelManager.manager.currLevelVignette;
		vignetteRenderer.material = m;

		if (LANG.manager)
		{
			levelName.Text = LANG.manager.TEXT(LevelManager.manager.currLabelLANGLevelName);
			text2.Text = LANG.manager.TEXT("PLEASE_WAIT");
			text1.Text = LANG.manager.TEXT("INITIALISATION");
		}
		Invoke("AllowUserToStart", duration);
		InitInAppButton();
		timeStart = 0;
	}

	void StartHasBeenHit ()
	{
		Destroy(gameObject);
		// A stored flag of 1 passes delta 0 to InitShot; anything else, including a missing key,
		// passes 1.
		if (PlayerPrefs.HasKey("LEVEL_REACHED_FROM_MENU") && PlayerPrefs.GetInt("LEVEL_REACHED_FROM_MENU") == 1)
		{
			GameManager.manager.InitShot(0);
		}
		else
		{
			GameManager.manager.InitShot(1);
		}
	}

	void Update ()
	{
		timeStart += Time.deltaTime;
		if (textInAppButton)
		{
			// Alpha follows |cos(2t)|, going from 1 to 0 and back every π/2 seconds, about 1.57 s.
			textInAppButton.SetColor(new Color(textInAppButton.color.r, textInAppButton.color.g, textInAppButton.color.b, Mathf.Abs(Mathf.Cos(timeStart * 2))));
		}
	}
	
	public void InitInAppButton()
	{
		inAppButton.SetActive(!AdManager.noMorePubs);
		textFreeApp.gameObject.SetActive(!AdManager.noMorePubs);
	}

	void InAppButtonHasBeenHit ()
	{
		GameObject goPopup = Instantiate(marketPopupGOPrefab) as GameObject;
		// Puts the popup half a unit further along negative z than this screen.
		goPopup.transform.position = transform.position - Vector3.forward * 0.5f;
	}
}
