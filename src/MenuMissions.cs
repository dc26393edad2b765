using UnityEngine;

public class MenuMissions : MonoBehaviour 
{
	public static MenuMissions manager = null; // singleton
	
	public Transform buttonWorldChallenge;

	public SpriteText sprTxtAccomplished;
	
	public void Awake()
	{
        if(!manager) 
		{
            manager = this;
		}
	}

	// Use this for initialization
	void Start () 
	{
		sprTxtAccomplished.Text = AchievementManager.manager.accomplishedMissionsString;
	}
	
	// Appelé quand la personne clique sur back (fonctionne également en off!)
	private void BackButtonHasBeenHit()
	{
		// Started by name, so an AnimateOut coroutine has to exist on this object.
		StartCoroutine("AnimateOut");
	}

	// The missions panel slides out as the main panel is brought back in.
	private System.Collections.IEnumerator AnimateOut()
	{
		Menu.manager.panelManager.BringIn("MainPanel", UIPanelManager.MENU_DIRECTION.RIGHT);
		yield break;
	}
}
