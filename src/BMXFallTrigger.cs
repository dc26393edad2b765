/*
 * Reacts only to a collider named Velo2. It plays its audio once on first entry, and adds one
 * GARAGE_BMX_FALLS step the first time Velo2 stays inside with an x Euler angle below 289 degrees.
 */
using UnityEngine;

public class BMXFallTrigger : MonoBehaviour {
	
	bool playedSound = false;
	bool bmxHasFallen = false;
	
	void OnTriggerEnter(Collider col)
	{
		if(!playedSound && col.name.Equals("Velo2"))
		{
			playedSound=true;
			audio.Play();
		}
	}
	
	void OnTriggerStay(Collider col)
	{
		if(!bmxHasFallen && col.name.Equals("Velo2"))
		{
			if(col.transform.eulerAngles.x < 289)
			{
				bmxHasFallen = true;
				AchievementManager.manager.IncreaseAccumulateAchievementProgress("GARAGE_BMX_FALLS",1);
			}
		}
	}
}
