/*
 * Persistent singleton that stores players, the chosen difficulty and per-player scores in
 * PlayerPrefs. Player names live in one PLAYERS string with a ';' before each name, and score keys
 * are built from a prefix, the player name and the difficulty name, such as BESTSCORE_ann_easy.
 * Latest and best scores are saved with a companion hash from GarlezoManager over MeliMelo of the
 * value, and reads compare against that hash. Start seeds the default keys; CreateNewPlayer spawns
 * the entry dialog, which later calls InitializeMenuPlayersList.
 */
using System;
using UnityEngine;

public class PlayersManager : MonoBehaviour {
public enum GAMEDIFFICULTY{
	none = 0,
	easy = 1,
	medium = 2,
	hard = 3
};
	
public static PlayersManager manager;
	
public GameObject createNewObject;
	
public string hmacMd5Key;
	
public string currentDifficultyString{
	get{
		string ret = string.Empty;
		
		// A stored value outside 0 to 3 matches no case and yields an empty string.
		switch((GAMEDIFFICULTY)PlayerPrefs.GetInt("DIFFICULTY")){
			case GAMEDIFFICULTY.none :
				ret = string.Empty;
				break;
			case GAMEDIFFICULTY.easy :
				ret = LANG.manager.TEXT("EASY");
				break;
			case GAMEDIFFICULTY.medium :
				ret = LANG.manager.TEXT("MEDIUM");
				break;
			case GAMEDIFFICULTY.hard :
				ret = LANG.manager.TEXT("HARD");
				break;
		}
		
		return ret;
	}
}
	
public int currentDifficulty{
	get{
		return PlayerPrefs.GetInt("DIFFICULTY");
	}
	set{
		PlayerPrefs.SetInt("DIFFICULTY", value);
	}
}
	
public string currentPlayer{
	get{
		return PlayerPrefs.GetString("CURRENTPLAYER");
	}
	set{
		PlayerPrefs.SetString("CURRENTPLAYER", value);
	}
}

/// <summary>
/// For each character it appends the index, the input length and the character, so '42' gives '024'
/// then '122', that is '024122'.
/// </summary>
public string MeliMelo(string input)
{
    string output = String.Empty;
    for (int i = 0; i < input.Length; i++)
    {
        output  += i.ToString() + input.Length.ToString() + input[i];
    }
    return output;
}

public int currentPlayerLatestScore{
	get{
		// Casting to the enum puts its name in the key, as in LATESTSCORE_ann_medium.
		string key = "LATESTSCORE_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty;
		string hmacKey = "LATESTSCORE_HMAC_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty;
		if (!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt (key, 0);
		}
		// A missing hash is created from the value already stored, so a first read hashes that
		// value itself.
		if (!PlayerPrefs.HasKey(hmacKey) && GarlezoManager.manager != null)
		{	
		    PlayerPrefs.SetString (hmacKey, GarlezoManager.manager.getMd5Hash(hmacMd5Key, MeliMelo(PlayerPrefs.GetInt(key).ToString())));
		}
		
		int value = PlayerPrefs.GetInt (key);
		
		if (GarlezoManager.manager != null &&
			GarlezoManager.manager.getMd5Hash(hmacMd5Key, MeliMelo(value.ToString())).Equals(PlayerPrefs.GetString(hmacKey)))
		{
			return value;
		}
		else
		{
			// A hash mismatch, or a missing GarlezoManager, returns the value negated: 120 reads
			// as -120, while a stored 0 still reads as 0.
			return -Mathf.Abs(value);
		}
	}
	set{
		string key = "LATESTSCORE_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty;
		
		PlayerPrefs.SetInt(key, value);
		
		if (GarlezoManager.manager != null)
		{
			PlayerPrefs.SetString ("LATESTSCORE_HMAC_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty, GarlezoManager.manager.getMd5Hash(hmacMd5Key, MeliMelo(PlayerPrefs.GetInt(key).ToString())));
		}
	}
}
	
public int currentPlayerBestScore{
	get{
		string key = "BESTSCORE_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty;
		string hmacKey = "BESTSCORE_HMAC_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty;
		if (!PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.SetInt (key, 0);
		}
		if (!PlayerPrefs.HasKey(hmacKey) && GarlezoManager.manager != null)
		{	
		    PlayerPrefs.SetString (hmacKey, GarlezoManager.manager.getMd5Hash(hmacMd5Key, MeliMelo(PlayerPrefs.GetInt(key).ToString())));
		}
		
		int value = PlayerPrefs.GetInt (key);
		
		if (GarlezoManager.manager != null &&
			GarlezoManager.manager.getMd5Hash(hmacMd5Key, MeliMelo(value.ToString())).Equals(PlayerPrefs.GetString(hmacKey)))
		{
			return value;
		}
		else
		{
			return -Mathf.Abs(value);
		}
	}
	set{
		string key = "BESTSCORE_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty;
		
		// Keeps the larger of the old and new values: with 80 stored, setting 50 leaves 80, and
		// the hash is then taken over what was actually stored.
		PlayerPrefs.SetInt(key, Mathf.Max(PlayerPrefs.GetInt(key), value));
		
		
		if (GarlezoManager.manager != null)
		{
			PlayerPrefs.SetString ("BESTSCORE_HMAC_" + currentPlayer + "_" + (GAMEDIFFICULTY)currentDifficulty, GarlezoManager.manager.getMd5Hash(hmacMd5Key, MeliMelo(PlayerPrefs.GetInt(key).ToString())));
		}
		
		// Also raises a global BESTSCORE across all players and difficulties.
		PlayerPrefs.SetInt("BESTSCORE", Mathf.Max(PlayerPrefs.GetInt("BESTSCORE"), value));
	}
}
	
public int highscoreCurrDifficulty {
	get{
		int highscore = 0;
		
		foreach(string player in players){
			// Reads stored best scores directly and starts from 0, so the result is never below 0.
			highscore = Mathf.Max(highscore, PlayerPrefs.GetInt("BESTSCORE_" + player + "_" + (GAMEDIFFICULTY)currentDifficulty));	
		}
		
		return highscore;
	}
}

public int highscoreAllDifficulties{
	get{
		int highscore = 0;
			
		foreach(string player in players){
			// Easy, medium and hard; none is skipped.
			for(int i = (int)GAMEDIFFICULTY.easy; i <= (int)GAMEDIFFICULTY.hard; i++)
				highscore = Mathf.Max(highscore, PlayerPrefs.GetInt("BESTSCORE_" + player + "_" + (GAMEDIFFICULTY)i));	
		}
		
		return highscore;
	}
}

/// <summary>
/// Name and score pair that bestScoresStructs builds for the current difficulty.
/// </summary>
public class PlayerScore{
	public string name;
	public int score;
	
	public PlayerScore(string name, int score){
		this.name = name;
		this.score = score;
	}
}

public int sumAllScores{
	get{
		int sum = 0;
			
		foreach(string player in players){
			for(int i = (int)GAMEDIFFICULTY.easy; i <= (int)GAMEDIFFICULTY.hard; i++)
				sum += PlayerPrefs.GetInt("BESTSCORE_" + player + "_" + (GAMEDIFFICULTY)i);	
		}
		
		return sum;
	}
}

public PlayerScore[] bestScoresStructs{
	get{
		// Cached once because players splits the preference string again on every access.
		string[] players = this.players;
		PlayerScore[] bestScores = new PlayerScore[players.Length];
		
		for(int i = 0; i < players.Length; ++i)
			bestScores[i] = new PlayerScore(players[i], PlayerPrefs.GetInt("BESTSCORE_" + players[i] + "_" + (GAMEDIFFICULTY)currentDifficulty));
		
		return bestScores;	
	}
}

public string formatedBestScoresString{
	get{
	
		string[] players = this.players;
			
		if(players.Length == 0)
			return string.Empty;
		
		string ret = string.Empty;
		
		for(int i = 0; i < players.Length; ++i)
			ret += players[i].PadRight(15) + PlayerPrefs.GetInt("BESTSCORE_" + players[i] + "_" + (GAMEDIFFICULTY)currentDifficulty) + "\n";

		return ret;
	}
}
	
public string bestScoresString{
get{
	string[] players = this.players;
		
	if(players.Length == 0)
		return string.Empty;
	
	string ret = LANG.manager.TEXT("BEST_SCORES") + " " + currentDifficultyString + " -";
	
	for(int i = 0; i < players.Length; ++i)
		ret += " " + players[i] + " : " + PlayerPrefs.GetInt("BESTSCORE_" + players[i] + "_" + (GAMEDIFFICULTY)currentDifficulty);

	return ret;
	}
}
	
public int nPlayers{
	get{
		return players.Length;
		}
	}
	
public string[] players{
	get{
		// Example: ';ann;bob' splits into '', 'ann' and 'bob', and the leading empty entry is
		// dropped; an empty PLAYERS gives a single empty entry and so an empty array.
		string[] players = PlayerPrefs.GetString("PLAYERS").Split(new Char[]{';'});
		
		string[] playersGoodFormat = new string[players.Length - 1];

		for(int i = 1; i < players.Length; ++i)
			playersGoodFormat[i-1] = players[i];
			
		return playersGoodFormat;
	}
}

	void Awake(){
	
		// A second instance destroys itself so that the first one stays the only manager.
		if(manager){
			Destroy(gameObject);
			return;
		}
		else{
			manager = this;
			DontDestroyOnLoad(gameObject);
			}

	}
	
	// Use this for initialization
	void Start () {
		if(!PlayerPrefs.HasKey("PLAYERS"))
			PlayerPrefs.SetString("PLAYERS", string.Empty);
		
		if(!PlayerPrefs.HasKey("CURRENTPLAYER"))
			PlayerPrefs.SetString("CURRENTPLAYER", string.Empty);
		
		if(!PlayerPrefs.HasKey("DIFFICULTY"))
			PlayerPrefs.SetInt("DIFFICULTY", (int)GAMEDIFFICULTY.easy);
	}

	public void InitializeMenuPlayersList(){
		// Needs an object named Menu in the loaded scene to receive InitPlayersList.
		GameObject.Find("Menu").SendMessage("InitPlayersList");
	}
	
	public void CreateNewPlayer(){
		Instantiate(createNewObject);
	}
}
