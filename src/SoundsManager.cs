using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundsManager : MonoBehaviour {

	public static SoundsManager manager;
	
	public AudioSource audioMusic;
	[System.Serializable]
	public class SOUNDITEM{
		public string name;
		public AudioClip audioClip;
	}
	public List<SOUNDITEM> listSndItems = new List<SOUNDITEM>();
	private Dictionary<string,AudioClip> dicoSounds = new Dictionary<string,AudioClip>() ;
	
	public bool isSoundON{
		get{
			// Any stored value other than 1, or a missing key, counts as off.
			return PlayerPrefs.GetInt("SOUNDS") == 1 ? true:false;
			
		}
	}
	
	public bool isMusicON{
		get{
			return PlayerPrefs.GetInt("MUSIC") == 1 ? true:false;
		}
	}
	/// <summary>
	/// Gets the audio clip.
	/// </summary>
	/// <returns>The audio clip.</returns>
	/// <param name="name">Name.</param>
	public AudioClip GetAudioClip( string name ){
		// Throws for an unknown name, unlike PlaySound, which ignores it.
		return dicoSounds[name];
	}
	
	// Use this for initialization
	void Awake () {
		//if music manager already exist, destroy itself
		if ( !manager )
		{ 
			//is first instance
			manager = this ;
			
			//Keep music manager when switching level by not destroying it
			DontDestroyOnLoad(manager.gameObject);
		}else{
			//destroy current instance
			Destroy(gameObject);
		}
	}
	
	void Start () {
		
		//Setting default player prefs
		if ( !PlayerPrefs.HasKey("SOUNDS") ) PlayerPrefs.SetInt("SOUNDS",1);
		// Both settings default to on at first launch.
		if ( !PlayerPrefs.HasKey("MUSIC") ) PlayerPrefs.SetInt("MUSIC",1);
		
		//register all sounds added into the inspector
		foreach (SOUNDITEM soundItem in listSndItems) {
			// Sound names must be unique; a duplicate makes Add throw and stops the registration
			// of the rest.
			dicoSounds.Add( soundItem.name , soundItem.audioClip );
		}
		

		// The listener volume follows the sound setting; the music has a setting of its own.
		if ( audioMusic ) {
			audioMusic.ignoreListenerVolume = true;
		}
		SetVolume();
	}
	
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="name">Name of sound to play</param>
	public void PlaySound(string name){
		if( !isSoundON ) return ;
		
		AudioClip clip = null ;
		if( dicoSounds.TryGetValue(name, out clip) ){	
			// Uses the AudioSource on this object.
			audio.PlayOneShot(clip);
		}
	}
	
	/// <summary>
	/// PlaySound After a delay (use in case of need)
	/// </summary>
	IEnumerator PlaySoundDelayed(string name, float time){
		yield return new WaitForSeconds(time);
		PlaySound(name);
	}
	
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="name">Name of sound</param>
	/// <param name="time">Duration before playing sound</param>
	public void PlaySound(string name, float time ){
		// Each delayed sound waits in a coroutine of its own.
		StartCoroutine(PlaySoundDelayed(name, time));
	}
	
	/// <summary>
	/// Plays the sound.
	/// </summary>
	/// <param name="name">Name of sound to play</param>
	/// <param name="audioSource">A specific audio source (not the main one)</param>
	public void PlaySound(string name, AudioSource audioSource ){
		// This overload ignores the sound setting.
		AudioClip clip = null ;
		if( dicoSounds.TryGetValue(name, out clip) ){
			audioSource.PlayOneShot(clip);
		}
	}

	/// <summary>
	/// Plays the music.
	/// </summary>
	public void PlayMusic(){
		if ( isMusicON ) {
			audioMusic.Play();
		}
	}
	
	/// <summary>
	/// Stops the music.
	/// </summary>
	public void StopMusic(){
			audioMusic.Stop();
	}
	
	/// <summary>
	/// Switchs the music.
	/// </summary>
	public void SwitchMusic(){
		// The setting is flipped first, so isMusicON below already reads the new value.
		PlayerPrefs.SetInt("MUSIC",isMusicON ? 0:1 );
		if( isMusicON ){
			PlayMusic();
		}else{
			StopMusic();
		}
	}
	
	/// <summary>
	/// Sets the volume. ( unactive sounds )
	/// </summary>
	public void SetVolume(){
		AudioListener.volume = isSoundON ? 1: 0 ;
	}
	
	/// <summary>
	/// Switchs the sound.
	/// </summary>
	public void SwitchSound(){
		// Flips the setting; sounds are muted through the global listener volume.
		PlayerPrefs.SetInt("SOUNDS", isSoundON ? 0:1 );
		SetVolume();
	}
}
