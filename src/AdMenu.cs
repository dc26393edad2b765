/*
 * Banner ad that survives scene loads and is shown on the Menu scene or on a level's initial
 * screen, unless that screen's in-app purchase popup is open. Start launches a poll every
 * checkPeriod seconds that calls DisplayAd or HideAd, and OnEnable restarts the poll after the
 * object is enabled again.
 */
using System.Collections;
using UnityEngine;

public class AdMenu : Ad {

    protected bool loopCheck = true;
    protected float checkPeriod = 0.1f;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(CheckDisplay_Coroutine());
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Disabling the object stops the poll; it starts again here once Start has run.
        if (this.started)
            StartCoroutine(CheckDisplay_Coroutine());
    }

	protected IEnumerator CheckDisplay_Coroutine(){
		yield return new WaitForSeconds(checkPeriod);
		
		while(loopCheck){
            // Either side is enough: in the Menu scene the setup panel's popup flag decides, and
            // elsewhere only an existing LevelInitialScreen can show the ad.
            if ((Application.loadedLevelName == "Menu" && !SetupEnvironmentPanel.manager.isInAppPurchasePopupDisplayed) || (LevelInitialScreen.manager &&  !LevelInitialScreen.manager.isInAppPurchasePopupDisplayed))
                DisplayAd();
            else
                HideAd();

			yield return new WaitForSeconds(checkPeriod);
		}
		
	}

    protected override void DisplayAd()
    {
        if ((Application.loadedLevelName == "Menu" && !SetupEnvironmentPanel.manager.isInAppPurchasePopupDisplayed) || (LevelInitialScreen.manager && !LevelInitialScreen.manager.isInAppPurchasePopupDisplayed))
        {
            if (!displaying)
            {
                if (AdManager.manager != null)
                {
                    // Marked first so that repeated polls skip the request.
                    displaying = true;
                    AdManager.manager.DisplayBannerAd(this);
                }
            }
        }
    }
}
