/*
 * While the Basketball object stays on the roof, adds its per-frame travel distance to an
 * achievement.
 */
using UnityEngine;

public class HouseRoof : MonoBehaviour
{
	void OnCollisionStay(Collision col)
	{
		if (col.collider.name.Equals("Basketball"))
		{
			AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_BALL_SLIDE_ON_ROOF", col.transform.rigidbody.velocity.magnitude * Time.deltaTime);
		}
	}
}
