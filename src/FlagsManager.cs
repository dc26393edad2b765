/*
 * Keeps one persistent instance that stores named boolean flags in PlayerPrefs as 1 or 0 under the
 * key "FLAG_" plus the name. Any later copy destroys itself.
 */
using UnityEngine;

public class FlagsManager : MonoBehaviour {
	public static FlagsManager manager;
	
	void Awake() {
		if(!manager) {
			manager = this;
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}
	
	public bool IsFlagUp(string flagName) {
		// An unknown flag is written as false first, so the read below always finds a key.
		if(!PlayerPrefs.HasKey("FLAG_" + flagName)) {
			SetFlag(flagName, false);
		}
		return (PlayerPrefs.GetInt("FLAG_" + flagName) == 1);
	}
	
	public void SetFlag(string flagName, bool value) {
		PlayerPrefs.SetInt("FLAG_" + flagName, value?1:0);
	}
}
