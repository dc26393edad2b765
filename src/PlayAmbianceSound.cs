/*
 * At start, plays a named clip from the shared sound manager on the assigned source. Nothing
 * happens if either is missing.
 */
using UnityEngine;

public class PlayAmbianceSound : MonoBehaviour {
	public AudioSource audioSource;
	public string ambianceSoundName;
	
	// Use this for initialization
	void Start () {
		if( SoundsManager.manager && audioSource ){
			audioSource.clip = SoundsManager.manager.GetAudioClip( ambianceSoundName );
			audioSource.Play();
			SoundsManager.manager.SetVolume();
		}
	}
}
