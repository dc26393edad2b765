/*
 * The first time the object hits GroundCollider it plays a sound and reports the buoy-drop
 * achievement; the flag makes later hits do nothing.
 */
using UnityEngine;

public class BeachBuoy : MonoBehaviour {
	private bool collisionOccured;
	private void OnCollisionEnter(Collision col) {
		if(!collisionOccured && col.gameObject.name.Equals("GroundCollider")) {
		    if(SoundsManager.manager) 
		        SoundsManager.manager.PlaySound("BUOY_HIT");
            
			collisionOccured = true;
			AchievementManager.manager.SetBooleanAchievementProgress("BEACH_DROP_BUOY",true,true);
		}
	}
}
