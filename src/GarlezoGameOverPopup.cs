/*
 * Shows a game-over popup whose texts are copied in Start from string fields set beforehand, and
 * routes its buttons to replay, to the previous scene, to the Garlezo page or to a market popup.
 * It subscribes to ball-stock changes in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class GarlezoGameOverPopup : MonoBehaviour
{
	public static GarlezoGameOverPopup manager;
	public SpriteText sprTxtGarlezoText;
	public SpriteText sprTxtGarlezoButtonText;
	public SpriteText sprTxtMode;
	public SpriteText sprTxtScore;
	public SpriteText sprTxtBestScore;
	public SpriteText sprTxtAccuracy;
	public SpriteText sprTxtMaxCombo;

	[HideInInspector]
	public string urlGarlezo;
	[HideInInspector]
	public string garlezoDisplayName;
	[HideInInspector]
	public string textGarlezo;
	[HideInInspector]
	public string modeText;
	[HideInInspector]
	public string scoreText;
	[HideInInspector]
	public string bestScoreText;
	[HideInInspector]
	public string accuracyText;
	[HideInInspector]
	public string maxComboText;

	public GameObject marketPopupGOPrefab;
	private GameObject marketPopupGO;

	void Awake()
	{
		manager = this;
	}

	void OnDestroy()
	{
		GameParameters.manager.onBallsInStockChanged -= BallsInStockChanged;
	}

	/// <summary>
	/// The string fields must be filled between instantiation and Start, since they are copied to
	/// the texts only here.
	/// </summary>
	void Start()
	{
		GameParameters.manager.onBallsInStockChanged += BallsInStockChanged;

		sprTxtGarlezoText.Text = textGarlezo;

		if (string.IsNullOrEmpty(garlezoDisplayName))
		{
			// An empty display name removes the whole Garlezo button, its parent included.
			Destroy(sprTxtGarlezoButtonText.transform.parent.gameObject);
		}
		else
		{
			sprTxtGarlezoButtonText.Text = garlezoDisplayName;
		}
		sprTxtScore.Text = scoreText;
		sprTxtBestScore.Text = bestScoreText;
		sprTxtAccuracy.Text = accuracyText;
		sprTxtMaxCombo.Text = maxComboText;
		sprTxtMode.Text = modeText;
	}

	/// <summary>
	/// Any stock change, whatever its value or delta, closes the market popup and this popup and
	/// calls InitShot with -1.
	/// </summary>
	void BallsInStockChanged (int value, int delta)
	{
		Destroy(marketPopupGO);
		GameManager.manager.InitShot(-1);
		Destroy(gameObject);
	}

	void ReplayButtonHasBeenHit()
	{
		GameManager.manager.Replay();
		Destroy(gameObject);
	}
	
	void MenuButtonHasBeenHit()
	{
		Destroy(gameObject);
		// Loads the scene whose build index is one below the current one, for example index 3
		// loads index 2.
		Application.LoadLevel(Application.loadedLevel - 1);
	}

	void GarlezoButtonHasBeenHit()
	{
		GarlezoManager.manager.OpenWebGarlezo(urlGarlezo);
	}

	void GetBallsButtonHasBeenHit ()
	{
		marketPopupGO = Instantiate(marketPopupGOPrefab) as GameObject;
		// Places the market popup one unit toward negative z from this popup.
		marketPopupGO.transform.position = transform.position - Vector3.forward*1f;
	}
}
