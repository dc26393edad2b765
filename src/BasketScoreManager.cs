/*
 * Detects a made basket from the order in which the basket colliders are hit. A hit on the up
 * collider and then on the down collider counts as a score, but only while the shooter is in its
 * shoot2 step. Panel and rim hits only set flags and play an impact clip with a sound. Init resets
 * the flags and the step before each shot.
 */
using UnityEngine;
using System.Collections;

public class BasketScoreManager : MonoBehaviour
{
	public enum COLLIDER_TYPE {up = 0, down, panel, cerclage};

	public enum STEPS {upTouched = 0, noneTouched}

	public static BasketScoreManager manager;

	/// <summary>
	/// Records whether the up collider has been touched since the last reset.
	/// </summary>
	private STEPS step;
	
	
	public Animation basketAnim;
	
	[HideInInspector]
	public bool shotWasSuccessful;

	[HideInInspector]
	public bool panelHasBeenTouched;

	[HideInInspector]
	public bool cerclageHasBeenTouched;

	void Awake () {
		if(!manager)
			manager = this;
	}

	

	void Start(){
	
	}

	public void Init() {
		step = STEPS.noneTouched;
		shotWasSuccessful = false;
		basketAnim.Play("idle");
		panelHasBeenTouched = false;
		cerclageHasBeenTouched = false;
	}

	/// <summary>
	/// This coroutine plays a clip, waits the given number of seconds, and then goes back to idle.
	/// </summary>
	IEnumerator AnimateNet(string animName,float duration) {
		basketAnim.Play(animName);
		yield return new WaitForSeconds(duration);
		basketAnim.Play("idle");
	}


	public void OneColliderHasBeenTouched(COLLIDER_TYPE type) {
		if(type == COLLIDER_TYPE.panel || type == COLLIDER_TYPE.cerclage) {

			switch(type) {
			case COLLIDER_TYPE.cerclage:
				cerclageHasBeenTouched = true;
				break;
			case COLLIDER_TYPE.panel:
				panelHasBeenTouched = true;
				break;
			}

			// The impact clip starts only from idle, so hits that come while a clip is playing do
			// not restart it.
			if(basketAnim.IsPlaying("idle")) {
			    
			    if(SoundsManager.manager) 
			        SoundsManager.manager.PlaySound("BASKET_FRAME_IMPACT");
			        
				basketAnim.Play("impact_planche");

			}
		}
		else{
			switch(step) {
			case STEPS.noneTouched:
				// A down hit without an earlier up hit is ignored, so a ball coming up from below
				// does not score.
				if(type == COLLIDER_TYPE.up) {
					step = STEPS.upTouched;
				}
				break;
				
			case STEPS.upTouched:
				if(type == COLLIDER_TYPE.down) {

					// The step resets even when the shooter is not in shoot2, so a later score
					// needs a new up hit.
					step = STEPS.noneTouched;

					if(ShooterManager.manager.step == ShooterManager.STEP.shoot2) {
						shotWasSuccessful = true;
						basketAnim.Play("panier_ok");
						ShooterManager.manager.SendMessage("ShootIsSuccessful",SendMessageOptions.RequireReceiver);
						Debug.Log("SHOT SUCCESSFULL");
					}
				}
				break;
			}
		}
	}
}
