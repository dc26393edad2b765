/*
 * Adds one to the BMX-falls achievement counter the first time the object hits GroundCollider; the
 * flag blocks any further counts.
 */
using UnityEngine;

public class BmxGuidon : MonoBehaviour 
{
	private bool collisionOccured;
	private void OnCollisionEnter(Collision col) {
		if(!collisionOccured && col.gameObject.name.Equals("GroundCollider")) {
			collisionOccured = true;
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_BMX_FALLS",1);
		}
	}
}
