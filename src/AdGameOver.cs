/*
 * Shows a banner ad while the game-over popup or the menu is on screen and no market popup exists,
 * and hides it otherwise. A coroutine started in Start polls these flags every checkPeriod
 * seconds, and OnEnable restarts it after the object is enabled again.
 */
using System.Collections;
using UnityEngine;

public class AdGameOver : Ad {

    protected bool loopCheck = true;
    protected float checkPeriod = 0.1f;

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
		
		// Runs until loopCheck is cleared; a missing GameManager counts as nothing being
		// displayed.
		while(loopCheck){
			
            if (GameManager.manager != null)
            {
                if (GameManager.manager.isGameOverPopupDisplayed || GameManager.manager.isMenuDisplayed)
                {
                    if (!MarketPopup.manager)
                        DisplayAd();
                    else
                        HideAd();
                }
                else
                    HideAd();
            }
            else
                HideAd();

			yield return new WaitForSeconds(checkPeriod);
		}
		
	}

    protected override void DisplayAd()
    {
        if (GameManager.manager != null)
        {
            if (GameManager.manager.isGameOverPopupDisplayed || GameManager.manager.isMenuDisplayed)
            {
                if (!MarketPopup.manager && !displaying)
                {
                    if (AdManager.manager != null)
                    {
                        // Set before the request because the poll calls DisplayAd every tick, and
                        // this keeps AdManager from being asked again while the banner is up.
                        displaying = true;
                        AdManager.manager.DisplayBannerAd(this);
                    }
                }
            }
        }
    }
}
