using UnityEngine;
/// <summary>
/// GameCenter extension
/// Gestion du score pour le leaderboard
/// </summary>
public class GameCenterCustomManager : MonoBehaviour {

	public static GameCenterCustomManager manager;
	public string leaderboardID;
	
	public GameObject gameCenterButtonPrefab;
	GameObject gameCenterButton;
	
	/// <summary>
	/// Keeps only the first instance across scene loads; any later copy destroys itself.
	/// </summary>
	private void Awake(){
		if( !manager ){
			manager = this ;
			DontDestroyOnLoad(gameObject);
		}else{
			Destroy(gameObject);
		}
	}
	
	// Use this for initialization
	void Start () {
	}
	
	public void GameCenterSetBestScore( int score ){
	}
	
	public void GameCenterReportAchievement( string  identifier, float percent ){
	}
	
	void GameCenterPlayerHasBeenAuthenticated(){
		// Reports the best score over all difficulties once the player is authenticated.
		GameCenterSetBestScore( PlayersManager.manager.highscoreAllDifficulties );
	}
	
	void GameCenterButtonHasBeenHit(){

	}

	// Update is called once per frame
	void Update () {
	
	}
	
	
}
