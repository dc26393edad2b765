/*
 * Destroys its object once its audio clip's length has elapsed since Start.
 */
using UnityEngine;

public class DestroyIfAudioIsNotPlaying : MonoBehaviour {
	void Start () {
		Destroy(gameObject, audio.clip.length);
	}
	
}
