/*
 * In-game menu: continue closes it, replay restarts through GameManager and then closes it, market
 * opens the purchase popup, and menu loads the scene one build index before the current one.
 */
using UnityEngine;

public class MenuInGame : MonoBehaviour
{
	
	public SpriteText soundText;
	
	public GameObject marketPopupGOPrefab;
	
	// Use this for initialization
	void Start () 
	{
		InitSoundButton();
	}
	
	private void ContinueButtonHasBeenHit()
	{
		Destroy(gameObject);
	}
	
	private void ReplayButtonHasBeenHit()
	{
		GameManager.manager.Replay();
		Destroy(gameObject);
	}
	
	private void MarketButtonHasBeenHit()
	{
		GameObject marketPopupGO = Instantiate(marketPopupGOPrefab) as GameObject;
		marketPopupGO.transform.position = new Vector3(0, 0, transform.position.z-0.5f);
	}
	
	
	private void InitSoundButton()
	{
		soundText.Text = LANG.manager.TEXT(SoundsManager.manager.isSoundON ? "SOUND_ON" :"SOUND_OFF");
	}
	
	/// <summary>
	/// Only toggles and relabels; no audio source is started or stopped here.
	/// </summary>
	private void SoundButtonHasBeenHit()
	{
		SoundsManager.manager.SwitchSound();
		InitSoundButton();
	}
	
	private void MenuButtonHasBeenHit()
	{
		Application.LoadLevel(Application.loadedLevel -1);
	}
}
