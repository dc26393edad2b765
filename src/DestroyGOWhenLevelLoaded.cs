/*
 * Destroys its own object on the first frame the loaded scene index equals loadedLevel.
 */
using UnityEngine;

public class DestroyGOWhenLevelLoaded : MonoBehaviour {
	public int loadedLevel;
	
	void Update () {
		if(Application.loadedLevel == loadedLevel) {
			Destroy(gameObject);
		}
	}
}
