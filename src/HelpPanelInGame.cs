/*
 * Either button closes this help panel and sets the shooter to wait; never-show-again also saves a
 * flag.
 */
using UnityEngine;

public class HelpPanelInGame : MonoBehaviour 
{	
	void InitShot() 
	{
		Destroy(gameObject);
		ShooterManager.manager.step = ShooterManager.STEP.wait;
	}

	void OKButtonHasBeenHit () 
	{
		InitShot();
	}
	
	void NeverShowAgainButtonHasBeenHit ()
	{
		FlagsManager.manager.SetFlag("NEVERSHOWAGAIN_INGAME_HELP1", true);
		InitShot();
	}
}
