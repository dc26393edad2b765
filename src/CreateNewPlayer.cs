/*
 * Dialog that checks a typed player name and, if it passes, appends it to the PLAYERS preference,
 * refreshes the menu list and closes itself. Each check property writes its localized error to the
 * label as a side effect when it fails.
 */
using UnityEngine;
using System;

public class CreateNewPlayer : MonoBehaviour {
	
	public SpriteText labelSpriteMsg;
	public UITextField textField;
	public int nMaxCharacters;
	string playerName;
	
	bool playerIsEmpty{
		get{
			bool ret = playerName.Length == 0;
			
			if( ret )
				labelSpriteMsg.Text = LANG.manager.TEXT("EMPTY_NAME") + ", " + LANG.manager.TEXT("TRY_AGAIN");
			
			return ret;
		}
	}
	
	bool playerIsTooLong{
		get{
			bool ret = playerName.Length > nMaxCharacters;
			
			if( ret )
				labelSpriteMsg.Text = string.Format(LANG.manager.TEXT("MAX_N_CHARACTERS"), nMaxCharacters) + ", " + LANG.manager.TEXT("TRY_AGAIN");

			return ret;
		}
	}
	
	void OKButtonHasBeenHit(){
		playerName = textField.Text;
		
		// Because of short-circuiting, only the first failing check writes its message; the
		// character check runs before the duplicate check, so a name containing ';' never reaches
		// the list search.
		if( playerIsEmpty || playerHasSpecialCharacters || playerIsTooLong || playerAlreadyExists )
			return;
		
		AddNewPlayer(playerName);
		
		PlayersManager.manager.InitializeMenuPlayersList();
		
		Destroy(gameObject);
	}
	
	void CancelButtonHasBeenHit(){
		Destroy(gameObject);
	}
	
	bool playerHasSpecialCharacters{
		get{
			
			if( !System.Text.RegularExpressions.Regex.IsMatch(playerName, "^[a-zA-Z0-9]+$")){
				labelSpriteMsg.Text = LANG.manager.TEXT("NO_SPECIAL_CHARACTERS") + ", " + LANG.manager.TEXT("TRY_AGAIN");
				return true;
			}
			else
				return false;
		}
	}
	
	bool playerAlreadyExists{
		get{
			// A stored list such as ';ann;bob' becomes ';ann;bob;', so ';bob;' matches whole names
			// only and 'bo' does not.
			bool ret = (PlayerPrefs.GetString("PLAYERS") + ";").Contains(";" + playerName + ";");
			
			if( ret )
				labelSpriteMsg.Text = LANG.manager.TEXT("NAME_ALREADY_TAKEN") + ", " + LANG.manager.TEXT("TRY_AGAIN");
			
			return ret;
		}
	}
	
	// Use this for initialization
	void Start () {
		playerName = string.Empty;
	}
	
	void AddNewPlayer(string playerName){
		PlayerPrefs.SetString("PLAYERS", PlayerPrefs.GetString("PLAYERS") + ";" + playerName);
	}
	
}
