/*
 * Adds one step to the pickup trunk achievement, only the first time an object named Basketball
 * enters this trigger.
 */
using UnityEngine;

public class PickupTrunckCollider : MonoBehaviour {
	bool collisionOccured = false;

	private void OnTriggerEnter(Collider col) {
		if (!collisionOccured && col.gameObject.name.Equals ("Basketball")) {
			collisionOccured = true;
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_PICKUP_TRUNK", 1f);
		}
	}
}
