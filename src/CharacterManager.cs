/*
 * Keeps the list of playable characters and builds them. Awake indexes the list by type and
 * replaces any earlier manager object. A character is loaded from Resources by its file path and
 * given its material, the shared clips and its sex. The current shooter and per-shooter scoring
 * are stored in PlayerPrefs, and random picks filter the list by exclusions and partners.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CharacterManager : MonoBehaviour {
    public enum TYPE {BlackGuy1 = 0, BlackGuy2, BlackGirl1,BlackGirl2,WhiteGuy1,WhiteGuy2,WhiteGirl1,WhiteGirl2, none};
    public enum SEXE {man= 0, woman};
    
    [System.Serializable]
    public class CHARACTER
    {
        public TYPE type;
        public SEXE sexe;
        public string name;
        public string filePath;
        public Material material;
        
        public TYPE[] partners;
    }
    
    public AnimationClip[] animations;
    public List<CHARACTER> characters;

    public static CharacterManager manager;

    private Dictionary<TYPE, CHARACTER> dicoCharacters = new Dictionary<TYPE,CHARACTER>();

	public int indexCharacter;

	public TYPE randomType {
		// The integer Range excludes its maximum, and the count minus one leaves out none, so the
		// result is one of the first eight types.
		get{return (TYPE)Random.Range(0,System.Enum.GetNames(typeof(TYPE)).Length-1);}
	}
	
	public TYPE curShooter {
	    get{
	       // When no choice has been saved, the first type is used.
	       if(!PlayerPrefs.HasKey("SHOOTER")) {
	           return TYPE.BlackGuy1;
	       }
	       else return (TYPE) PlayerPrefs.GetInt("SHOOTER");
	    }
	    set{
	       PlayerPrefs.SetInt("SHOOTER",(int)value);
	    }
	}
	
	
	public bool curShooterHasScored {
	    get{
	       // A missing key is first written as 0 through the setter. Keys use the enum name, for
	       // example SHOOTER_HAS_SCORED + WhiteGirl1, which matches allShootersHaveScored.
	       if(!PlayerPrefs.HasKey("SHOOTER_HAS_SCORED"+curShooter)) {
	           curShooterHasScored = false;
	       }
	       return PlayerPrefs.GetInt("SHOOTER_HAS_SCORED"+curShooter) == 1 ? true : false;
	    }
	    set{
	       PlayerPrefs.SetInt("SHOOTER_HAS_SCORED"+curShooter,value?1:0);
	    }
	}
	
	public bool allShootersHaveScored {
	    get{
	        bool result = true;
	        
	        // Checks every playable type, all but none; an unsaved key reads as 0 and counts as
	        // not scored.
	        for(int i = 0; i < (int)TYPE.none; ++i) {
	            if(PlayerPrefs.GetInt("SHOOTER_HAS_SCORED"+ ((TYPE)i).ToString()) == 0) {
	                result = false;
	                break;
	            }
	        }
	        
	        return result;
	    }
	}
	
	public void SelectNextShooter() {
	    // Wraps by the number of registered characters: with eight registered, type 7 goes back to
	    // 0.
	    curShooter = (TYPE)(((int)curShooter+1)%dicoCharacters.Count());
	}
	
	
	public TYPE GetRandomPartnerExcluding(TYPE characterType, List<TYPE> typesExcluding) {
	    CHARACTER character = dicoCharacters[characterType];
	    
	    // Keeps the characters that are not excluded and that are listed as partners of the given
	    // one.
	    var possibles = from item in characters
	                    where !typesExcluding.Contains(item.type)
	                    where character.partners.Contains(item.type)
	                    select item;
	                    
	    // With no candidate left, ElementAt(0) throws ArgumentOutOfRangeException.
	    return possibles.ElementAt(Random.Range(0,possibles.Count())).type;
	}
	
	public GameObject GetPrefabFromResourcesExcluding(TYPE[] types) {
	
	    var possibles = from item in characters
	                    where !types.Contains(item.type)
	                    select item;
	    
	    CHARACTER character = possibles.ElementAt(Random.Range(0,possibles.Count()));
	                    
	    return GetPrefabFromResources(character.type);
	}
	
	
	
	public GameObject GetPrefabFromResources(TYPE type) {
	    GameObject go = Instantiate(Resources.Load(dicoCharacters[type].filePath)) as GameObject;
	    
	    foreach(Transform t in go.transform) {
	        
	        // Only direct children whose names contain BODY or TETE, in any case, get the
	        // character's material.
	        if(t.name.ToUpper().Contains("BODY") || t.name.ToUpper().Contains("TETE") ) {
	            t.GetComponent<SkinnedMeshRenderer>().material = dicoCharacters[type].material;
	        }
	    }
	    
	    // Each shared clip is added under its own name, so it can be played by that name.
	    foreach(AnimationClip a in animations) {
	        go.animation.AddClip(a,a.name);
	    }
		go.GetComponent<Character>().sexe = dicoCharacters[type].sexe;
		
		
		
	    return go;
	    

	}
	
    void Awake() {
        // A newer manager replaces the older one and destroys its whole object. Two list entries
        // with the same type make Add throw ArgumentException.
        if(manager)
            Destroy(manager.gameObject);
            
        manager = this;
        
        foreach(CHARACTER c in characters) {
            dicoCharacters.Add(c.type,c);
        }
    }
	
	
	
}
